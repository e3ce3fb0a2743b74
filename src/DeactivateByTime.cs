/*
 * On each enable, passes LifeTime and a deactivating callback to WaitAndDo.
 */
using ValdaRix.Extensions;
using UnityEngine;

public class DeactivateByTime : MonoBehaviour
{
    public float LifeTime = 1;

    public void OnEnable()
    {
        this.WaitAndDo(LifeTime, () => gameObject.SetActive(false));
    }
}
