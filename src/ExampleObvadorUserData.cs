using ValdaRix;
using ValdaRix.Models;
using UnityEngine;

/// <summary>
/// Game-specific fields on top of ObvadorUserData. Reference fields start null.
/// </summary>
public class ExampleObvadorUserData : ObvadorUserData
{
    public string ExampleStringField;
    public int[] ExampleIntArray;
    public ExampleModel ExampleUserItem;
}
