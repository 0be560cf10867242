// Stand-in for the Facebook SDK's callback type and the HTTP method of a Graph call (Facebook.Unity).
namespace Facebook.Unity
{
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}
