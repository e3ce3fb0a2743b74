/*
 * Marks a GameObject with one value of the nested ObvadorUIName enum, chosen in the inspector; the
 * component has no behaviour.
 */
using UnityEngine;
using UnityEngine.UI;
using ValdaRix.Extensions;
using UnityEngine.Events;

public class ObvadorUI : MonoBehaviour {
    public enum ObvadorUIName
    {
        TutorialMessage,
        BtnSpec1,
        BtnSpec2,
        BtnSpec3,
        BtnSpec4,
        BtnSpec5,
        StoneHealthBar,
        PunchButton,
        PunchSlider,
        ComboBar,
        ComboTimeSlider,
		FightScreenCanvas,
        CountdownUI,
        GoldMultilayerUI
    }


    public  ObvadorUIName ObvadorUiName;

}
