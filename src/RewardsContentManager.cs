/*
 * Start only calls Init, whose body does nothing, so RewardsItemList is left untouched.
 */
using UnityEngine;

public class RewardsContentManager : MonoBehaviour
{
    public ListContainerInit RewardsItemList;
    
    // Use this for initialization
    public void Start()
    {        
        Init();
    }

    private void Init()
    {
    }
}
