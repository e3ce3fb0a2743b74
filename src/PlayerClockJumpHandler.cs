/*
 * On a collision with the object named root, sets the cloak effect's AnimateBreak flag at most
 * once every 20 seconds. timeDelta starts at 20, so a hit after the first frame already counts.
 */
using UnityEngine;

public class PlayerClockJumpHandler : MonoBehaviour
{
    private double timeDelta;
    private double timeBuffer = 20;

    public void Awake()
    {
        timeDelta = timeBuffer;
    }
    public void Update()
    {
        timeDelta += Time.deltaTime;
    }
    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (timeDelta > timeBuffer)
        {
			if (coll.contacts.Length > 0 &&
                coll.transform.name == HardcodedStrings.Tags.root.ToString())
            {
				GameManager.Instance.FightGui.CloakEffect.SetBool("AnimateBreak", true);
				timeDelta = 0;
            }
        }
    }
}
