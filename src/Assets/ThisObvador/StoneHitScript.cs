/*
 * Sets the stone's dust position to the first contact point of a collision with the object named
 * root, ignoring hits that come within 0.15 seconds of the last recorded one.
 */
using UnityEngine;

namespace Assets.ThisObvador
{
    public class StoneHitScript : MonoBehaviour
    {
        private double timeDelta;
        public void Update()
        {
            timeDelta += Time.deltaTime;
        }
        public void OnCollisionEnter2D(Collision2D coll)
        {
            if (coll.transform.name == HardcodedStrings.Tags.root.ToString() && timeDelta > 0.15)
            {
                if (coll.contacts.Length > 0)
                {
					GameManager.Instance.Stone.DustPosition = coll.contacts[0].point;
                    timeDelta = 0;
                }
            }
        }
    }
}
