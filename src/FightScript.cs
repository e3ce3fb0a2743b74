using UnityEngine;
using UnityEngine.UI;

public class FightScript : MonoBehaviour
{
    /// <summary>
    /// Stone assigned to this fight.
    /// </summary>
    public StoneModel currentStone;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }
}
