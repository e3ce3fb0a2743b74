/*
 * Per-user data holding login, character and profile objects. All three start as null until
 * SetDefaults or loaded data fills them.
 */
using ValdaRix.Models;
public class ThisObvadorUserData : ObvadorUserData
{
    public LoginObvador Login;
    public CharacterModel Character;
	public ProfileObvador Profile;

	public ThisObvadorUserData()
	{
	}
}
