/*
 * Keeps a static stack of scene names for back navigation and loads scenes behind the door
 * transition. LoadLevel records the current scene and loads the target once the doors close. Back
 * pops and loads the most recent entry.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System;

public class ScreenHistoryManager
{
    public static Stack<string> screensHistory = new Stack<string>();

    public static void LoadLevel(string levelName, bool saveToBackStack = true, bool resetToMainMenu = false)
	{
		string currentScene=	Application.loadedLevelName;

		// Scenes already on the stack are not pushed again.
		if(saveToBackStack && !screensHistory.Contains(currentScene))
		{			
			screensHistory.Push(currentScene);
		}	

        // This runs after the push, so a reset leaves only the main scene on the stack.
        if(resetToMainMenu)
        {
            screensHistory.Clear();
            screensHistory.Push(HardcodedStrings.Scenes.SceneMain.ToString());
        }

		GameManager.Instance.CloseDoors(()=>{
			Application.LoadLevel(levelName);		
		});	
	}
	
	public static void Back()
	{
		if(screensHistory.Count > 0)
		{
			GameManager.Instance.CloseDoors(()=>{
				// Popping inside the callback leaves the stack unchanged until the doors have
				// closed.
				string levelToGoBackTo = screensHistory.Pop();
				Application.LoadLevel(levelToGoBackTo);
			});
		}
    }

    public static void AddLevelToReturnStack(string levelName)
    {
        screensHistory.Push(levelName);
    }
}
