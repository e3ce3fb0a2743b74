using UnityEngine;

/// <summary>
/// An empty MonoBehaviour. Unity still calls its empty Start and Update on an active instance.
/// </summary>
public class Stat : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
    }
    
    // Update is called once per frame
    void Update()
    {
    }
}
