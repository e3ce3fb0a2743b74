// Stand-in for the Facebook SDK 6.x: the method of a Graph API call.
namespace Facebook
{
    public enum HttpMethod
    {
        GET,
        POST,
    }
}
