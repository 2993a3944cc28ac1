// Stand-in for the game's time server: an HTTP server on 127.0.0.1 that answers every GET with the
// current Unix time in whole seconds, as plain text.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace StandIns
{
    public class TimeServer
    {
        readonly TcpListener _listener;

        /// <summary>
        /// Starts listening at the port (0 for a free one).
        /// </summary>
        public TimeServer(int port = 0)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
            _listener.Start();
            Task.Run(serve);
        }

        public int Port { get { return ((IPEndPoint)_listener.LocalEndpoint).Port; } }

        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        public void Stop()
        {
            _listener.Stop();
        }

        async Task serve()
        {
            while (true)
            {
                TcpClient tClient;
                try { tClient = await _listener.AcceptTcpClientAsync(); }
                catch (Exception) { return; }
                using (tClient)
                using (NetworkStream tStream = tClient.GetStream())
                {
                    var tReader = new StreamReader(tStream, Encoding.ASCII);
                    string tLine;
                    while (!string.IsNullOrEmpty(tLine = await tReader.ReadLineAsync())) { }
                    string tBody = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
                    byte[] tResponse = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain\r\nContent-Length: " + tBody.Length + "\r\nConnection: close\r\n\r\n" + tBody);
                    await tStream.WriteAsync(tResponse, 0, tResponse.Length);
                }
            }
        }
    }
}
