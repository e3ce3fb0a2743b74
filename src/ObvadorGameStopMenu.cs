/// <summary>
/// Show passes this class and MenuState.Pause to the inherited generic Show.
/// </summary>
internal class ObvadorGameStopMenu : GameStopMenu
{
	public static void Show()
	{
		Show<ObvadorGameStopMenu>(MenuState.Pause);
	}
} 
