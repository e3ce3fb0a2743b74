/// <summary>
/// Empty base type for game data containers such as AchievementCollection.
/// </summary>
public class GameDataObject
{
    
}
