// Stands in for the MQTTnet package (3.x names), of which no NuGet build runs on net48: the types
// clsCommSet names and a small MQTT 3.1.1 client over TCP at QoS 0, for EzMQTT.Client and DisplayBoard.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using MQTTnet.Client.Connecting;
using MQTTnet.Protocol;

namespace MQTTnet.Client.Connecting
{
    public enum MqttClientConnectResultCode
    {
        Success = 0, UnacceptableProtocolVersion = 1, IdentifierRejected = 2,
        ServerUnavailable = 3, BadUserNameOrPassword = 4, NotAuthorized = 5
    }

    public class MqttClientAuthenticateResult
    {
        public MqttClientConnectResultCode ResultCode { get; set; }
    }
}

namespace MQTTnet.Protocol
{
    /// <summary>
    /// Only QoS 0 exists in this stub, while MQTTnet also defines AtLeastOnce and ExactlyOnce.
    /// </summary>
    public enum MqttQualityOfServiceLevel { AtMostOnce = 0 }
}

namespace MQTTnet.Client
{
    public class MqttClient
    {
        private TcpClient tcp;
        private NetworkStream stream;
        private TaskCompletionSource<bool> subAck;

        public string Server { get; private set; }
        public int Port { get; private set; }
        public string ClientId { get; private set; }
        public bool IsConnected => tcp != null && tcp.Connected;

        // topic, payload; called on the reader thread
        public Action<string, byte[]> ApplicationMessageReceived;

        public Task<MqttClientAuthenticateResult> ConnectAsync(string server, int port, string clientId, string user, string password)
        {
            return Task.Run(() =>
            {
                Server = server; Port = port; ClientId = clientId;
                tcp = new TcpClient();
                tcp.Connect(server, port);
                tcp.ReceiveTimeout = 5000;
                stream = tcp.GetStream();
                // protocol "MQTT" level 4, clean session, keep alive 0 (off, so no ping is needed)
                var body = new List<byte> { 0, 4, (byte)'M', (byte)'Q', (byte)'T', (byte)'T', 4,
                    (byte)(0x02 | (string.IsNullOrEmpty(user) ? 0 : 0x80) | (string.IsNullOrEmpty(password) ? 0 : 0x40)), 0, 0 };
                AddString(body, clientId);
                if (!string.IsNullOrEmpty(user)) AddString(body, user);
                if (!string.IsNullOrEmpty(password)) AddString(body, password);
                Send(0x10, body);
                byte[] ack = Read(4); // CONNACK: 0x20, 2, flags, return code
                var result = new MqttClientAuthenticateResult { ResultCode = (MqttClientConnectResultCode)ack[3] };
                if (result.ResultCode == MqttClientConnectResultCode.Success)
                {
                    tcp.ReceiveTimeout = 0;
                    new Thread(ReadLoop) { IsBackground = true }.Start();
                }
                return result;
            });
        }

        public Task SubscribeAsync(string topic)
        {
            subAck = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            // Unlike MQTTnet, which gives each packet its own identifier, the stub uses id 1 and a
            // single subAck for every subscribe. A call made before the previous SUBACK arrives
            // replaces the task that SUBACK completes.
            var body = new List<byte> { 0, 1 }; // packet id 1: subscriptions are awaited one by one
            AddString(body, topic);
            body.Add(0);
            Send(0x82, body);
            return subAck.Task;
        }

        public Task PublishAsync(string topic, byte[] payload, MqttQualityOfServiceLevel qos, bool retain)
        {
            var body = new List<byte>();
            AddString(body, topic);
            body.AddRange(payload);
            Send((byte)(0x30 | (int)qos << 1 | (retain ? 1 : 0)), body);
            return Task.CompletedTask;
        }

        public void Disconnect()
        {
            try { Send(0xE0, new List<byte>()); }
            catch (Exception) { }
            tcp.Close();
        }

        private void ReadLoop()
        {
            try
            {
                while (true)
                {
                    int type = Read(1)[0] >> 4, len = 0, shift = 0, b;
                    do { b = Read(1)[0]; len |= (b & 0x7F) << shift; shift += 7; } while ((b & 0x80) != 0);
                    byte[] body = Read(len);
                    if (type == 3) // PUBLISH at QoS 0: topic, payload
                    {
                        int tlen = body[0] << 8 | body[1];
                        ApplicationMessageReceived?.Invoke(Encoding.UTF8.GetString(body, 2, tlen), body.Skip(2 + tlen).ToArray());
                    }
                    else if (type == 9) // SUBACK
                        subAck.TrySetResult(true);
                }
            }
            catch (Exception)
            {
                subAck?.TrySetResult(false);
            }
        }

        private byte[] Read(int n)
        {
            byte[] buf = new byte[n];
            for (int got = 0, r; got < n; got += r)
                if ((r = stream.Read(buf, got, n - got)) == 0) throw new IOException("connection closed");
            return buf;
        }

        private void Send(byte header, List<byte> body)
        {
            var packet = new List<byte> { header };
            int len = body.Count;
            do { packet.Add((byte)(len & 0x7F | (len > 0x7F ? 0x80 : 0))); len >>= 7; } while (len > 0);
            packet.AddRange(body);
            lock (this) stream.Write(packet.ToArray(), 0, packet.Count);
        }

        private static void AddString(List<byte> body, string s)
        {
            byte[] b = Encoding.UTF8.GetBytes(s ?? "");
            body.Add((byte)(b.Length >> 8));
            body.Add((byte)b.Length);
            body.AddRange(b);
        }
    }
}
