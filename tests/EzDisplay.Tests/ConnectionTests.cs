/*
 * Connects FormMain to Board objects in three ways: over TCP, over MQTT through a mosquitto
 * broker, and over serial lines made by socat. It then tests what FormMain and a bare clsCommSet
 * do with them. Link holds the steps the test classes share: it picks a port list entry, posts the
 * Connect click, fills the dialog that opens and waits for the connection to show. It also reads
 * the history and message boxes back. Started processes and boards are stopped in finally blocks.
 * For the Command tab tests, CommandTab fills the lines and PressT times each line's T button.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Resources;
using System.Windows.Forms;
using DisplayBoard;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    // Connecting FormMain to the board stand-in as a user does, and what both then show.
    internal static class Link
    {
        /// <summary>
        /// Reads FormMain's resource strings in the test thread's UI culture, to build the texts
        /// FormMain logs and shows.
        /// </summary>
        public static string Res(string name) => new ResourceManager(typeof(FormMain)).GetString(name);

        public static int FreePort()
        {
            // Port 0 makes the system assign a free loopback port. The listener is closed again,
            // so the caller can listen there or count on nothing listening.
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        public static Process Start(string file, string args, Func<bool> ready)
        {
            // UseShellExecute false runs the program directly, found by name.
            var p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            // The test fails if ready is not true within 20 seconds.
            App.WaitFor(ready, file);
            return p;
        }

        public static void Stop(Process p)
        {
            // Only a running process is killed; WaitForExit then waits in either case, so the
            // process has ended when this returns.
            if (!p.HasExited) p.Kill();
            p.WaitForExit();
        }

        // mosquitto on a free loopback port
        public static Process Broker(out int port)
        {
            int p = FreePort();
            port = p;
            return Start("mosquitto", "-p " + p, () => Listening(p));
        }

        /// <summary>
        /// The dialog's field names, in the order of the values Mqtt takes.
        /// </summary>
        public static readonly string[] MqttBoxes = { "textBox_Server", "numericUpDown_Port", "textBox_ID", "textBox_SSID" };

        /// <summary>
        /// Entry 1 of the port list is the MQTT entry; values[i] goes into box i, so values needs
        /// four items.
        /// </summary>
        public static void Mqtt(App app, params object[] values) => Connect(app, 1, d => { for (int i = 0; i < 4; i++) Set(d, MqttBoxes[i], values[i]); });

        public static bool Listening(int port)
        {
            // A TCP connect that succeeds means something is listening; a refused one throws a
            // SocketException.
            try { using (new TcpClient("127.0.0.1", port)) return true; }
            catch (SocketException) { return false; }
        }

        // picks the port list's entry and presses Connect; fill answers the dialog it opens, if any
        public static void Connect(App app, int entry, Action<Form> fill = null)
        {
            // The entry is selected synchronously, but the Connect click is posted because it may
            // open a modal dialog.
            app.Ui(() => app.Get<ComboBox>("comboBox_UartPort").SelectedIndex = entry);
            app.Post(() => app.Get<Button>("button_Connect").PerformClick());
            // Without fill, as for a serial port, no dialog is waited for.
            if (fill == null) return;
            Form d = app.Dialog(f => f is FormGetIP || f is FormGetMqtt);
            app.Ui(() => fill(d));
            // OK is clicked, and the wait lasts until the dialog is hidden.
            Answer(app, d, "OK");
        }

        public static void Set(Form d, string name, object value)
        {
            Control c = App.Find(d, x => x.Name == name);
            // A NumericUpDown takes a decimal, so a port given as an int or a string is converted;
            // other controls get the value's text.
            if (c is NumericUpDown n) n.Value = Convert.ToDecimal(value);
            else c.Text = value.ToString();
        }

        public static void Answer(App app, Form d, string button)
        {
            app.Click(d, button);
            App.WaitFor(() => app.Ui(() => !d.Visible), "the dialog to close");
        }

        // the open MessageBox as "title: text", answered with OK
        public static string Message(App app)
        {
            // Mono's MessageBox is a form of type MessageBoxForm; its text is read from the
            // private field msgbox_text.
            Form box = app.Dialog(f => f.GetType().Name == "MessageBoxForm");
            string text = app.Ui(() => box.Text + ": " + box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box));
            Answer(app, box, "OK");
            return text;
        }

        /// <summary>
        /// Entry 0 is the TCP/IP entry; its dialog gets the loopback address and the port.
        /// </summary>
        public static void Tcp(App app, int port) => Connect(app, 0, d => { Set(d, "textBox_IP", "127.0.0.1"); Set(d, "textBox_Port", port); });

        public static void Connected(App app) =>
            App.WaitFor(() => app.Ui(() => app.Get<Button>("button_ClosePort").Enabled && app.Get<ComboBox>("comboBox_Resolution").SelectedIndex >= 0), "the connection");

        public static string[] Log(App app) =>
            app.Ui(() => app.Get<ListView>("listView_CommHistory").Items.Cast<ListViewItem>().Select(i => i.SubItems[3].Text).ToArray());

        // the size and colour mode read with ATfa are selected, the exchange logged and the connection shown
        public static void AssertJoined(App app, Board board, Type shown)
        {
            Connected(app);
            Assert.Equal(board.Width + " * " + board.Height, app.Ui(() => app.Get<ComboBox>("comboBox_Resolution").Text));
            Assert.Equal(board.Color, app.Ui(() => app.Get<CheckBox>("cb_ColorSet").Checked));
            Assert.Contains("ATfa=()", board.Commands);
            Assert.Contains(Res("Message_savecommlog11") + "ATfa=()", Log(app));
            // The property grid shows the link object itself: a Socket, an MqttClient or a
            // SerialPort.
            Assert.IsAssignableFrom(shown, app.Ui(() => app.Get<PropertyGrid>("propertyGrid_Comm").SelectedObject));
        }

        // a started board stand-in on TCP with FormMain connected to it
        public static Board Joined(App app, int w, int h, bool color)
        {
            // On any failure the board is stopped before the exception is rethrown, since the
            // caller's finally covers only a returned board.
            var board = new Board(w, h, color);
            try
            {
                Tcp(app, board.StartTcp(0));
                Connected(app);
                return board;
            }
            catch
            {
                board.Stop();
                throw;
            }
        }
    }

    // Issue 3: TCP/IP, MQTT and serial connections; the Command tab with the board.
    public class ConnectionTests
    {
        [Fact]
        public void TcpConnectsReadsSizeAndCloses()
        {
            var board = new Board(32, 16, true);
            // Port 0 lets the board take a free port, which StartTcp returns.
            int port = board.StartTcp(0);
            try
            {
                using (var app = new App())
                {
                    Link.Tcp(app, port);
                    Link.AssertJoined(app, board, typeof(Socket));

                    // The socket is taken before closing so that its state can be checked
                    // afterwards.
                    var socket = (Socket)app.Ui(() => app.Get<PropertyGrid>("propertyGrid_Comm").SelectedObject);
                    app.Ui(() => app.Get<Button>("button_ClosePort").PerformClick());
                    Assert.False(app.Ui(() => app.Get<Button>("button_ClosePort").Enabled));
                    Assert.True(app.Ui(() => app.Get<Button>("button_Connect").Enabled));
                    Assert.Null(app.Ui(() => app.Get<PropertyGrid>("propertyGrid_Comm").SelectedObject));
                    // Closing disconnects the socket, disables Close, enables Connect and clears
                    // the grid.
                    Assert.False(socket.Connected);
                }

                // a read into a buffer from an offset takes what fits after it
                var comm = new clsCommSet();
                // A bare clsCommSet, with no FormMain, connects and sends ATfa=() to the same
                // board.
                Assert.True(comm.TcpConnect("127.0.0.1", port) && comm.SendText("ATfa=()"));
                byte[] buf = new byte[8];
                // With an 8-byte buffer and offset 2, six bytes fit: GetByte returns 6 and fills
                // indexes 2 to 7, leaving 0 and 1 as they were.
                Assert.Equal(6, comm.GetByte(ref buf, 2));
                Assert.Equal(new byte[] { 0, 0, 1, 0, 32, 0, 16, 0x45 }, buf);
                comm.Dispose();
            }
            finally { board.Stop(); }
        }

        [Fact]
        public void MqttConnectsThroughBrokerAndDialogValuesStay()
        {
            // The broker gets a free port, and the board joins through it as TestBoard, the same
            // SSID FormMain's dialog is given.
            Process broker = Link.Broker(out int port);
            var board = new Board(64, 16, false);
            // The dialog values, as strings, are also the expected text of its boxes in the second
            // session.
            string[] values = { "127.0.0.1", port.ToString(), "EzTest", "TestBoard" };
            try
            {
                board.JoinMqtt("127.0.0.1", port, "TestBoard");
                using (var app = new App())
                {
                    Link.Mqtt(app, values);
                    Link.AssertJoined(app, board, typeof(MQTTnet.Client.MqttClient));
                }

                // an image sent from an offset is its len bytes; a reply read from an offset takes what fits after it
                var comm = new clsCommSet();
                Assert.True(comm.MqttConnect("127.0.0.1", port, "EzDirect", "TestBoard").Result);
                // One spare byte at index 0 plus 8 * 16 = 128 image bytes. SendBinary gets offset
                // 1 and length 128, so index 0 is not sent.
                byte[] image = new byte[1 + 8 * 16];
                image[1] = 0x80;
                Assert.True(comm.SendBinary(image, 1, 8 * 16) && comm.CheckForResponse());
                // Only pixel 0 of the current page may be lit: 0x80 as the first sent byte maps to
                // that single pixel.
                Assert.Equal(new[] { 0 }, board.Pages[board.CurrentPage].Select((v, i) => v == 0 ? -1 : i).Where(i => i >= 0));
                byte[] buf = { 7, 0, 0, 0 };
                Assert.True(comm.SendText("ATfa=()"));
                // A 4-byte buffer read from offset 1 takes 3 bytes, and index 0 keeps its 7.
                Assert.Equal(3, comm.GetByte(ref buf, 1));
                Assert.Equal(new byte[] { 7, 0, 0, 64 }, buf);
                comm.Dispose();
                // fresh: false keeps the first session's settings, so the MQTT dialog must open
                // with the values typed there; Cancel then closes it.
                using (var app = new App(fresh: false))
                {
                    app.Ui(() => app.Get<ComboBox>("comboBox_UartPort").SelectedIndex = 1);
                    app.Post(() => app.Get<Button>("button_Connect").PerformClick());
                    Form d = app.Dialog(f => f is FormGetMqtt);
                    Assert.Equal(values, app.Ui(() => Link.MqttBoxes.Select(n => App.Find(d, c => c.Name == n).Text).ToArray()));
                    Link.Answer(app, d, "Cancel");
                }
            }
            finally
            {
                board.Stop();
                Link.Stop(broker);
            }
        }

        [Fact]
        public void SerialPortShowsAfterReCheckAndConnects()
        {
            // Picks the first /dev/ttyS number from 20 to 99 that no file uses, so socat's link
            // name is free.
            int n = Enumerable.Range(20, 80).First(i => !File.Exists("/dev/ttyS" + i));
            string line = "/dev/ttyS" + n, other = Path.Combine(Path.GetTempPath(), "ezboard" + n);
            // socat joins two raw pseudo-terminals without echo. It links one at line, which
            // FormMain will list, and the other in the temp folder for the board. It counts as
            // ready once both links exist.
            Process socat = Link.Start("socat", $"pty,raw,echo=0,link={line} pty,raw,echo=0,link={other}", () => File.Exists(line) && File.Exists(other));
            var board = new Board(16, 16, true);
            try
            {
                board.OpenSerial(other);
                using (var app = new App())
                {
                    // ReCheck rebuilds the port list after socat made the link, which must then
                    // appear after the two network entries.
                    app.Ui(() => app.Get<Button>("But_ReCheck").PerformClick());
                    int entry = app.Ui(() => app.Get<ComboBox>("comboBox_UartPort").Items.IndexOf("Serial Port (" + line + ")"));
                    Assert.True(entry >= 2);
                    // Baud index 3 must give 115200, which is checked on the SerialPort once
                    // connected.
                    app.Ui(() => app.Get<ComboBox>("cbBaudRate").SelectedIndex = 3);
                    Link.Connect(app, entry);
                    Link.AssertJoined(app, board, typeof(System.IO.Ports.SerialPort));
                    Assert.Equal(115200, app.Ui(() => ((System.IO.Ports.SerialPort)app.Get<PropertyGrid>("propertyGrid_Comm").SelectedObject).BaudRate));
                }

                // a TCP link made after a serial one replaces it
                var comm = new clsCommSet();
                var tcpBoard = new Board(16, 16, true);
                try
                {
                    // UartConnect and then TcpConnect on one clsCommSet; the command sent
                    // afterwards must reach the TCP board.
                    Assert.True(comm.UartConnect(line, 9600) && comm.TcpConnect("127.0.0.1", tcpBoard.StartTcp(0)));
                    Assert.True(comm.SendText("ATf2=(5)") && comm.CheckForResponse());
                    Assert.Equal("5", tcpBoard.Values["ATf2"]);
                }
                finally
                {
                    comm.Dispose();
                    tcpBoard.Stop();
                }
            }
            finally
            {
                board.Stop();
                Link.Stop(socat);
                File.Delete(line);
                File.Delete(other);
            }
        }

        /// <summary>
        /// Shows the Command tab and fills lines from index 0, appending rows as needed; both the
        /// TextBox and SubItems[1] get each text. Rows beyond those given keep their text, and no
        /// check is changed.
        /// </summary>
        private static ListViewEx CommandTab(App app, params string[] lines)
        {
            app.Ui(() => app.Get<TabControl>("tabControlMain").SelectedIndex = 1);
            var list = app.Get<ListViewEx>("listView_TextCommandList");
            app.Ui(() =>
            {
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i >= list.Items.Count) app.Get<Button>("button_Append").PerformClick();
                    list.GetEmbeddedControl(1, i).Text = list.Items[i].SubItems[1].Text = lines[i];
                }
            });
            return list;
        }

        // presses the line's T button; returns the time it took
        private static TimeSpan PressT(App app, ListViewEx list, int row)
        {
            // Ui blocks until the click's handler returns, so the time includes any wait the line
            // makes, as with @W500.
            var watch = Stopwatch.StartNew();
            app.Ui(() => ((Button)list.GetEmbeddedControl(2, row)).PerformClick());
            return watch.Elapsed;
        }

        [Fact]
        public void LineSendsCommandWaitsAndLoadsImage()
        {
            string bmp = Path.Combine(Path.GetTempPath(), "ezdisplay-line.bmp");
            // A 32 * 16 colour page with two cells set, saved as a bitmap for the @L line to load.
            var image = new GraphPageContent(0, true, 0, new resolutionset(32, 16, 24, 400, 10));
            image.xSketchMaker[3, 2] = 0xE0;
            image.xSketchMaker[31, 15] = 0x1C;
            image.Save(bmp);
            using (var app = new App())
            {
                Board board = Link.Joined(app, 32, 16, true);
                try
                {
                    // A command, a 500 ms wait, a load of that bitmap, and a wait with x in place
                    // of a number.
                    var list = CommandTab(app, "ATf2=(10)", "@W500", "@L" + bmp, "@Wx");
                    PressT(app, list, 0);
                    Assert.Equal("10", board.Values["ATf2"]);
                    Assert.Contains(Link.Res("Message_savecommlog11") + "ATf2=(10)", Link.Log(app));

                    // The wait line holds the handler for at least 500 ms; 1500 bounds the
                    // overhead.
                    Assert.InRange(PressT(app, list, 1).TotalMilliseconds, 500, 1500);

                    PressT(app, list, 2);
                    Assert.Equal(Link.Res("Message_savecommlog4"), Link.Log(app).Last());
                    byte[] page = board.Pages[board.CurrentPage];
                    // Row-major on a 32-wide page: cell (3, 2) is byte 2 * 32 + 3 = 67, and cell
                    // (31, 15) is byte 511.
                    Assert.Equal(0xE0, page[2 * 32 + 3]);
                    Assert.Equal(0x1C, page[15 * 32 + 31]);
                    Assert.Equal(2, page.Count(v => v != 0));

                    // a wait with no number in it, as the command table gives it
                    PressT(app, list, 3);
                    // @Wx must leave Message_savecommlog10 as the newest history entry.
                    Assert.Equal(Link.Res("Message_savecommlog10"), Link.Log(app).Last());
                }
                finally { board.Stop(); }
            }
        }

        [Fact]
        public void SendAllSendsCheckedLinesInOrderWithDelay()
        {
            using (var app = new App())
            {
                Board board = Link.Joined(app, 32, 16, true);
                try
                {
                    var list = CommandTab(app, "ATbf=(4)", "ATbe=(7)", "ATce=(2)", "ATf2=(3)");
                    app.Ui(() =>
                    {
                        list.Items[0].Checked = list.Items[2].Checked = list.Items[3].Checked = true;
                        app.Get<NumericUpDown>("numericUpDown_BatchSendDelay").Value = 300;
                    });
                    int before = board.Commands.Count;
                    var watch = Stopwatch.StartNew();
                    // Send All goes through Ui, not Post: the click returns while sending goes on,
                    // and the finishing MessageBox is awaited next.
                    app.Ui(() => app.Get<Button>("button_SendAll").PerformClick());
                    Assert.Equal(Link.Res("MessageBox_cancelbatch_title") + ": " + Link.Res("MessageBox_cancelbatch2"), Link.Message(app));
                    // Three lines with 300 ms after each take at least 900 ms.
                    Assert.True(watch.ElapsedMilliseconds >= 900, "3 lines, 300 ms after each: " + watch.ElapsedMilliseconds);
                    // Only the checked lines, in list order, may follow the commands that were
                    // sent before.
                    Assert.Equal(new[] { "ATbf=(4)", "ATce=(2)", "ATf2=(3)" }, board.Commands.Skip(before));
                    Assert.True(app.Ui(() => app.Get<Button>("button_SendAll").Enabled));
                }
                finally { board.Stop(); }
            }
        }

        [Fact]
        public void SendAllLoopsUntilCancel()
        {
            using (var app = new App())
            {
                Board board = Link.Joined(app, 32, 16, true);
                try
                {
                    var list = CommandTab(app, "ATf2=(3)");
                    app.Ui(() =>
                    {
                        list.Items[0].Checked = true;
                        app.Get<NumericUpDown>("numericUpDown_BatchSendDelay").Value = 10;
                        app.Get<CheckBox>("checkBox_LoopSend").Checked = true;
                    });
                    app.Ui(() => app.Get<Button>("button_SendAll").PerformClick());
                    // With the loop flag set and a 10 ms delay, the one checked line repeats;
                    // three copies show that it looped.
                    App.WaitFor(() => board.Commands.Count(c => c == "ATf2=(3)") >= 3, "three rounds");
                    // Cancelling shows the message MessageBox_cancelbatch, not the finishing one,
                    // and restores the buttons.
                    app.Ui(() => app.Get<Button>("button_CancelBatchSend").PerformClick());
                    Assert.Equal(Link.Res("MessageBox_cancelbatch_title") + ": " + Link.Res("MessageBox_cancelbatch"), Link.Message(app));
                    Assert.True(app.Ui(() => app.Get<Button>("button_SendAll").Enabled && !app.Get<Button>("button_CancelBatchSend").Enabled));
                }
                finally { board.Stop(); }
            }
        }

        [Fact]
        public void ConnectAndSendAllErrorsWarn()
        {
            using (var app = new App())
            {
                // nothing listening
                int closed = Link.FreePort();
                // A port that was just freed has nothing listening, so the connect fails.
                Link.Tcp(app, closed);
                string error = Link.Message(app);
                Assert.StartsWith(Link.Res("MessageBox_resolutionComprtError_title") + ": ", error);
                // The expected text is formatted with the address and an empty second value. Trim
                // drops any whitespace at either end, so Contains does not depend on what the
                // empty value leaves.
                Assert.Contains(string.Format(Link.Res("MessageBox_resolutionComprtError"), "127.0.0.1:" + closed, "").Trim(), error);
                Assert.False(app.Ui(() => app.Get<Button>("button_ClosePort").Enabled));

                // a board size that ResCfg.dat lacks
                var board = new Board(40, 20, true);
                try
                {
                    Link.Tcp(app, board.StartTcp(0));
                    Assert.Equal(Link.Res("MessageBox_resolution_title") + ": " + Link.Res("MessageBox_resolution"), Link.Message(app));

                    // with no size selected, the Pattern tab's reads ask the board nothing
                    app.Ui(() => app.Get<TabControl>("tabControlMain").SelectedIndex = 2);
                    app.Ui(() => app.Get<TabControl>("tabControl1").SelectedIndex = 2);
                    app.Ui(() => app.Get<Button>("but_ReadFromEeprom").PerformClick());
                    app.Ui(() => app.Get<Button>("but_ReadFromDisplay").PerformClick());
                    // Neither read may send a command starting with AT2A or AT8A.
                    Assert.DoesNotContain(board.Commands, c => c.StartsWith("AT2A") || c.StartsWith("AT8A"));

                    // Send All with no line checked
                    CommandTab(app, "ATf2=(3)");
                    int sent = board.Commands.Count;
                    // The click is posted, since with nothing checked it shows a modal MessageBox
                    // before returning.
                    app.Post(() => app.Get<Button>("button_SendAll").PerformClick());
                    Assert.Equal(Link.Res("Messagebox_Selectall_Title") + ": " + Link.Res("Messagebox_Selectall"), Link.Message(app));
                    // The warning comes, and nothing is sent.
                    Assert.Equal(sent, board.Commands.Count);
                }
                finally { board.Stop(); }
            }
        }
    }
}
