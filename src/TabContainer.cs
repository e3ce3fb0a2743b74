/*
 * Wires the child TabHeader components into a tab group. Start subscribes each header's Clicked to
 * UpdateButtons, which sets every other tab back to its closed state. When there are at least two
 * tabs, Start then opens TabToOpenOnAwakeIndex if it is set and in range, or else the second tab,
 * and resets the index to -1.
 */
using ValdaRix.Singletons;
using UnityEngine;

public class TabContainer : MonoBehaviour
{
    TabHeader[] tabs;

    /// <summary>
    /// Read once by Start and then reset to -1. It is ignored when there are fewer than two tabs or
    /// when it is not below the tab count.
    /// </summary>
    public static int TabToOpenOnAwakeIndex = -1;// from other screensto open TabToOpenOnAwakeIndex

   

    void Start()
    {
        GameManager.Instance.ShowCrossPromotionOrAdIfInCycle();

        tabs = GetComponentsInChildren<TabHeader>();        

        for (var i = 0; i < tabs.Length; i++)
        {
            tabs[i].Clicked += UpdateButtons;
            tabs[i].Clicked += RegisterHistory;

        }

        if (tabs.Length > 1)
        {
            if (TabToOpenOnAwakeIndex != -1 && TabToOpenOnAwakeIndex < tabs.Length)
            {
                tabs[TabToOpenOnAwakeIndex].onClick(null);
            }
            else
            {
                tabs[1].onClick(null);
            }

            TabToOpenOnAwakeIndex = -1;
        }

       
    }

    void RegisterHistory(TabHeader obj)
    {
    }

    

    private void UpdateButtons(TabHeader clickedTab)
    {
        foreach (var tab in tabs)
            if (!tab.Equals(clickedTab))
            {
                tab.SetState(true);
                tab.tabBody.SetActive(false);
            }
    }



    public void OpenTabByIndex(int index)
    {        
        tabs[index].onClick(null);
    }

}
