// Stand-in for the Facebook SDK's callback types (Facebook.Unity): init, hide-app and result
// delegates, and the HTTP method of a Graph call.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
