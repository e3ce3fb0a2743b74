namespace ValdaRix.Models
{
    /// <summary>
    /// Named only by the alias `Event` in ThisObvador.cs, which nothing uses; it has no members.
    /// </summary>
    public class ObvadorEvent
    {
    }
}
