/*
 * Game data object holding store items keyed by id string, plus a version number.
 */
using ValdaRix.Models;
using System.Collections.Generic;

public class ObvadorVirtualStoreItemCollection : GameDataObject
{
	public double version;
	public Dictionary<string, ObvadorVirtualStoreItem> Items;
}
