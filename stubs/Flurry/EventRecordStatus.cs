// Stand-in for the Flurry analytics SDK: what became of a logged event.
namespace Analytics
{
    public enum EventRecordStatus
    {
        Failed,
        Recorded,
    }
}
