/*
 * Opens the tab at index 2 of a TabContainer if one exists in the loaded scenes. Otherwise it
 * stores index 2 in TabContainer's static field and loads the pre-fight scene.
 */
using UnityEngine;

public class LinkToStore : MonoBehaviour
{
    public void OnClick()
    {
        MoveToCoinTab();
    }

    public static void MoveToCoinTab()
    {
		TabContainer tabContainer = FindObjectOfType<TabContainer>();

		if(tabContainer != null)
		{
			tabContainer.OpenTabByIndex(2);
		}
		else
		{
			// The index is stored before the load so that it is already set when the new scene
			// starts.
			TabContainer.TabToOpenOnAwakeIndex = 2;
			ScreenHistoryManager.LoadLevel(HardcodedStrings.Scenes.ScenePreFight.ToString());
		}
    }
}
