/// <summary>
/// What unlocks something: reaching a high score or sending a Facebook invite.
/// </summary>
public enum UnlockType
{
    HighScore,
    FacebookInvite
}
