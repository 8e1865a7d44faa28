// Stand-in for the game's server: answers GameClock's time request
// (/api/apps/game/timestamp.action) with this machine's time in milliseconds (plain text).
// Port: first argument, else env GAME_SERVER_PORT, else 5080. Listens on 127.0.0.1 only.
using System;
using System.Net;
using System.Text;

namespace GameServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = 5080;
            string p = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_PORT");
            if (!string.IsNullOrEmpty(p)) port = int.Parse(p);
            var listener = Start(port);
            Console.WriteLine("GameServer listening on http://127.0.0.1:" + port + "/");
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try { ctx = listener.GetContext(); }
                catch (HttpListenerException) { break; }
                Answer(ctx);
            }
            return 0;
        }

        /// <summary>Starts listening on 127.0.0.1:port; the caller answers with Answer (tests may use Serve).</summary>
        public static HttpListener Start(int port)
        {
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            return listener;
        }

        /// <summary>Starts listening and answers on a background thread until the listener is stopped.</summary>
        public static HttpListener Serve(int port)
        {
            var listener = Start(port);
            listener.BeginGetContext(OnContext, listener);
            return listener;
        }

        static void OnContext(IAsyncResult ar)
        {
            var listener = (HttpListener)ar.AsyncState;
            HttpListenerContext ctx;
            try { ctx = listener.EndGetContext(ar); }
            catch (Exception) { return; }
            listener.BeginGetContext(OnContext, listener);
            Answer(ctx);
        }

        static void Answer(HttpListenerContext ctx)
        {
            string body = "";
            if (ctx.Request.Url.AbsolutePath == "/api/apps/game/timestamp.action")
            {
                body = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
            }
            else
            {
                ctx.Response.StatusCode = 404;
            }
            byte[] bytes = Encoding.UTF8.GetBytes(body);
            ctx.Response.ContentType = "text/plain";
            ctx.Response.ContentLength64 = bytes.Length;
            ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
            ctx.Response.Close();
        }
    }
}
