/// <summary>
/// Carries one public bool field named result and nothing else.
/// </summary>
public class BooleanResult
{
    public bool result;
}
