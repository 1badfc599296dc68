// Stands in for the LED display board device that EzDisplay drives: it carries out the board's AT
// commands and images over TCP, a serial line and MQTT, and prints each command it takes and what changed.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using MQTTnet.Client;
using MQTTnet.Client.Connecting;
using MQTTnet.Protocol;
using Utility;

namespace DisplayBoard
{
    public class Board
    {
        private static readonly string[] ValueCommands = { "f2", "fd", "bf", "be", "ce", "cd", "df", "23", "24", "f3", "f4", "f6", "f7" };

        public readonly int Width, Height;
        public readonly bool Color;
        // 7 pages, one byte a pixel, rows top-down: colour RGB332; mono 0xFF lit, 0 dark
        public byte[][] Pages { get; }
        public int CurrentPage { get; private set; }
        public int PatternId { get; private set; }
        public int PatternX { get; private set; }
        public int PatternY { get; private set; }
        public bool StoreNextImage { get; private set; }
        public Dictionary<int, byte[]> Patterns { get; } = new Dictionary<int, byte[]>();
        public byte[] Background { get; private set; }
        // e.g. "ATf2" -> "10"
        public Dictionary<string, string> Values { get; } = new Dictionary<string, string>();
        public List<string> Commands { get; } = new List<string>();

        private TcpListener listener;
        private Comm_UART_Module serial;
        private MqttClient mqtt;
        private volatile bool stopped;

        public Board(int width, int height, bool color)
        {
            Width = width;
            Height = height;
            Color = color;
            Pages = Enumerable.Range(0, 7).Select(i => new byte[width * height]).ToArray();
        }

        private int ImageSize => Color ? Width * Height : (Width + 7) / 8 * Height;

