/*
 * Runs a small loopback-only HTTP server on a background thread. Start binds a listener to a port
 * the system picks and launches Run. Run serves one client at a time: it reads the request text,
 * asks the subclass through ClientConnected whether to serve it and through GetResponse what to
 * answer, then sends a plain-text 200 reply and closes the connection.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace cz.ralnoria.telvator.safe
{
    internal abstract class CustomHTTPServer
    {
        private TcpListener listener;
        private Thread thread;
        public int Port { get; private set; }
        public bool IsRunning { get; private set; }

        public virtual void Start()
        {
            // Bind must run before the thread starts, because Run uses the listener it creates.
            Port = Bind();
            IsRunning = true;
            thread = new Thread(Run);
            thread.Start();
        }

        public virtual void Stop()
        {
            try {
                if (IsRunning)
                {
                    // This is cleared before the listener stops, so the SocketException that a
                    // blocked AcceptTcpClient then raises ends Run quietly instead of being
                    // rethrown.
                    IsRunning = false;
                    listener.Stop();
                    thread.Abort();
                    thread.Join();
                }
            } catch { }
        }

        private void Run()
        {
            var bytes = new Byte[1024];

            try
            {
                while (IsRunning)
                {
                    var client = listener.AcceptTcpClient();
                    try
                    {
                        var stream = client.GetStream();
                        var sb = new StringBuilder();


                        int i;
                        // Reads in 1024-byte chunks until no more bytes are buffered, decoding
                        // each chunk separately and appending it to the request text.
                        do
                        {
                            i = stream.Read(bytes, 0, bytes.Length);
                            sb.AppendFormat("{0}", Encoding.UTF8.GetString(bytes, 0, i));
                        } while (stream.DataAvailable);

                        // The request is read before the subclass decides, and a refused client is
                        // closed without any reply.
                        var allowed = ClientConnected(client);
                        if (!allowed)
                        {
                            client.Client.Close();
                            client.Close();
                            continue;
                        }

                        var inputMsg = sb.ToString();
                        var responseMsg = GetResponse(inputMsg);
                        // Content-Length is the UTF-8 byte count, which matches how SendData
                        // encodes, so non-ASCII text is measured correctly.
                        var responseHeader = GetHeader("HTTP/1.1", "text/plain", Encoding.UTF8.GetByteCount(responseMsg), " 200 OK");
                        SendData(responseHeader + responseMsg, stream);

                        stream.Close();
                        client.Close();
                        Console.Out.WriteLine("** Disconnected from client");
                    }
                    catch (IOException)
                    {
                        // The client closed or reset the connection while it was read or answered:
                        // its socket is closed and the next client is served.
                        client.Close();
                    }
                }
            } catch (ThreadAbortException) {
                /* nothing to do */
            } catch (SocketException)
            {
                // Only an error raised while the server is still running propagates; one caused by
                // Stop closing the listener ends the thread silently.
                if (IsRunning) throw;
                else { /* in case of closing socket -> no exceptions */}
            }
        }

        protected abstract bool ClientConnected(TcpClient client);
        protected abstract string GetResponse(string input);

        /// <summary>
        /// Builds the status line and headers, ending with the blank line that separates them from
        /// the body. The status code carries its own leading space, so "HTTP/1.1" and " 200 OK"
        /// give "HTTP/1.1 200 OK". A null or empty MIME type becomes text/html.
        /// </summary>
        private String GetHeader(String sHttpVersion, String sMIMEHeader, int iTotBytes, String sStatusCode)
        {
            var sBuffer = "";

            if (sMIMEHeader == null || sMIMEHeader.Length == 0)
            {
                sMIMEHeader = "text/html";
            }

            sBuffer = sBuffer + sHttpVersion + sStatusCode + "\r\n";
            sBuffer = sBuffer + "Server: OKsafe\r\n";
            sBuffer = sBuffer + "Content-Type: " + sMIMEHeader + "\r\n";
            sBuffer = sBuffer + "Accept-Ranges: bytes\r\n";
            sBuffer = sBuffer + "Content-Length: " + iTotBytes + "\r\n\r\n";

            return sBuffer;
        }

        protected void SendData(string data, NetworkStream stream)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            stream.Write(bytes, 0, bytes.Length);
        }

        private int Bind()
        {
            // Port 0 lets the system choose a free port, which is read back after Start; binding
            // to loopback accepts only local connections.
            listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }
    }
}
