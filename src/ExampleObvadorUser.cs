using ValdaRix;
using ValdaRix.Models;
using UnityEngine;

/// <summary>
/// Fixes ObvadorUser to ExampleObvadorUserData and adds no members.
/// </summary>
public class ExampleObvadorUser: ObvadorUser<ExampleObvadorUserData>{}
