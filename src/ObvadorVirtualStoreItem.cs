using ValdaRix.Models;
using System.Collections.Generic;

/// <summary>
/// Store entry from game data; amount defaults to one unit per purchase.
/// </summary>
public class ObvadorVirtualStoreItem : BaseListItemData
{
    public string Image;
    public string Description;
	public UnlockType LockType;
    public int LockProperty;
    public float Bonus;
	public List<string> SpineAttachments;

	/// <summary>
	///  Points to the sprite pack folder associated with this item.
	///  
	///  can be null, if there is none!
	/// </summary> 
	public string SpineDirectory;

	public int amount = 1;
}
