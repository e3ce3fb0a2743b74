using ValdaRix.Models;
using ValdaRix.Singletons;
using UnityEngine;

namespace ValdaRix
{
	/// <summary>
	/// Placed in the first scene: at Start it gets the game's Obvador, creating it on first use.
	/// Creating it runs its Init, which reports the app install (AppInstall) and starts loading
	/// the cached data, logging in and fetching the game data; an Obvador that already lives has
	/// reported already, and AppManAPI sends an install only once anyway.
	/// </summary>
	public class AppInstallInformer<TObvador, PU, GD, PUD> : MonoBehaviour
		where TObvador : Obvador<PU, GD, PUD>
		where PU : ObvadorUser<PUD>, new()
		where GD : GameDataModel<PU, PUD>, new()
		where PUD : ObvadorUserData, new()
	{
		protected void Start()
		{
			UnitySingleton.GetSynchronousCodeGeneratedInstance<TObvador>();
		}
	}
}
