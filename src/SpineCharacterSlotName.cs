/// <summary>
/// The character skeleton's slot names, compared with the Spine slot names through ToString().
/// None, the default, matches no slot.
/// </summary>
public enum SpineCharacterSlotName
{
    None,
    Head,
    Body,
    LeftEye,
    RightEye,
    LeftLeg,
    RightLeg
}
