/*
 * Provides one send/receive interface over three transports: a serial port, a TCP socket and an
 * MQTT client. A caller first picks a transport with UartConnect, TcpConnect or MqttConnect, then
 * calls SendBinary, SendText, GetByte and CheckForResponse. Each of these tries uart, then tcp,
 * then myMqtt, and acts on the first one that is set. Over MQTT, sends publish to topics built
 * from the device's ssid, and replies arrive asynchronously on the echo topic into mqttResp, which
 * the receive methods poll. Every operation clears lastException on entry.
 */
using System;
using System.IO.Ports;
using System.Threading;
using System.Threading.Tasks;
//-------------------------------------------------------------------------
using System.Net;
using System.Net.Sockets;
//-------------------------------------------------------------------------
using tons.IoT.EzMQTT;
using tons;
using MQTTnet.Client.Connecting;
using MQTTnet.Protocol;

namespace Utility
{
    public class clsCommSet
    {
        /// <summary>
        /// Holds the exception caught by the latest call, or null; it is reset on entry to each
        /// operation, so read it right after the call that failed.
        /// </summary>
        public Exception lastException;
        //--------------------------------------------------- control
        const int cTimeoutVal = 3000; // msec
        //----------------------------------------------------- uart
        public Comm_UART_Module uart;
        //----------------------------------------------------- tcp
        public TcpClient tcp;
        public NetworkStream netStream;
        //------------------------------------------------------ mqtt
        public Client myMqtt;
        /// <summary>
        /// Built in MqttConnect from ssid: text goes to ezDisplay/&lt;ssid&gt;, hex-encoded binary
        /// to Bitmap/&lt;ssid&gt;, and replies come from Echo/&lt;ssid&gt;.
        /// </summary>
        public string mqttTopicATC;
        public string mqttTopicHex;
        public string mqttTopicEcho;
        /// <summary>
        /// Latest echo-topic payload, written from the MQTT callback through SetMsg; empty means no
        /// reply yet.
        /// </summary>
        public string mqttResp;

        /// <summary>
        /// Drops any serial or TCP link and connects synchronously, leaving tcp null and returning
        /// false on failure. An MQTT client is left open, but a live tcp takes precedence over it.
        /// </summary>
        public bool TcpConnect(string ipaddress, int port)
        {
            lastException = null;
            if (uart != null)
            {
                uart.Dispose();
                uart = null;
            }
            if (tcp != null)
            {
                tcp.Dispose();
                tcp = null;
            }

            // Parse runs before the try, so a string that is not a literal IP address throws to
            // the caller.
            IPEndPoint ep = new IPEndPoint(IPAddress.Parse(ipaddress), port);
            tcp = new TcpClient();
            try
            {
                tcp.Connect(ep);
                // After these are set, a Send or Receive that stalls for 3000 ms throws, which the
                // read methods turn into -1 or false.
                tcp.ReceiveTimeout = cTimeoutVal;
                tcp.SendTimeout = cTimeoutVal;
                return true;
            }
            catch (Exception ex)
            {
                lastException = ex;
                tcp.Dispose();
                tcp = null;
                return false;
            }
        }

        private void SetMsg(string x)
        {
            mqttResp = x;
        }

        /// <summary>
        /// Replaces any previous MQTT client, derives the three topics from ssid, and subscribes to
        /// the echo topic only after a successful connect. It does not close a serial or TCP link;
        /// while either one is set, the send and receive methods use it instead.
        /// </summary>
        public async Task<bool> MqttConnect(string ip, int port, string id, string ssid)
        {
            lastException = null;

            if (myMqtt != null)
            {
                myMqtt.Close();
                myMqtt = null;
            }
            myMqtt = new Client();
            mqttTopicATC = "ezDisplay/" + ssid;
            mqttTopicHex = "Bitmap/" + ssid;
            mqttTopicEcho = "Echo/" + ssid;
            mqttResp = string.Empty;

            try
            {
                MqttClientAuthenticateResult MqttResult = await myMqtt.fastConnect(ip, port, id, "", "");
                if (MqttResult == null) { return false; }
                if (MqttResult.ResultCode == MQTTnet.Client.Connecting.MqttClientConnectResultCode.Success)
                {
                    // Each message overwrites mqttResp, so only the newest reply is kept.
                    await myMqtt.AddNewRxTopic(mqttTopicEcho, (msg) => { SetMsg(msg); });
                    return true;
                }
            }
            catch (Exception ex)
            {
                lastException = ex;
            }
            return false;
        }

