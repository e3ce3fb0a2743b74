/*
 * Pop-up menu that freezes game time when it starts and offers resume, scene reload or loading
 * LoadLevel's selected level, each setting timeScale back to 1 first. Show creates the pop-up of
 * type G and titles it for the requested state.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(LoadLevel))]
public class GameStopMenu : BasePopup
{
    public enum MenuState
    {
        Pause,
        GameOver
    }

    public Text Title;

    public static void Show<G>(MenuState menuState) where G : GameStopMenu
    {
        var menu = CreatePopup<G>();
        // Falls back to the first Text among the children when no title is assigned.
        if (!menu.Title)
            menu.Title = menu.GetComponentInChildren<Text>();
        switch (menuState)
        {
            case MenuState.Pause:
                menu.Title.text = "Pause";
                break;
            case MenuState.GameOver:
                menu.Title.text = "Game Over";
                break;
            default:
                throw new ArgumentOutOfRangeException("menuState");
        }
    }

    protected virtual void Start()
    {
        PauseGame();
    }

    protected virtual void PauseGame()
    {
        Time.timeScale = 0;
    }

    protected virtual void UnPause()
    {
        Time.timeScale = 1;
    }

    public virtual void Resume()
    {
        UnPause();
        Dismiss();
    }

    public virtual void Retry()
    {
        // timeScale is global and survives scene loads, so it is reset first or the reloaded scene
        // would start frozen.
        UnPause();
        Application.LoadLevel(Application.loadedLevelName);
    }

    public virtual void QuitToMenu()
    {
        UnPause();
        GetComponent<LoadLevel>().LoadSelectedLevel();
    }
}
