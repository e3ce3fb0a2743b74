/*
 * A singleton that persists across scenes, handles the Escape key each frame, and offers a helper
 * that turns the pointer position into a point on the Background layer. On Escape nothing happens
 * while a PopUpMessage exists. Otherwise a PauseButton in the scene is clicked, or, with none
 * present, ScreenHistoryManager.Back is called.
 */
using System;
using ValdaRix.Singletons;
using UnityEngine;

public class TouchManager : CodeGeneratedSingleton
{

    #region Singleton

    public static TouchManager Instance
    {
        get { return UnitySingleton.GetSynchronousCodeGeneratedInstance<TouchManager>(); }
    }


    #endregion

    #region Init

    protected override bool DontDestroySingleton
    {
        get
        {
            return true;
        }
    }

    #endregion

    public void Update()
    {
        ManageBackButtonPress();
    }

    public static void UIClickToWorldPoint(Action<Vector3> doWithVector, Action doOnError = null)
    {

        // Casts from the main camera through the mouse position against the Background layer only,
        // at unlimited range. A hit passes its point to doWithVector, and a miss runs doOnError
        // or, without it, logs an error.
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;

        int mask = LayerMask.GetMask("Background");
        if (Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
        {
            doWithVector(hit.point);
        }
        else
        {
            if (doOnError != null)
                doOnError();
            else
                Debug.LogError("Didn't find Point");
        }
    }

    private void ManageBackButtonPress()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {           
            // no popup message opened 
            if (FindObjectOfType<PopUpMessage>() == null)
            {
                // pause button exist - check if it opened 
                var pause = FindObjectOfType<PauseButton>();

                if (pause != null)
                {
                    pause.OnClick();
                }
                else // else  move trough tab history
                {
                    ScreenHistoryManager.Back();
                }
            }
            
           
        }
    }


}
