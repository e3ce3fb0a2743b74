using ValdaRix;
using ValdaRix.Models;
using UnityEngine;

/// <summary>
/// This class represents the data model that the game has, holding all of the game's items, inventory, catalog, and other data on it.
/// </summary>
public class ExampleGameDataModel : GameDataModel<ExampleObvadorUser, ExampleObvadorUserData>
{
    /// <summary>
    /// Nothing here ties SelectedExampleItem to an entry of ExampleGameItems.
    /// </summary>
    public ExampleModel SelectedExampleItem;
    public ExampleModel[] ExampleGameItems;
}
