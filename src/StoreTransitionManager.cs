/*
 * On Start, if the character is still in the store tutorial, clears that flag and triggers the
 * Tutorial_Main_Finished event.
 */
using UnityEngine;

public class StoreTransitionManager : MonoBehaviour {

    public GameObject StoreTutorial;

    public void Start()
    {
		if(ThisObvador.Instance.LoggedInUser.UserData.Character.InStoreTutorial)
        {
            ThisObvador.Instance.LoggedInUser.UserData.Character.InStoreTutorial = false;
            ThisObvador.Instance.TriggerEvent("Tutorial_Main_Finished");
        }
    }
}
