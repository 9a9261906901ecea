// Stand-in for SimpleTCP (TCP library): SimpleTcpServer, SimpleTcpClient and Message over real TCP sockets; events are raised on background threads.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SimpleTCP
{
    public class Message
    {
        readonly TcpClient client;

        internal Message(byte[] data, TcpClient client) { Data = data; this.client = client; }

        public byte[] Data { get; }
        public string MessageString => Encoding.UTF8.GetString(Data);
        public TcpClient TcpClient => client;

        public void Reply(string data)
        {
            var bytes = Encoding.UTF8.GetBytes(data);
            client.GetStream().Write(bytes, 0, bytes.Length);
        }
    }

    public class SimpleTcpServer
    {
        TcpListener listener;
        readonly List<TcpClient> clients = new List<TcpClient>();

        public byte Delimiter { get; set; } = 0x13;
        public event EventHandler<Message> DelimiterDataReceived;

        /// <summary>
        /// Returns nothing here, whereas the library's Start returns the server so that calls can
        /// be chained.
        /// </summary>
        public void Start(IPAddress ipAddress, int port)
        {
            var l = new TcpListener(ipAddress, port);
            l.Start();
            listener = l;
            new Thread(() => Accept(l)) { IsBackground = true, Name = "SimpleTcpServer " + port }.Start();
        }

        public void Stop()
        {
            listener?.Stop();
            lock (clients)
            {
                listener = null;
                foreach (var c in clients) c.Close();
                clients.Clear();
            }
        }

        void Accept(TcpListener l)
        {
            while (true)
            {
                TcpClient c;
                try { c = l.AcceptTcpClient(); }
                catch (Exception) { return; } // stopped
                lock (clients) { if (listener != l) { c.Close(); return; } clients.Add(c); }
                new Thread(() => Read(c)) { IsBackground = true, Name = "SimpleTcpServer client" }.Start();
            }
        }

        void Read(TcpClient c)
        {
            var pending = new List<byte>();
            var buffer = new byte[8192];
            try
            {
                var stream = c.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    for (int i = 0; i < n; i++)
                    {
                        if (buffer[i] != Delimiter) { pending.Add(buffer[i]); continue; }
                        var data = pending.ToArray();
                        pending.Clear();
                        try { DelimiterDataReceived?.Invoke(this, new Message(data, c)); }
                        catch (Exception e) { UnityEngine.Debug.LogException(e); } // logged as Unity logs a thread's exception
                    }
                }
            }
            catch (Exception) { } // connection closed
            finally
            {
                lock (clients) clients.Remove(c);
                c.Close();
            }
        }
    }

    public class SimpleTcpClient : IDisposable
    {
        /// <summary>
        /// Private here, so incoming data reaches only WriteLineAndGetReply. The library's client
        /// offers DataReceived as a public event for callers to subscribe to.
        /// </summary>
        event Action<Message> DataReceived;

        public byte Delimiter { get; set; } = 0x13;
        public TcpClient TcpClient { get; private set; }

        /// <summary>
        /// Returns nothing here, whereas the library's Connect returns the client so that calls can
        /// be chained.
        /// </summary>
        public void Connect(string hostNameOrIpAddress, int port)
        {
            var c = new TcpClient();
            try { c.Connect(hostNameOrIpAddress, port); }
            catch { c.Dispose(); throw; }
            TcpClient = c;
            new Thread(() => Read(c)) { IsBackground = true, Name = "SimpleTcpClient " + port }.Start();
        }

        void Read(TcpClient c)
        {
            var buffer = new byte[8192];
            try
            {
                var stream = c.GetStream();
                int n;
                while ((n = stream.Read(buffer, 0, buffer.Length)) > 0)
                    DataReceived?.Invoke(new Message(buffer.AsSpan(0, n).ToArray(), c));
            }
            catch (Exception) { } // connection closed
        }

        public void Write(byte[] data) => TcpClient.GetStream().Write(data, 0, data.Length);

        public Message WriteLineAndGetReply(string data, TimeSpan timeout)
        {
            Message reply = null;
            var got = new ManualResetEventSlim(); // not disposed: a late reply may still set it
            Action<Message> onData = m => { Interlocked.CompareExchange(ref reply, m, null); got.Set(); };
            DataReceived += onData;
            try
            {
                var bytes = Encoding.UTF8.GetBytes(data);
                Write(bytes);
                Write(new[] { Delimiter });
                got.Wait(timeout);
                return reply;
            }
            finally { DataReceived -= onData; }
        }

        public void Disconnect()
        {
            TcpClient?.Close();
            TcpClient = null;
        }

        public void Dispose() => Disconnect();
    }
}
