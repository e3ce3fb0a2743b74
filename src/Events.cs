/// <summary>
/// Names of the events the game triggers.
/// </summary>
public static class Events
{
    public static string Event_Tutorial_Fight_Finished = "Tutorial_Fight_Finished";
}
