// The host: names a calendar tile after its day ("Day3") once the calendar has given it its reward,
// so that a typed tap reaches it as a finger reaches it by its place on the screen.
using UnityEngine;

namespace Host
{
	public class RewardsDayName : MonoBehaviour
	{
		private void Start()
		{
			this.name = "Day" + this.GetComponent<SingleRewardView>().rewardString;
		}
	}
}
