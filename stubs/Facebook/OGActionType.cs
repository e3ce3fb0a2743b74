// Stand-in for the Facebook SDK 6.x: the kind of an object request sent with FB.AppRequest.
public enum OGActionType
{
    Send,
    AskFor,
    Turn,
}
