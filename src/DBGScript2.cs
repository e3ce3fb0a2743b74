/*
 * Debug button handler that plays the confetti effect.
 */
using UnityEngine;
using ValdaRix.Singletons;
using UnityEngine;

public class DBGScript2 : MonoBehaviour
{
	
	public void OnClick()
	{
        EffectManager.PlayConfetti();
	}
}
