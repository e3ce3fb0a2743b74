/*
 * Minimal item model with a single public int field, ExampleItemInt.
 */
using ValdaRix;
using UnityEngine;

public class ExampleModel
{
    public int ExampleItemInt;
}
