// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 answering the endpoints the scripts post to.
using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading;
using System.Web;

namespace GameServer
{
    /// <summary>
    /// Listens on the URL the game posts to (Define.ServerUrl), decodes the packet with the game's own
    /// encoding and lets the Store answer it, one request at a time on its own thread.
    /// </summary>
    public static class Server
    {
        private static HttpListener listener;
        private static Store store;

        public static void Start(string url)
        {
            store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
            listener = new HttpListener();
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            Thread thread = new Thread(Serve);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Stop()
        {
            listener?.Close();
        }

        private static void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            string path = context.Request.Url.AbsolutePath;
            NameValueCollection form = HttpUtility.ParseQueryString(new StreamReader(context.Request.InputStream).ReadToEnd());
            JsonObject answer;
            try
            {
                answer = Answer(path, form);
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer: " + path + " failed: " + e.Message);
                answer = Store.Status(1);
            }
            context.Response.Close(Encoding.UTF8.GetBytes(answer.ToJsonString()), false);
        }

        private static JsonObject Answer(string path, NameValueCollection form)
        {
            switch (path)
            {
                case "/user/login":
                    return store.Login(Decode(form["params"]));
                case "/user/register_remote_notification_token":
                    return Store.Status(0);
                case "/social/accept_gm_gift":
                case "/social/accept_gift":
                    return store.Accept(Decode(form["social_packet"]));
                case "/social/send_app_request":
                    return store.SendAppRequest(Decode(form["social_packet"]));
                case "/social/get_inbox":
                    return store.GetInbox(Decode(form["social_packet"]));
                case "/social/get_stage_rank":
                    return store.GetStageRank(Decode(form["score_packet"]));
                case "/social/set_user_score":
                    return store.SetUserScore(Decode(form["score_packet"]));
                default:
                    throw new ArgumentException("unknown path");
            }
        }

        private static JsonElement Decode(string packet)
        {
            return JsonDocument.Parse(DGCipher.DecryptParam(packet)).RootElement;
        }
    }
}
