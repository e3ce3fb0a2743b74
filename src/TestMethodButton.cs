/*
 * Click handler whose only action is calling CoinLauncher.LauncherTest.
 */
using UnityEngine;

public class TestMethodButton : MonoBehaviour {

    public void OnClick()
    {
        CoinLauncher.LauncherTest();
    }
}
