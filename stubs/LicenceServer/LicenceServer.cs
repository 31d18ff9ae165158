// Stand-in for Simplicity's licence server: it answers every activation request with a refusal
// (404 Not Found, no code), so no licence can be activated through it. Start: LicenceServer.exe [port]
using System;
using System.Net;
using System.Text;
using System.Threading;

namespace LicenceServer
{
    public class LicenceServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public LicenceServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/simplicity/activate";
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>The address to put in Simplicity's "Licence server" setting.</summary>
        public string Url { get; }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (HttpListenerException) { return; }
                catch (ObjectDisposedException) { return; }
                Console.WriteLine("[LicenceServer] refused " + context.Request.Url.Query);
                byte[] body = Encoding.UTF8.GetBytes("{\"code\":\"\",\"scadenza\":\"" + DateTime.Today.ToString("yyyy-MM-dd") + "\"}");
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                context.Response.ContentType = "application/json";
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        public void Dispose() => listener.Close();

        public static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            using (var server = new LicenceServer(port))
            {
                Console.WriteLine("Licence server stand-in on " + server.Url + ": it refuses every activation. Enter stops it.");
                Console.ReadLine();
            }
        }
    }
}
