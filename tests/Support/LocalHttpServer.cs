/*
 * Starts an HttpListener on a loopback address at a port found free at start, and serves each
 * request with the given handler on a background task. The response is closed after every request.
 * Disposing closes the listener, which ends the loop.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace Tests.Support
{
    /// <summary>An HttpListener on 127.0.0.1 and a free port, answering each request with the handler.</summary>
    public sealed class LocalHttpServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();

        public string BaseUrl { get; }

        public LocalHttpServer(Action<HttpListenerContext> handler)
        {
            // Binding to port 0 lets the system pick a free port. The socket is stopped at once so
            // the HttpListener can take that port.
            var socket = new TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            BaseUrl = $"http://127.0.0.1:{port}/";
            listener.Prefixes.Add(BaseUrl);
            listener.Start();
            // Requests are handled one at a time. Closing the listener makes GetContextAsync
            // throw, which ends the loop.
            Task.Run(async () =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = await listener.GetContextAsync(); }
                    catch (Exception) { return; }
                    // Closing in finally sends the answer even when the handler only sets a status
                    // and writes nothing.
                    try { handler(context); }
                    finally { context.Response.Close(); }
                }
            });
        }

        public void Dispose()
        {
            listener.Close();
        }
    }
}
