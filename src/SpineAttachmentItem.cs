/// <summary>
/// Pairs a Spine character slot name with an attachment name. The constructor sets both, and the
/// fields stay public and writable.
/// </summary>
public class SpineAttachmentItem
{
	public SpineCharacterSlotName SpineCharacterSlot;
	public SpineCharacterAttachmentName SpineCharacterAttachment;

	public SpineAttachmentItem(SpineCharacterSlotName spineCharacterSlotName, SpineCharacterAttachmentName spineCharacterAttachmentName)
	{
		SpineCharacterSlot = spineCharacterSlotName;
		SpineCharacterAttachment = spineCharacterAttachmentName;
	}

}
