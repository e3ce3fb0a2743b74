namespace ValdaRix.Enums
{
    /// <summary>
    /// Login provider; the lower-case name is the provider part of the server URLs.
    /// </summary>
    public enum ObvadorProvider
    {
        Device,
        Google,
        Apple
    }
}