        // returns the port it listens on (127.0.0.1)
        public int StartTcp(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Run(() =>
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    Socket s = client.Client;
                    Run(() =>
                    {
                        using (client)
                            Serve(buf => !s.Poll(300000, SelectMode.SelectRead) ? 0 : s.Receive(buf) is int r && r > 0 ? r : -1,
                                data => s.Send(data));
                    });
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        // through EzDisplay's own serial module, which also opens a pty (socat) under Mono
        public void OpenSerial(string path)
        {
            serial = new Comm_UART_Module();
            if (!serial.Create(path, 9600, 8, Parity.None, StopBits.One) || !serial.Open())
                throw new IOException("cannot open " + path);
            serial.SetTimeout(300, -1);
            SerialPort port = serial.GetDevice();
            Run(() => Serve(buf =>
            {
                try { return port.Read(buf, 0, buf.Length); }
                catch (TimeoutException) { return 0; }
            }, data => serial.SendBinary(data, 0, data.Length)));
        }

        // commands as text on ezDisplay/SSID, images as hex text on Bitmap/SSID; answers on Echo/SSID
        public void JoinMqtt(string host, int port, string ssid)
        {
            mqtt = new MqttClient();
            MqttClientAuthenticateResult result = mqtt.ConnectAsync(host, port, "DisplayBoard-" + ssid, "", "").Result;
            if (result.ResultCode != MqttClientConnectResultCode.Success)
                throw new InvalidOperationException("broker refused: " + result.ResultCode);
            mqtt.ApplicationMessageReceived = (topic, payload) =>
            {
                string text = Encoding.UTF8.GetString(payload).Trim(), reply;
                if (topic.StartsWith("Bitmap/"))
                    reply = text.Length % 2 == 0 && Image(FromHex(text)) ? "E" : "?";
                else
                {
                    byte[] data = Command(text);
                    reply = data == null ? "?" : data.Length == 0 ? "E" : BitConverter.ToString(data).Replace("-", "");
                }
                mqtt.PublishAsync("Echo/" + ssid, Encoding.ASCII.GetBytes(reply), MqttQualityOfServiceLevel.AtMostOnce, false);
            };
            mqtt.SubscribeAsync("ezDisplay/" + ssid).Wait();
            mqtt.SubscribeAsync("Bitmap/" + ssid).Wait();
        }

        public void Stop()
        {
            stopped = true;
            listener?.Stop();
            serial?.Dispose();
            mqtt?.Disconnect();
        }

        private static void Run(Action action)
        {
            new Thread(() =>
            {
                try { action(); }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        private static byte[] FromHex(string hex)
        {
            try { return Enumerable.Range(0, hex.Length / 2).Select(i => Convert.ToByte(hex.Substring(2 * i, 2), 16)).ToArray(); }
            catch (FormatException) { return new byte[0]; }
        }

        // A byte stream: "ATxx=(args)" up to its ')' is a command, anything else an image of ImageSize bytes.
        // read gives the bytes read, 0 after 300 ms without any, -1 at the end. What stays incomplete
        // that long (such as FormMain's 2-byte probe) is dropped up to the next "AT" and answered '?'.
        private void Serve(Func<byte[], int> read, Action<byte[]> write)
        {
            var pending = new List<byte>();
            byte[] chunk = new byte[65536];
            while (!stopped)
            {
                int n = read(chunk);
                if (n < 0) return;
                pending.AddRange(chunk.Take(n));
                while (pending.Count > 0)
                {
                    bool isCommand = pending[0] == 'A' && (pending.Count == 1 || pending[1] == 'T');
                    int end = isCommand ? pending.IndexOf((byte)')') + 1 : pending.Count >= ImageSize ? ImageSize : 0;
                    if (end == 0)
                    {
                        if (n > 0) break;
                        end = 1;
                        while (end < pending.Count && !(pending[end] == 'A' && end + 1 < pending.Count && pending[end + 1] == 'T')) end++;
                        Console.WriteLine(end + " bytes dropped: neither a whole command nor a whole image");
                        write(new[] { (byte)'?' });
                    }
                    else
                    {
                        byte[] unit = pending.GetRange(0, end).ToArray();
                        byte[] data = isCommand ? Command(Encoding.ASCII.GetString(unit)) : Image(unit) ? new byte[0] : null;
                        write(data == null ? new[] { (byte)'?' } : data.Concat(new[] { (byte)'E' }).ToArray());
                    }
                    pending.RemoveRange(0, end);
                }
            }
        }

        // the answer's data (empty when the command returns none), null when it is not carried out
        private byte[] Command(string text)
        {
            lock (this)
            {
                Commands.Add(text);
                byte[] data = new byte[0];
                string change;
                try
                {
                    if (!text.StartsWith("AT") || text.Substring(4, 2) != "=(" || !text.EndsWith(")"))
                        throw new FormatException("not ATxx=(args)");
                    string code = text.Substring(2, 2).ToLowerInvariant(), args = text.Substring(6, text.Length - 7);
                    int[] a = args.Trim() == "" ? new int[0] : args.Split(',').Select(v => int.Parse(v.Trim())).ToArray();
                    byte[] page = Pages[CurrentPage];
                    switch (code)
                    {
                        case "fa":
                            data = new[] { (byte)(Color ? 1 : 0), (byte)(Width >> 8), (byte)Width, (byte)(Height >> 8), (byte)Height };
                            change = "reports " + (Color ? "colour " : "mono ") + Width + "x" + Height;
                            break;
                        case "fc":
                            if (a[0] < 0 || a[0] >= Pages.Length) throw new IndexOutOfRangeException("no page " + a[0]);
                            CurrentPage = a[0];
                            change = "page " + a[0];
                            break;
                        case "26": PatternId = a[0]; change = "pattern id " + a[0]; break;
                        case "21": PatternX = a[0]; change = "pattern x " + a[0]; break;
                        case "22": PatternY = a[0]; change = "pattern y " + a[0]; break;
                        case "32": case "33": case "34": case "35": // (w,h,id) up, down, left, right
                            PatternId = a[2];
                            PatternX = Math.Max(0, Math.Min(Width - 1, PatternX + (code == "34" ? -1 : code == "35" ? 1 : 0)));
                            PatternY = Math.Max(0, Math.Min(Height - 1, PatternY + (code == "32" ? -1 : code == "33" ? 1 : 0)));
                            data = new[] { (byte)PatternX, (byte)PatternY };
                            change = $"pattern {PatternId} at {PatternX},{PatternY}";
                            break;
                        case "25":
                            StoreNextImage = a[0] == 1;
                            change = StoreNextImage ? "next image is pattern " + PatternId : "next image is the page";
                            break;
                        case "2a": data = ReadArea(Patterns[a[2]], 0, 0, a[0], a[1]); change = "pattern " + a[2] + " read"; break;
                        case "8a": data = ReadArea(page, a[0], a[1], a[2], a[3]); change = "page " + CurrentPage + " read"; break;
                        case "2c": Background = (byte[])page.Clone(); change = "page " + CurrentPage + " kept as background"; break;
                        case "2d": Array.Copy(Background, page, page.Length); change = "background back on page " + CurrentPage; break;
                        case "d0": Array.Clear(page, 0, page.Length); change = "page " + CurrentPage + " cleared"; break;
                        case "cf": // (x,y,w,h,old,new)
                            int count = 0;
                            for (int y = Math.Max(0, a[1]); y < Math.Min(Height, a[1] + a[3]); y++)
                                for (int x = Math.Max(0, a[0]); x < Math.Min(Width, a[0] + a[2]); x++)
                                    if (page[y * Width + x] == a[4]) { page[y * Width + x] = (byte)a[5]; count++; }
                            change = $"{count} pixels of colour {a[4]} now {a[5]}";
                            break;
                        default:
                            if (!ValueCommands.Contains(code)) throw new NotSupportedException("unknown command");
                            Values["AT" + code] = args;
                            change = "AT" + code + " = " + args;
                            break;
                    }
                }
                catch (Exception ex)
                {
                    data = null;
                    change = "not carried out: " + ex.Message;
                }
                Console.WriteLine(text + ": " + change);
                return data;
            }
        }

        // read back: colour values; mono 0x00 lit, 0xFF dark
        private byte[] ReadArea(byte[] pixels, int left, int top, int w, int h)
        {
            byte[] data = new byte[w * h];
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    int px = left + x, py = top + y;
                    byte v = px >= 0 && px < Width && py >= 0 && py < Height ? pixels[py * Width + px] : (byte)0;
                    data[y * w + x] = Color ? v : (byte)(v != 0 ? 0x00 : 0xFF);
                }
            return data;
        }

        // colour: a byte a pixel; mono: a bit a pixel, rows of (Width+7)/8 bytes, MSB first, 1 = lit
        private bool Image(byte[] bytes)
        {
            lock (this)
            {
                if (bytes.Length != ImageSize)
                {
                    Console.WriteLine($"image of {bytes.Length} bytes: not carried out, {ImageSize} expected");
                    return false;
                }
                byte[] pixels = StoreNextImage ? new byte[Width * Height] : Pages[CurrentPage];
                for (int y = 0; y < Height; y++)
                    for (int x = 0; x < Width; x++)
                        pixels[y * Width + x] = Color ? bytes[y * Width + x] : (byte)((bytes[y * ((Width + 7) / 8) + x / 8] >> (7 - x % 8) & 1) * 0xFF);
                int lit = pixels.Count(v => v != 0);
                if (StoreNextImage)
                {
                    Patterns[PatternId] = pixels;
                    StoreNextImage = false;
                    Console.WriteLine($"image: stored as pattern {PatternId}, {lit} pixels set");
                }
                else
                    Console.WriteLine($"image: page {CurrentPage}, {lit} pixels set");
                return true;
            }
        }
    }

    public static class Program
    {
        // --tcp PORT --serial PATH --mqtt HOST:PORT --ssid SSID --size WxH --mono
        public static void Main(string[] args)
        {
            string Arg(string name) => Array.IndexOf(args, name) is int i && i >= 0 && i + 1 < args.Length ? args[i + 1] : null;
            string[] size = (Arg("--size") ?? "32x16").Split('x');
            var board = new Board(int.Parse(size[0]), int.Parse(size[1]), !args.Contains("--mono"));
            if (Arg("--tcp") != null)
                Console.WriteLine("TCP 127.0.0.1:" + board.StartTcp(int.Parse(Arg("--tcp"))));
            if (Arg("--serial") != null)
            {
                board.OpenSerial(Arg("--serial"));
                Console.WriteLine("serial " + Arg("--serial"));
            }
            if (Arg("--mqtt") != null)
            {
                string[] hostPort = Arg("--mqtt").Split(':');
                string ssid = Arg("--ssid") ?? "EzDisplay";
                board.JoinMqtt(hostPort[0], int.Parse(hostPort[1]), ssid);
                Console.WriteLine("MQTT " + Arg("--mqtt") + " SSID " + ssid);
            }
            Console.WriteLine($"board {board.Width}x{board.Height} {(board.Color ? "colour" : "mono")} ready");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
