/*
 * Caches the Spine skeleton of the assigned player GameObject in Start, reading it from that
 * object's SkeletonAnimation. The player field must therefore be set before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;

public class DebugTest : MonoBehaviour
{
    public GameObject player;

    public SpineCharacterSlotName SpineCharacterSlotName;
    public SpineCharacterAttachmentName SpineCharacterAttachmentName;

    public string yevSlotNameToHide;
    public string skinToSetName;

    private Spine.Skeleton skeleton;

    private void Start()
    {
        skeleton = player.GetComponent<SkeletonAnimation>().skeleton;
    }

    public void OnClick()
    {
        
    }

    private void Update()
    {
    }
}
