/// <summary>
/// Pairs a tag string with a message string in two public fields.
/// </summary>
public class ClientLogDTO
{
    public string tag;
    public string message;
}
