using ValdaRix;
using ValdaRix.Models;

/// <summary>
/// Binds AppInstallInformer to this game's Obvador; the splash scene holds it.
/// </summary>
public class ThisAppInstallInformer : AppInstallInformer<ThisObvador, ObvadorUser<ThisObvadorUserData>, ThisGameDataModel, ThisObvadorUserData> {}
