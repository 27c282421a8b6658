/*
 * Starts the server project's entry point on a background thread, listening on a free loopback
 * port passed through --urls. It then polls GET reports every 50 ms until the server answers, so
 * the constructor returns only once requests are served. Get blocks on one HttpClient shared by
 * all instances. The background thread does not keep the test process alive.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;

namespace Game.Tests
{
    /// <summary>
    /// The server stand-in (stubs/Server), started in this process on a free loopback port.
    /// </summary>
    public class TestServer
    {
        static readonly HttpClient client = new HttpClient();

        public readonly string Url;

        public TestServer()
        {
            Url = "http://127.0.0.1:" + FreePort() + "/";
            var main = typeof(Server.CrossPromotion).Assembly.EntryPoint;
            // Invoke passes the URL array as the entry point's single string[] argument.
            var thread = new Thread(() => main.Invoke(null, new object[] { new[] { "--urls", Url } }));
            thread.IsBackground = true;
            thread.Start();
            while (true)
            {
                try
                {
                    Get("reports");
                    return;
                }
                catch (HttpRequestException)
                {
                    Thread.Sleep(50);
                }
            }
        }

        public static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // Binding to port 0 lets the system choose a free port, which is read back and then
            // released for the server to take.
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        /// <summary>The answer's text to a GET of that path (no leading slash).</summary>
        public string Get(string path)
        {
            return client.GetStringAsync(Url + path).GetAwaiter().GetResult();
        }
    }
}
