/*
 * When this object's scene starts, it starts the game through the shared game manager.
 */
using UnityEngine;

public class FightStarter : MonoBehaviour
{
    private void Start()
    {
        GameManager.Instance.StartGame();
    }
}
