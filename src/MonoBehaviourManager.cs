/*
 * Gives derived MonoBehaviours a protected constant path prefix and has no behaviour of its own.
 */
using UnityEngine;

public class MonoBehaviourManager : MonoBehaviour {
    protected const string prefabPath = "Managers/";
}
