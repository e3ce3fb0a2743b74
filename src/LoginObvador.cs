/*
 * Declares an empty class that ThisObvadorUserData holds as its Login field.
 */
using UnityEngine;

public class LoginObvador {
}
