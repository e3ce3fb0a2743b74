using UnityEngine;

/// <summary>
/// Both lifecycle methods are empty.
/// </summary>
public class StoneIDLabelInit : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
