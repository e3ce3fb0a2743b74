/*
 * Binds the generic game data model to this game's user type and user data.
 */
using ValdaRix.Models;

public class ThisGameDataModel : GameDataModel<ObvadorUser<ThisObvadorUserData>, ThisObvadorUserData>
{

}
