/*
 * Keeps the first instance alive across scene loads and loads the splash scene, so play started
 * from any scene with this object goes through the splash first. Any later copy destroys itself.
 */
using UnityEngine;

public class MoveToSplashInEditor : MonoBehaviour
{
    private void Awake()
    {
        MoveToSplashInEditor[] allManagers = FindObjectsOfType<MoveToSplashInEditor>();

        // The found array includes this object. A count of 1 means it is the only one; a count of
        // 2 means a persistent copy already exists and this one is removed.
        if (allManagers.Length <= 1)
        {
            DontDestroyOnLoad(gameObject);
            Debug.Log("Moving to Splash");
            Application.LoadLevel(HardcodedStrings.Scenes.SceneSplash.ToString());
        }
        else
        {
            Destroy(gameObject);
        }
    }
}
