// Stand-in for the Facebook SDK 6.x: a call's answer, JSON text or an error.
public class FBResult
{
    public FBResult(string text, string error = null)
    {
        this.Text = text;
        this.Error = error;
    }

    public string Text { get; private set; }

    /// <summary>null when the call succeeded.</summary>
    public string Error { get; private set; }
}
