// Stand-in for the Facebook SDK's result types (Facebook.Unity): what a login, a Graph call or an
// app request answers. Plain: one class carries every field; nothing fails or is cancelled.
namespace Facebook.Unity
{
    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        bool Cancelled { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
    }

    public interface IAppRequestResult : IResult
    {
    }

    internal class LocalResult : ILoginResult, IGraphResult, IAppRequestResult
    {
        public string Error { get; }
        public string RawResult { get; set; }
        public bool Cancelled { get; }
    }
}
