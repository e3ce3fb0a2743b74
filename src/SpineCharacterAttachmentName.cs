/// <summary>
/// Attachment names for a slot; the code names none, so only the default exists.
/// </summary>
public enum SpineCharacterAttachmentName
{
    None
}