        /// <summary>
        /// Opens the port as 8 data bits, no parity, one stop bit. If Create or Open fails, uart
        /// stays set but closed, so sends return false and GetByte returns -2 until another
        /// connect.
        /// </summary>
        public bool UartConnect(string portName, int baudrate)
        {
            bool Res = false;

            lastException = null;
            if (tcp != null)
            {
                tcp.Dispose();
                tcp = null;
            }
            if (uart != null)
            {
                uart.Dispose();
                uart = null;
            }

            uart = new Comm_UART_Module();
            if ((uart.Create(portName, baudrate, 8, Parity.None, StopBits.One)) && (uart.Open()))
            {
                uart.SetTimeout(cTimeoutVal, SerialPort.InfiniteTimeout);
                Res = true;
            }
            return Res;
        }

        /// <summary>
        /// Over MQTT, the bytes are published as hex with at-most-once delivery, and the publish is
        /// not awaited, so true only means it was started.
        /// </summary>
        public bool SendBinary(byte[] data, int offset, int len)
        {
            lastException = null;
            if (uart != null)
            {
                if (uart.GetDevice().IsOpen)
                {
                    return uart.SendBinary(data, offset, len);
                }
            }
            else if (tcp != null)
            {
                try
                {
                    tcp.Client.Send(data, offset, len, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    return false;
                }
                return true;
            }
            else if (myMqtt != null)
            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                // Cleared before publishing so GetByte and CheckForResponse wait for a reply to
                // this message, not an earlier one.
                mqttResp = string.Empty;
                string hstr = tons.ExtTools.GetHexStringFromBin(data, offset, len);
                myMqtt.PublishMessage(mqttTopicHex, hstr, MqttQualityOfServiceLevel.AtMostOnce, false);
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                // Sleep(0) only yields the time slice; it does not wait for the publish.
                Thread.Sleep(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// endCode -1 means no terminator byte; the MQTT path ignores endCode.
        /// </summary>
        public bool SendText(string text, int endCode = -1)
        {
            lastException = null;
            if (uart != null)
            {
                if (uart.GetDevice().IsOpen)
                {
                    return uart.SendText(text, endCode);
                }
            }
            else if (tcp != null)
            {
                byte[] tmp, data;
                int eLen = 0;
                // ASCII turns characters above 127 into '?'. Example: "AT" with endCode 13 sends
                // 65, 84, 13; the cast keeps only the low 8 bits of endCode.
                tmp = System.Text.Encoding.ASCII.GetBytes(text);
                if (endCode != -1) { eLen = 1; }
                data = new byte[tmp.Length + eLen];
                Array.Copy(tmp, data, tmp.Length);
                if (endCode != -1) { data[tmp.Length] = (byte)(endCode); }
                try
                {
                    tcp.Client.Send(data, 0, data.Length, SocketFlags.None);
                    return true;
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    return false;
                }
            }
            else if (myMqtt != null)
            {
#pragma warning disable CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                mqttResp = string.Empty;
                myMqtt.PublishMessage(mqttTopicATC, text, MqttQualityOfServiceLevel.AtMostOnce, false);
#pragma warning restore CS4014 // Because this call is not awaited, execution of the current method continues before the call is completed
                Thread.Sleep(0);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns bytes stored at offset, -1 when a TCP read throws, or -2 when no usable
        /// transport is set or the MQTT wait runs out. count 0 means the rest of the buffer; TCP
        /// ignores endCode, MQTT ignores both.
        /// </summary>
        public int GetByte(ref byte[] buf, int offset, int endCode = -1, int count = 0)
        {
            lastException = null;

            if (uart != null)
            {
                if (uart.GetDevice().IsOpen)
                {
                    return uart.GetByte(ref buf, offset, endCode, count);
                }
            }
            else if (tcp != null)
            {
                try
                {
                    Thread.Sleep(0);
                    if (count == 0) { count = buf.Length - offset; }
                    // One Receive may return fewer than count bytes, and returns 0 once the peer
                    // has closed.
                    return tcp.Client.Receive(buf, offset, count, SocketFlags.None);
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    return -1;
                }
            }
            else if (myMqtt != null)
            {
                // Up to 50 polls about 150 ms apart, roughly 7.5 s, before returning -2.
                int wait = 50;
                // Zeroing the tail keeps bytes from an earlier read from looking like reply data.
                for (int k = offset; k < buf.Length; k++) { buf[k] = 0; }
                while (true)
                {
                    if (mqttResp.Length > 0)
                    {
                        // Two hex characters make one byte, so an odd last character is dropped:
                        // "0A1B2" becomes "0A1B", giving 2 bytes.
                        if (mqttResp.Length % 2 != 0)
                        {
                            mqttResp = mqttResp.Substring(0, mqttResp.Length - 1);
                        }
                        byte[] data = ExtTools.GetBinFromHexString(mqttResp);
                        // Truncated to the space after offset; mqttResp is not cleared, so a
                        // repeat call returns the same reply until the next send.
                        int len = Math.Min(data.Length, buf.Length - offset);
                        Array.Copy(data, 0, buf, offset, len);
                        return len;
                    }
                    wait -= 1;
                    if (wait == 0) { break; }
                    Thread.Sleep(0);
                    Thread.Sleep(150);
                }
            }
            return -2;
        }

        /// <summary>
        /// UART keeps reading while waitforResponse is true and stops with false on a negative
        /// read; TCP reads one byte once.
        /// </summary>
        public bool CheckForResponse(bool waitforResponse = true, int code = 69, int waitLoop = 5)
        {
            lastException = null;
            byte[] data = new byte[4];
            if (uart != null)
            {
                do
                {
                    Thread.Sleep(0);
                    int chr = uart.ReadByte();
                    if (chr < 0) { return false; }
                    // Zero bytes are skipped; other mismatches are skipped only while
                    // waitforResponse holds.
                    if (chr <= 0) { continue; }
                    if (chr == code) { return true; }
                } while (waitforResponse);
            }
            else if (tcp != null)
            {
                try
                {
                    Thread.Sleep(0);
                    // Reads at most one byte into data[0]; a 3000 ms timeout throws and yields
                    // false.
                    tcp.Client.Receive(data, 1, SocketFlags.None);
                    if (data[0] == code) { return true; }
                }
                catch (Exception ex)
                {
                    lastException = ex;
                    return false;
                }
            }
            else if (myMqtt != null)
            {
                // Ten polls of about 150 ms per unit, so the default 5 gives about 7.5 s; with
                // waitforResponse false only one check is made.
                waitLoop *= 10;
                do
                {
                    if (mqttResp.Length > 0)
                    {
                        // Only the first character is compared; any other non-empty reply gives
                        // false at once.
                        if (mqttResp[0] == code)
                        {
                            return true;
                        }
                        return false;
                    }
                    waitLoop -= 1;
                    if (waitLoop == 0) { break; }
                    Thread.Sleep(0);
                    Thread.Sleep(150);
                } while (waitforResponse);
            }
            return false;
        }

        /// <summary>
        /// Also ends an MQTT session that UartConnect or TcpConnect left open.
        /// </summary>
        public void Dispose()
        {
            if (uart != null)
            {
                uart.Dispose();
                uart = null;
            }
            if (tcp != null)
            {
                tcp.Dispose();
                tcp = null;
            }
            if (myMqtt != null)
            {
                myMqtt.Close();
                myMqtt = null;
            }
        }
    }
}
