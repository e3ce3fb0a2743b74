/*
 * Declares an empty class that ProfileObvador holds as its LastActions field.
 */
using UnityEngine;
using ValdaRix.Models;

public class LastActionsObvador {
}
