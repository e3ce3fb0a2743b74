/// <summary>
/// Holds a name string and a code string in public fields.
/// </summary>
public class LeaderBoard
{
    public string name;
    public string code;
}
