/*
 * A Spine skin that combines several existing skins, choosing for each slot which of them supplies
 * its attachments. The constructor turns the given slot names into slot indexes once, using the
 * skeleton data. GetAttachment then sends each lookup to the skin mapped for that slot index.
 * AttachAll uses the same routing to swap attachments on a skeleton that is changing skins. Asking
 * for any slot outside the map throws instead of returning null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Spine;

public class ObvadorSkin : Spine.Skin
{
    private Dictionary<string, Spine.Skin> skinName2SkinMap;
    /// <summary>
    /// Maps slot index to skin name, filled only by the constructor and read by GetAttachment.
    /// </summary>
    private Dictionary<int, string> slotIndex2skinNameMap = new Dictionary<int, string>();

    public ObvadorSkin(string name, Dictionary<string, Skin> skinName2SkinObjectMap, Dictionary<string, string> slotName2skinNameMap, Spine.SkeletonData skeletonData) : base(name)
    {
        if (skeletonData == null)
        {
            throw new Exception("skeletonData cannot be null");
        }
        if (skinName2SkinObjectMap == null)
        {
            throw new Exception("skinName2SkinObjectMap cannot be null");
        }
        if (slotName2skinNameMap == null)
        {
            throw new Exception("slotName2skinNameMap cannot be null");
        }

        skinName2SkinMap = skinName2SkinObjectMap;
        // An empty map is rejected, so every instance routes at least one slot.
        if (slotName2skinNameMap.Count > 0)
        {
            foreach (KeyValuePair<string, string> slot2SkinName in slotName2skinNameMap)
            {
                string slotName = slot2SkinName.Key;
                string skinName = slot2SkinName.Value;
                int slotIndex = skeletonData.FindSlotIndex(slotName);
                // Add throws if two slot names resolve to the same index.
                slotIndex2skinNameMap.Add(slotIndex, skinName);
            }
        }
        else
        {
            throw new Exception("Invalid slotName2skinNameMap map");
        }
    }

    public override Spine.Attachment GetAttachment(int slotIndex, string attachmentName)
    {
        Spine.Attachment attachment = null;
        // A slot missing from the map throws here. Callers such as AttachAll must only ask for
        // mapped slots.
        if (slotIndex2skinNameMap.ContainsKey(slotIndex))
        {
            string skinName = slotIndex2skinNameMap[slotIndex];
            if (skinName2SkinMap.ContainsKey(skinName))
            {
                attachment = skinName2SkinMap[skinName].GetAttachment(slotIndex, attachmentName);
                // A missing attachment is only logged, and null is returned to the caller.
                if (attachment == null)
                {
                    Debug.Log("Skin! no definition for slotIndex: " + slotIndex + " with attachmentName: " + attachmentName);
                }
            }
            else
            {
                throw new Exception("skin : skinName was not initialized in ObvadorSkin CTOR"); 
            }
        }
        else
        {
            throw new Exception("ObvadorSkin Have no definition for slotIndex: " + slotIndex + " with attachmentName: " + attachmentName);
        }
        return attachment;
    }

    internal override void AttachAll(Skeleton skeleton, Skin oldSkin)
    {
        // Walks the old skin's attachments and replaces only those still shown on their slot. If
        // the new lookup returns null, the slot keeps its old attachment.
        foreach (KeyValuePair<KeyValuePair<int, string>, Attachment> entry in oldSkin.attachments)
        {
            int slotIndex = entry.Key.Key;
            Slot slot = skeleton.slots[slotIndex];
            if (slot.attachment == entry.Value)
            {
                string name = entry.Key.Value;
                Attachment attachment = GetAttachment(slotIndex, name);
                if (attachment != null) slot.Attachment = attachment;
            }
        }
    }
}
