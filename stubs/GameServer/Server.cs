// Stand-in for the game's server: a plain HTTP server on 127.0.0.1 answering the endpoints the scripts post to.
using System;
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
    /// encoding and lets the Store answer it.
    /// </summary>
    public static class Server
    {
        private static readonly object gate = new object();
        private static HttpListener listener;
        private static Store store;

        public static void Start(string url)
        {
            lock (gate)
            {
                if (listener != null)
                {
                    return;
                }
                store = Store.Load(Path.Combine(AppContext.BaseDirectory, "seed.json"));
                listener = new HttpListener();
                listener.Prefixes.Add(url.TrimEnd('/') + "/");
                listener.Start();
                HttpListener running = listener;
                Thread thread = new Thread(() => Serve(running));
                thread.IsBackground = true;
                thread.Start();
            }
        }

        public static void Stop()
        {
            lock (gate)
            {
                if (listener != null)
                {
                    listener.Close();
                    listener = null;
                }
            }
        }

        private static void Serve(HttpListener running)
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = running.GetContext();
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
            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var form = HttpUtility.ParseQueryString(body);

            JsonObject answer;
            try
            {
                lock (gate)
                {
                    answer = Answer(path, form["params"], form["social_packet"], form["score_packet"]);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("GameServer: " + path + " failed: " + e.Message);
                answer = Store.Status(1);
            }

            if (answer == null)
            {
                context.Response.StatusCode = 404;
                context.Response.Close();
                return;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(answer.ToJsonString());
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        private static JsonObject Answer(string path, string param, string socialPacket, string scorePacket)
        {
            switch (path)
            {
                case "/user/login":
                    return store.Login(Decode(param));
                case "/user/register_remote_notification_token":
                    // This one packet is plain base64 (DGMisc.EncodeBase64), not DGCipher.
                    Read(Encoding.UTF8.GetString(Convert.FromBase64String(param)));
                    return Store.Status(0);
                case "/social/accept_gm_gift":
                case "/social/accept_gift":
                    return store.Accept(Decode(socialPacket));
                case "/social/send_app_request":
                    return store.SendAppRequest(Decode(socialPacket));
                case "/social/get_inbox":
                    return store.GetInbox(Decode(socialPacket));
                case "/social/get_stage_rank":
                    return store.GetStageRank(Decode(scorePacket));
                case "/social/set_user_score":
                    return store.SetUserScore(Decode(scorePacket));
                default:
                    return null;
            }
        }

        private static JsonElement Decode(string packet)
        {
            return Read(DGCipher.DecryptParam(packet));
        }

        private static JsonElement Read(string json)
        {
            using (JsonDocument document = JsonDocument.Parse(json))
            {
                return document.RootElement.Clone();
            }
        }
    }
}
