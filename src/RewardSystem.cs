/*
 * Button behaviour whose click handler only logs an error-level message.
 */
using UnityEngine;

public class RewardSystem : MonoBehaviour {

	public int unlockIndex;

	public void OnClick(){

		Debug.LogError("AAABBBCCC");
	}
}
