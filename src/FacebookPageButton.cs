/*
 * Makes the Button on this GameObject call SettingsPopupManager.Facebook whenever it is clicked,
 * wiring the listener in Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class FacebookPageButton : MonoBehaviour
{
    private Button OurFacebook;

    public void Start()
    {
        OurFacebook = GetComponent<Button>();
        OurFacebook.onClick.AddListener( () => SettingsPopupManager.Facebook() );
        
    }
}
