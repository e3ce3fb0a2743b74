using UnityEngine;

/// <summary>
/// Empty component; it does no work.
/// </summary>
public class MainScreenAds : MonoBehaviour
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
