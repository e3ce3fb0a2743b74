/*
 * Empty MonoBehaviour with no members.
 */
using UnityEngine;
using ValdaRix.Models;

public class PlayerObvador : MonoBehaviour {

}
