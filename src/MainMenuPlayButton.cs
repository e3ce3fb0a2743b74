/*
 * Starts play from the main menu. A player in the fight tutorial goes straight to the fight scene,
 * with the pre-fight scene added to the return stack; other players go to the pre-fight scene. The
 * button is then disabled so it can't be clicked again.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuPlayButton : MonoBehaviour
{
    private Button btnRef;

    // Use this for initialization
	public void Start () 
	{
	    btnRef = GetComponent<Button>();
	    btnRef.onClick.AddListener(OnClick);
	}

    public void OnClick()
    {
        if(ThisObvador.Instance.LoggedInUser.UserData.Character.InFightTutorial)
        {
            ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.SceneFight.ToString(), true, false);
            ScreenHistoryManager.AddLevelToReturnStack(HardcodedStrings.Scenes.ScenePreFight.ToString());
        }    
        else
            ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.ScenePreFight.ToString(), true, false);  
            
           

        btnRef.interactable = false;
    }
}
