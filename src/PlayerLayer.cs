/*
 * Strips attachments from the Spine skeletons under this object on every frame. Awake collects
 * each child SkeletonAnimation and sizes SpineCharacterSlotNames to match. When Auto is set,
 * Update runs Code, which clears each slot whose name differs from that skeleton's configured slot
 * name. Otherwise it runs Hand, which clears six fixed body slots on the first six skeletons.
 * Since both run from Update, the clearing repeats every frame.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

public class PlayerLayer : MonoBehaviour
{
    /// <summary>
    /// Picks the path in Update: true runs the name-based Code pass, and false runs the fixed-slot
    /// Hand pass.
    /// </summary>
    public bool Auto;
    public SpineCharacterSlotName[] SpineCharacterSlotNames;
    public SkeletonAnimation[] Skeletons;

    /// <summary>
    /// Scratch reference for the skeleton that Hand is working on; it is reassigned six times per
    /// call.
    /// </summary>
    Skeleton _skeleton;

    public void Awake()
    {
        Skeletons = GetComponentsInChildren<SkeletonAnimation>();
        // The names set in the inspector are kept, padded with None (or cut) to one per skeleton,
        // since Code reads them by the same index as Skeletons.
        System.Array.Resize(ref SpineCharacterSlotNames, Skeletons.Length);
    }

    public void Update()
    {
        if (Auto)
            Code();
        else
            Hand();

    }

    void Code()
    {
        // For skeleton i, only a slot whose string form equals SpineCharacterSlotNames[i] keeps
        // its attachment, and every other slot is set to none. With entry Head, for example, Body
        // and LeftEye are cleared and Head is left alone.
        for (var i = 0; i < Skeletons.Length; i++)
        {
            var skeleton = Skeletons[i];
            foreach (var slot in skeleton.skeleton.Slots)
            {
                if (slot.ToString() != SpineCharacterSlotNames[i].ToString())
                {
                    // A null attachment removes what the slot shows, but the slot itself stays and
                    // can be given an attachment again.
                    skeleton.skeleton.SetAttachment(slot.ToString(), null);
                }
            }
        }
    }

    void Hand()
    {
        // Needs at least six skeletons, indexes 0 to 5, each with slots named Head, RightLeg,
        // Body, LeftEye, RightEye and LeftLeg. If a slot is missing, FindSlot returns null and the
        // ToString call throws.
        _skeleton = Skeletons[0].skeleton;
        var currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        // Clears the same six slots on the second skeleton.
        _skeleton = Skeletons[1].skeleton;
        currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        // Clears the same six slots on the third skeleton.
        _skeleton = Skeletons[2].skeleton;
        currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);


        // Clears the same six slots on the fourth skeleton.
        _skeleton = Skeletons[3].skeleton;
        currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);


        // Clears the same six slots on the fifth skeleton.
        _skeleton = Skeletons[4].skeleton;
        currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);

        // Clears the same six slots on the sixth skeleton.
        _skeleton = Skeletons[5].skeleton;
        currentSlot = _skeleton.FindSlot("Head");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("Body");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("RightEye");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
        currentSlot = _skeleton.FindSlot("LeftLeg");
        _skeleton.SetAttachment(currentSlot.ToString(), null);
    }
}
