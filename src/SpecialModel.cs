/*
 * List item data that adds description, level and unlock index fields.
 */
using UnityEngine;

public class SpecialModel  : BaseListItemData
{
	public string Description;

	public int Level;

	public int UnlockIndex;
}
