using UnityEngine;

/// <summary>
/// Button hook that runs the coin launcher test.
/// </summary>
public class TesetMethodButton : MonoBehaviour {

    public void OnClick()
    {
        CoinLauncher.LauncherTest();
    }
}
