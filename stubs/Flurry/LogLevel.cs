// Stand-in for the Flurry analytics SDK: how much the SDK writes to the log.
namespace Analytics
{
    public enum LogLevel
    {
        None,
        CriticalOnly,
        Debug,
        All,
    }
}
