using ValdaRix.Models;
using ValdaRix.Singletons;
using UnityEngine;

namespace ValdaRix
{
	/// <summary>
	/// Placed in the first scene: at Start it gets the game's Obvador, creating it on first use.
	/// Creating it runs its Init, which reports the app install (AppInstall) and loads the cached
	/// data; a device that is not logged in yet logs in, which registers the install with the
	/// game server and fetches the game data.
	/// </summary>
	public class AppInstallInformer<TObvador, PU, GD, PUD> : MonoBehaviour
		where TObvador : Obvador<PU, GD, PUD>
		where PU : ObvadorUser<PUD>, new()
		where GD : GameDataModel<PU, PUD>, new()
		where PUD : ObvadorUserData, new()
	{
		protected void Start()
		{
			var obvador = UnitySingleton.GetSynchronousCodeGeneratedInstance<TObvador>();
			if (!obvador.IsLoggedIn) obvador.Login();
		}
	}
}
