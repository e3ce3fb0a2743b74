/// <summary>
/// This game's cross-promotion pop-up, filled by the game server's promoted games.
/// </summary>
public class BTSCrossPromotionPopUp : CrossPromotionPopUp
{
    public static void ShowOtherGames(bool isMaximize)
    {
        ThisObvador.Instance.ShowOtherGames<BTSCrossPromotionPopUp>(isMaximize: isMaximize);
    }
}
