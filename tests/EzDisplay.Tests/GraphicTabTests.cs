/*
 * Drives a running FormMain through the App harness to check the Graphic tab's cell editor. The
 * tests cover grid sizes, mouse and Ctrl-shape drawing, colour choice, text and QR stamps, page
 * switching, BMP and code round trips, and the size dialog. Open puts the form offline and picks a
 * size. At maps a cell to tabPage2 coordinates. Mouse and Drag raise the tab's mouse handlers.
 * Cells copies the current page's array. Seen and WaitSeen compare real screen pixels. Form access
 * goes through app.Ui; buttons that open modal dialogs run via app.Post while the test answers the
 * dialog.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using QRCoder;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    // Issue 4: the Graphic tab edits the seven pages, offline (Color checked unless a test says otherwise).
    public class GraphicTabTests
    {
        /// <summary>
        /// Cell checks compare with the byte 12 and screen checks compare with this colour, so the
        /// two must stay in step.
        /// </summary>
        static readonly Color Pen = exTools.ConvertByteToColor(12); // the drawing colour at start

        static void Open(App app, string size)
        {
            app.Ui(() => Cursor.Position = Point.Empty); // the real pointer off the grid, where its moves would not count
            app.Ui(() => app.Get<CheckBox>("cb_OFFLine").Checked = true);
            app.Ui(() => app.Get<TabControl>("tabControlMain").SelectedIndex = 2);
            Choose(app, size);
        }

        /// <summary>
        /// The size string must match a list item exactly, such as "16 * 16"; an unknown string
        /// gives IndexOf -1, which clears the selection.
        /// </summary>
        static void Choose(App app, string size) =>
            app.Ui(() => { var list = app.Get<ComboBox>("comboBox_Resolution"); list.SelectedIndex = list.Items.IndexOf(size); });

        /// <summary>
        /// Indexes the form's page array by CurrentPageNo at call time, so it follows page
        /// switches.
        /// </summary>
        static GraphPageContent Page(App app) => app.Ui(() => app.Get<GraphPageContent[]>("myPages")[app.Get<byte>("CurrentPageNo")]);

        static byte[,] Cells(App app)
        {
            var page = Page(app);
            // The clone is a snapshot that later drawing cannot change; cells are indexed [column,
            // row].
            return app.Ui(() => (byte[,])page.xSketchMaker.Clone());
        }

        // tabPage2's point at the centre of cell (c, r)
        static Point At(App app, int c, int r)
        {
            var res = Page(app).ResolutionInfo;
            // Cells start at x = 400 and y = PosY, each GridSize square, and this returns a cell's
            // centre: with 40-pixel cells from (400, 10), cell (7, 7) centres at (400 + 280 + 20,
            // 10 + 280 + 20) = (700, 310).
            return new Point(400 + c * res.GridSize + res.GridSize / 2, res.PosY + r * res.GridSize + res.GridSize / 2);
        }

        /// <summary>
        /// Calls the tab page's OnMouse method by name, with one click and no wheel delta, so the
        /// real pointer never moves.
        /// </summary>
        static void Mouse(App app, string ev, MouseButtons b, Point p) =>
            app.Raise(app.Get<TabPage>("tabPage2"), "OnMouse" + ev, new MouseEventArgs(b, 1, p.X, p.Y, 0));

        // a press on the first cell (c, r pairs), moves over the others, a release on the last
        static void Drag(App app, MouseButtons b, params int[] cr)
        {
            // The arguments come as column and row pairs, at least one pair and an even count. The
            // first pair gets Down and every later pair gets Move, all with the same button.
            for (int i = 0; i < cr.Length; i += 2)
                Mouse(app, i == 0 ? "Down" : "Move", b, At(app, cr[i], cr[i + 1]));
            // The release repeats the last pair's point, so a one-pair Drag is a press and a
            // release on the same cell.
            Mouse(app, "Up", b, At(app, cr[cr.Length - 2], cr[cr.Length - 1]));
        }

        // what the screen shows of a control's area
        static Bitmap Shot(App app, Control c, Rectangle area)
        {
            // Converts the corner to screen coordinates on the UI thread, then copies real screen
            // pixels, so the form's window must be shown and uncovered for the result to mean
            // anything.
            Point s = app.Ui(() => c.PointToScreen(area.Location));
            var b = new Bitmap(area.Width, area.Height);
            using (var g = Graphics.FromImage(b))
                g.CopyFromScreen(s, Point.Empty, area.Size);
            return b;
        }

        static Color Seen(App app, Control c, Point p)
        {
            // A 1 by 1 capture gives the single screen pixel at p.
            using (var b = Shot(app, c, new Rectangle(p, new Size(1, 1))))
                return b.GetPixel(0, 0);
        }

        static void WaitSeen(App app, int c, int r, Color want)
        {
            Color seen = Color.Empty;
            try
            {
                // Compares by ToArgb, because Color equality also compares names. Seen is assigned
                // inside the condition, so if WaitFor gives up after 5000 ms and throws, the
                // failure message reports the last colour read.
                App.WaitFor(() => (seen = Seen(app, app.Get<TabPage>("tabPage2"), At(app, c, r))).ToArgb() == want.ToArgb(), "", 5000);
            }
            catch (Exception)
            {
                Assert.Fail($"cell ({c},{r}) shows {seen}, not {want}");
            }
        }

        /// <summary>
        /// Reads the preview bitmap at (c, r); the tests treat it as one pixel per cell.
        /// </summary>
        static Color Preview(App app, int c, int r) => app.Ui(() => ((Bitmap)app.Get<PictureBox>("pictureBox_PageA").Image).GetPixel(c, r));

        // holds or lets go of Ctrl as a user does, with FormMain's window focused (xdotool, XTest)
        static void Ctrl(App app, bool down)
        {
            // Focuses the form's window by its handle, waiting for focus with --sync, before
            // pressing Ctrl. Releasing the key needs no focus.
            Process.Start("xdotool", down ? $"windowfocus --sync {app.Ui(() => app.Form.Handle.ToInt64())} keydown ctrl" : "keyup ctrl").WaitForExit();
            // Continues only once WinForms reports exactly Control held, or no modifier held.
            App.WaitFor(() => app.Ui(() => Control.ModifierKeys) == (down ? Keys.Control : Keys.None), "the Ctrl key");
        }

        static Point Swatch(App app, int n)
        {
            int w = app.Ui(() => app.Get<myColorSelector>("colorbox").ClientSize.Width);
            // Treats the colour box as 16 by 16 squares across its width and returns the centre of
            // swatch n, at column n % 16 and row n / 16. For width 320 and n = 19 (column 3, row
            // 1): (7 * 320 / 32, 3 * 320 / 32) = (70, 30).
            return new Point((2 * (n % 16) + 1) * w / 32, (2 * (n / 16) + 1) * w / 32);
        }

        static void PickColour(App app, int n)
        {
            Point p = Swatch(app, n);
            app.Raise(app.Get<myColorSelector>("colorbox"), "OnMouseClick", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            // Waits until both pb_Color and iUsedColor show n, so later drags use the new colour.
            App.WaitFor(() => app.Ui(() => app.Get<PictureBox>("pb_Color").BackColor.ToArgb() == exTools.ConvertByteToColor((byte)n).ToArgb()
                && app.Get<byte>("iUsedColor") == n), "the pen colour");
        }

        // a button that opens a dialog: answers it and waits for the button's work to end
        static void ClickFile(App app, string button, string path)
        {
            bool done = false;
            // Post lets the click run on the UI thread while its modal dialog blocks it. The test
            // thread fills the dialog, titled Save for the save button and Open otherwise. done is
            // set only after the handler returns.
            app.Post(() => { app.Get<Button>(button).PerformClick(); done = true; });
            app.FileDialog(path, button == "button_TxtImageSave" ? "Save" : "Open");
            App.WaitFor(() => done, button);
        }

        static void ClearPage(App app, string answer)
        {
            bool done = false;
            app.Post(() => { app.Get<Button>("button_Fnt_Clear").PerformClick(); done = true; });
            // The confirmation box is answered with the button text passed in, "Yes" or "No".
            app.Click(app.Dialog(), answer);
            App.WaitFor(() => done, "Clear");
        }

        static void LoadCode(App app, string path)
        {
            app.Ui(() => app.Get<TabControl>("tabControl1").SelectedIndex = 2);
            ClickFile(app, "but_LoadCode", path);
        }

        // the text the window of Show Code shows; closes it
        static string ShowCode(App app) => app.Ui(() =>
        {
            // This runs synchronously on the UI thread, so the code window must open without
            // blocking. Single fails if there are no FormContent windows or several, and closing
            // it keeps later calls valid.
            app.Get<Button>("buttonShowContent").PerformClick();
            var shown = Application.OpenForms.OfType<FormContent>().Single();
            string text = App.Find(shown, c => c is TextBox).Text;
            shown.Close();
            return text;
        });

        static string Temp(string name)
        {
            // Files share one ezdisplay-graphic temp folder; deleting first means File.Exists
            // waits and loads can see only this run's file.
            string path = Path.Combine(Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ezdisplay-graphic")).FullName, name);
            File.Delete(path);
            return path;
        }

        [Fact]
        public void SizeDrawsItsGridAndWideBoardScrolls()
        {
            using (var app = new App())
            {
                Open(app, "5 * 5");
                var tab = app.Get<TabPage>("tabPage2");
                Color line = Color.DarkGray;
                // Waits for the 5 * 5 grid's line colour at (600, 100), then samples (700, 300) as
                // plain background for the later checks.
                App.WaitFor(() => Seen(app, tab, new Point(600, 100)).ToArgb() == line.ToArgb(), "the 5 * 5 grid");
                Color back = Seen(app, tab, new Point(700, 300));

                Choose(app, "8 * 8"); // 40 a cell from (400, 10): lines at x = 400..720
                WaitSeen(app, 7, 7, Color.Black);
                // With 40-pixel cells the last line lies at x = 720, and x = 730 is off the board,
                // so it must show background.
                Assert.Equal(line.ToArgb(), Seen(app, tab, new Point(720, 100)).ToArgb());
                Assert.Equal(back.ToArgb(), Seen(app, tab, new Point(730, 100)).ToArgb());
                Assert.Equal(8, Page(app).ResolutionInfo.Width);

                Choose(app, "384 * 32");
                // 384 columns do not fit the tab, so a horizontal scroll bar must appear.
                var bar = app.Ui(() => (HScrollBar)App.Find(tab, c => c is HScrollBar));
                Assert.True(app.Ui(() => bar.Visible));
                Drag(app, MouseButtons.Left, 10, 0);
                WaitSeen(app, 10, 0, Pen);
                // Scrolling by 10 moves painted column 10 into column 0's screen place, and column
                // 10's place then shows an unpainted cell.
                app.Ui(() => bar.Value = 10);
                WaitSeen(app, 0, 0, Pen);
                WaitSeen(app, 10, 0, Color.Black);

                // a narrow size after a scrolled wide one draws from column 0
                Choose(app, "16 * 16");
                Drag(app, MouseButtons.Left, 2, 2);
                // Cell (2, 2) is stored and drawn at column 2's own place, so the offset left by
                // the scrolled wide board no longer applies.
                Assert.Equal(12, Cells(app)[2, 2]);
                WaitSeen(app, 2, 2, Pen);
            }
        }

        [Fact]
        public void MouseDrawsClearsDragsAndCtrlFillsShapes()
        {
            using (var app = new App())
            {
                Open(app, "16 * 16");
                // A left press at (1, 1) followed by moves over (2, 1) and (3, 1) paints all three
                // cells; a right click on (2, 1) then clears it to 0.
                Drag(app, MouseButtons.Left, 1, 1, 2, 1, 3, 1);
                Drag(app, MouseButtons.Right, 2, 1);
                var cells = Cells(app);
                Assert.Equal(new byte[] { 0, 12, 0, 12, 0 }, Enumerable.Range(0, 5).Select(c => cells[c, 1]));
                WaitSeen(app, 3, 1, Pen);
                WaitSeen(app, 2, 1, Color.Black);
                // The preview image must follow the cells: the pen colour at the painted (3, 1)
                // and black at the cleared (2, 1).
                Assert.Equal(Pen.ToArgb(), Preview(app, 3, 1).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), Preview(app, 2, 1).ToArgb());

                // Ctrl is held through both drags and is released in finally, so a failing drag
                // does not leave the key down.
                Ctrl(app, true);
                try
                {
                    Drag(app, MouseButtons.Left, 0, 3, 2, 4, 3, 5);   // rectangle over cells (0..3, 3..5)
                    Drag(app, MouseButtons.Right, 6, 6, 14, 14);       // ellipse about cell (10, 10), radius 4 cells
                }
                finally
                {
                    Ctrl(app, false);
                }
                cells = Cells(app);
                // The filled rectangle spans the press and release corners, columns 0..3 and rows
                // 3..5; the middle move to (2, 4) does not change it. The ring at column 4 and
                // rows 2 and 6 must stay 0.
                for (int c = 0; c <= 4; c++)
                    for (int r = 2; r <= 6; r++)
                        Assert.True((cells[c, r] == 12) == (c <= 3 && r >= 3 && r <= 5), $"rectangle cell ({c},{r})");
                // The ellipse has centre (10, 10) and radius 4. Cells (8, 8) and (12, 12) lie
                // about 2.8 cells away, inside it. Cell (7, 7) lies about 4.2 cells away and (6,
                // 6) about 5.7, both outside.
                Assert.Equal(new byte[] { 0, 0, 12, 12, 12 }, new[] { cells[6, 6], cells[7, 7], cells[8, 8], cells[10, 10], cells[12, 12] });
                WaitSeen(app, 1, 4, Pen);
                Assert.Equal(Pen.ToArgb(), Preview(app, 10, 10).ToArgb());
            }
        }

        [Fact]
        public void ColourBoxSetsPenAndUncheckedColourIsBlackAndWhite()
        {
            using (var app = new App())
            {
                Open(app, "8 * 8");
                var box = app.Get<myColorSelector>("colorbox");
                Assert.True(app.Ui(() => box.Visible));
                // Swatch 0xE3 makes drawing store the byte 0xE3 and show ConvertByteToColor of
                // that byte.
                PickColour(app, 0xE3);
                Drag(app, MouseButtons.Left, 2, 2);
                Assert.Equal(0xE3, Cells(app)[2, 2]);
                WaitSeen(app, 2, 2, exTools.ConvertByteToColor(0xE3));
                // the high bits of the red and green fields show
                PickColour(app, 0x90);
                Drag(app, MouseButtons.Left, 4, 4);
                WaitSeen(app, 4, 4, Color.FromArgb(0xC0, 0xC0, 0));

                // Unchecking Colour hides the box, disables pb_Color and clears cell (2, 2) to 0.
                // New drawing then stores 0xFF and shows white on both the screen and the preview.
                app.Ui(() => app.Get<CheckBox>("cb_ColorSet").Checked = false);
                Assert.False(app.Ui(() => box.Visible || app.Get<PictureBox>("pb_Color").Enabled));
                Assert.Equal(0, Cells(app)[2, 2]);
                Drag(app, MouseButtons.Left, 3, 3);
                Assert.Equal(0xFF, Cells(app)[3, 3]);
                WaitSeen(app, 3, 3, Color.White);
                Assert.Equal(Color.White.ToArgb(), Preview(app, 3, 3).ToArgb());
            }
        }

        // the cells a text or QR image sets when its top left lies on cell (c0, r0)
        static void AssertStamped(byte[,] cells, Bitmap image, int c0, int r0)
        {
            // Walks every cell. Inside the image's footprint from (c0, r0), a cell must be 12
            // where the image pixel is not black and 0 where it is; outside the footprint, every
            // cell must be 0.
            for (int c = 0; c < cells.GetLength(0); c++)
                for (int r = 0; r < cells.GetLength(1); r++)
                {
                    int x = c - c0, y = r - r0;
                    bool lit = x >= 0 && y >= 0 && x < image.Width && y < image.Height && image.GetPixel(x, y).ToArgb() != Color.Black.ToArgb();
                    Assert.True(cells[c, r] == (lit ? 12 : 0), $"cell ({c},{r}) is {cells[c, r]}, the image says {(lit ? 12 : 0)}");
                }
        }

        /// <summary>
        /// Renders the expected text in the pen colour on black, at the size GetTextImageSize gives
        /// for the same text, font, style and size.
        /// </summary>
        static Bitmap TextImage(string text, string font, FontStyle style, int size) =>
            exTools.CreateImageFromText(exTools.GetTextImageSize(text, font, style, size), text, Pen, Color.Black, font, style, size);

        [Fact]
        public void TextFollowsMouseAndStampsAndQrCodeStamps()
        {
            using (var app = new App())
            {
                Open(app, "64 * 64");
                app.Ui(() =>
                {
                    var fonts = app.Get<ComboBox>("comboBox_FontNames");
                    fonts.SelectedIndex = fonts.Items.IndexOf("DejaVu Sans");
                    app.Get<NumericUpDown>("numericUpDown_FontSzie").Value = 12;
                    var style = app.Get<CheckedListBox>("checkedListBox_Style");
                    style.SetItemChecked(0, true);
                    style.SelectedIndex = 0; // Bold
                    app.Get<TextBox>("textBox_Text2Image").Text = "Hi";
                });
                var text = TextImage("Hi", "DejaVu Sans", FontStyle.Bold, 12);
                // Finds the first pen-coloured pixel, scanning row by row; the screen checks look
                // there because the image's corner pixel may be blank.
                Point ink = Enumerable.Range(0, text.Width * text.Height).Select(i => new Point(i % text.Width, i / text.Width))
                    .First(p => text.GetPixel(p.X, p.Y).ToArgb() == Pen.ToArgb());

                // the text's top left lies 10 cells up and left of the pointer
                Mouse(app, "Move", MouseButtons.None, At(app, 20, 20));
                // The pointer on cell (20, 20) puts the text's corner at (10, 10), so its ink
                // shows at (10 + ink.X, 10 + ink.Y). At (30, 25), the corner moves to (20, 15).
                WaitSeen(app, 10 + ink.X, 10 + ink.Y, Pen);
                Mouse(app, "Move", MouseButtons.None, At(app, 30, 25));
                WaitSeen(app, 20 + ink.X, 15 + ink.Y, Pen);
                // Hovering only shows the text: the cell stays 0 until a click stamps it.
                Assert.Equal(0, Cells(app)[20 + ink.X, 15 + ink.Y]);
                Drag(app, MouseButtons.Left, 30, 25);
                AssertStamped(Cells(app), text, 20, 15);
                // Stamping empties the text box.
                Assert.Equal("", app.Ui(() => app.Get<TextBox>("textBox_Text2Image").Text));

                ClearPage(app, "Yes");

                app.Ui(() =>
                {
                    app.Get<TextBox>("textBox_Text2Image").Text = "EzDisplay";
                    app.Get<NumericUpDown>("nmQRSize").Value = 2;
                });
                // After the QR button with size 2, a click at cell (10, 10) stamps the code with
                // its corner at cell (0, 0), not at the pointer. The reference image is QRCoder's
                // output for the same text at ECC level Q, 2 pixels per module.
                app.Ui(() => app.Get<Button>("btQRCode").PerformClick());
                Drag(app, MouseButtons.Left, 10, 10);
                var qr = new QRCode(new QRCodeGenerator().CreateQrCode("EzDisplay", QRCodeGenerator.ECCLevel.Q)).GetGraphic(2);
                AssertStamped(Cells(app), qr, 0, 0);
            }
        }

        [Fact]
        public void PagesKeepTheirCellsAndButtonsShowChanges()
        {
            using (var app = new App())
            {
                Open(app, "16 * 16");
                Drag(app, MouseButtons.Left, 1, 1);
                WaitSeen(app, 1, 1, Pen);
                // btPageSet_1, btPageSet_2 and btPageSet_3 sit at indexes 0, 1 and 2.
                var buttons = Enumerable.Range(1, 3).Select(i => app.Get<Button>("btPageSet_" + i)).ToArray();
                app.Ui(() => buttons[1].PerformClick());
                // The second page starts with every cell 0, and the screen redraws (1, 1) as
                // black.
                Assert.All(Cells(app).Cast<byte>(), v => Assert.Equal(0, v));
                WaitSeen(app, 1, 1, Color.Black);
                Drag(app, MouseButtons.Left, 2, 2);
                // As the test reads the colours, the current page's button is cyan, a drawn page
                // that is not current is orange, and an untouched page is white.
                Assert.Equal(new[] { Color.Cyan, Color.Orange, Color.White }, app.Ui(() => buttons.Select(b => b.BackColor).ToArray()));

                app.Ui(() => buttons[0].PerformClick());
                // Going back to the first page restores (1, 1) and leaves out (2, 2), which was
                // drawn on the second page.
                Assert.Equal(new byte[] { 12, 0 }, new[] { Cells(app)[1, 1], Cells(app)[2, 2] });
                WaitSeen(app, 1, 1, Pen);
                WaitSeen(app, 2, 2, Color.Black);
                Assert.Equal(new[] { Color.Orange, Color.Cyan, Color.White }, app.Ui(() => buttons.Select(b => b.BackColor).ToArray()));
            }
        }

        [Fact]
        public void PageSavesAsBmpClearsWhenConfirmedAndLoadsBack()
        {
            string path = Temp("page.bmp");
            using (var app = new App())
            {
                Open(app, "16 * 16");
                // Two pen cells and one 0xE3 cell at (15, 15) give distinct pixels to check in the
                // file.
                Drag(app, MouseButtons.Left, 1, 1, 2, 1);
                PickColour(app, 0xE3);
                Drag(app, MouseButtons.Left, 15, 15);
                var drawn = Cells(app);

                ClickFile(app, "button_TxtImageSave", path);
                App.WaitFor(() => File.Exists(path), "the saved BMP");
                using (var bmp = new Bitmap(path))
                {
                    // The BMP holds one pixel per cell, 16 by 16, with undrawn cells black.
                    Assert.Equal(new Size(16, 16), bmp.Size);
                    Assert.Equal(Pen.ToArgb(), bmp.GetPixel(2, 1).ToArgb());
                    Assert.Equal(exTools.ConvertByteToColor(0xE3).ToArgb(), bmp.GetPixel(15, 15).ToArgb());
                    Assert.Equal(Color.Black.ToArgb(), bmp.GetPixel(0, 0).ToArgb());
                }

                ClearPage(app, "No");
                // Answering No must leave every cell exactly as drawn.
                Assert.Equal(drawn, Cells(app));
                ClearPage(app, "Yes");
                // After Yes, the test waits for (1, 1) to read 0 before asserting every cell.
                App.WaitFor(() => Cells(app)[1, 1] == 0, "the cleared page");
                Assert.All(Cells(app).Cast<byte>(), v => Assert.Equal(0, v));
                WaitSeen(app, 1, 1, Color.Black);

                ClickFile(app, "button_TxtImageLoad", path);
                App.WaitFor(() => Cells(app)[1, 1] != 0, "the loaded BMP");
                // Loading the saved BMP must give back the exact bytes, 0xE3 included, so the
                // colour mapping round-trips for these values.
                Assert.Equal(drawn, Cells(app));
                WaitSeen(app, 15, 15, exTools.ConvertByteToColor(0xE3));
            }
        }

        /// <summary>
        /// Flattens [column, row] cells row by row: index i is column i % width and row i / width.
        /// With 8 columns, index 9 is cell (1, 1).
        /// </summary>
        static byte[] RowMajor(byte[,] cells) =>
            Enumerable.Range(0, cells.Length).Select(i => cells[i % cells.GetLength(0), i / cells.GetLength(0)]).ToArray();

        [Fact]
        public void ShowCodeGivesCArrayAndLoadCodeReadsCAndPythonFiles()
        {
            string cFile = Temp("page.h"), pyFile = Temp("page.py");
            using (var app = new App())
            {
                Open(app, "8 * 8");
                Drag(app, MouseButtons.Left, 1, 0, 2, 0);
                PickColour(app, 0xE3);
                Drag(app, MouseButtons.Left, 7, 7);
                byte[] drawn = RowMajor(Cells(app));

                string code = ShowCode(app);
                // For 8 * 8 the text starts " Matrix[64] = {" and then lists hex bytes in
                // row-major order, separated by commas, closed by a brace with spaces trimmed.
                Assert.StartsWith(" Matrix[64] = {", code);
                string[] values = code.Substring(code.IndexOf('{') + 1).TrimEnd(' ', '}').Split(',');
                Assert.Equal(drawn, values.Select(v => Convert.ToByte(v.Trim(), 16)));

                // The same text, saved as a .h file, must load back into identical cells after the
                // page is cleared.
                File.WriteAllText(cFile, code);
                ClearPage(app, "Yes");
                LoadCode(app, cFile);
                App.WaitFor(() => Cells(app)[7, 7] != 0, "the C array loaded");
                Assert.Equal(drawn, RowMajor(Cells(app)));

                // A 64-byte ramp 0, 4, ..., 252 in exTools' first Python format loads row by row,
                // so cell (1, 0) gets 4.
                byte[] data = Enumerable.Range(0, 64).Select(i => (byte)(i * 4)).ToArray();
                File.WriteAllText(pyFile, exTools.fGetPython1ArrayString(data));
                LoadCode(app, pyFile);
                App.WaitFor(() => Cells(app)[1, 0] == 4, "the Python list loaded");
                Assert.Equal(data, RowMajor(Cells(app)));

                // The reversed ramp checks the second Python format; the wait is on cell (0, 0)
                // holding data[0], which is 252.
                data = Enumerable.Reverse(data).ToArray();
                File.WriteAllText(pyFile, exTools.fGetPython2ArrayString(data));
                LoadCode(app, pyFile);
                App.WaitFor(() => Cells(app)[0, 0] == data[0], "the Python bytes list loaded");
                Assert.Equal(data, RowMajor(Cells(app)));
            }
        }

        static DataGridView OpenResolutionConfig(App app, out Form dialog)
        {
            // Post is used because the FormResCfg dialog blocks the click; the grid is then found
            // inside the dialog.
            app.Post(() => app.Get<Button>("buttonResolutionConfig").PerformClick());
            dialog = app.Dialog(f => f is FormResCfg);
            Form d = dialog;
            return app.Ui(() => (DataGridView)App.Find(d, c => c is DataGridView));
        }

        /// <summary>
        /// Returns the index of the first row whose first two cells, read as int, equal w and h;
        /// First throws if there is no such row.
        /// </summary>
        static int Row(App app, DataGridView grid, int w, int h) =>
            app.Ui(() => grid.Rows.Cast<DataGridViewRow>().First(r => (int)r.Cells[0].Value == w && (int)r.Cells[1].Value == h).Index);

        static string[] Sizes(App app) => app.Ui(() => app.Get<ComboBox>("comboBox_Resolution").Items.Cast<string>().ToArray());

        [Fact]
        public void ResolutionConfigAddsAndChangesSizesThatStay()
        {
            using (var app = new App())
            {
                Open(app, "16 * 16");
                var grid = OpenResolutionConfig(app, out Form dialog);
                int row = Row(app, grid, 64, 32), row8 = Row(app, grid, 8, 8);
                app.Ui(() => grid.CurrentCell = grid.Rows[row].Cells[0]);
                app.Click(dialog, "Add");
                // Fills the added last row with 40 by 20 and changes the 8 * 8 row's width to 10.
                app.Ui(() =>
                {
                    grid.Rows[grid.Rows.Count - 1].Cells[0].Value = 40;
                    grid.Rows[grid.Rows.Count - 1].Cells[1].Value = 20;
                    grid.Rows[row8].Cells[0].Value = 10;
                });
                app.Click(dialog, "OK");
                // After OK, the size list offers 40 * 20 and 10 * 8 and no longer offers 8 * 8.
                App.WaitFor(() => Sizes(app).Contains("40 * 20"), "the added size");
                Assert.Contains("10 * 8", Sizes(app));
                Assert.DoesNotContain("8 * 8", Sizes(app));
            }
            // The second App, built with fresh: false, must still list the edited sizes, and 40 *
            // 20 must build a page of that width and height.
            using (var app = new App(fresh: false))
            {
                Assert.Contains("40 * 20", Sizes(app));
                Assert.Contains("10 * 8", Sizes(app));
                Open(app, "40 * 20");
                Assert.Equal(new Size(40, 20), app.Ui(() => new Size(Page(app).ResolutionInfo.Width, Page(app).ResolutionInfo.Height)));
            }
        }

        // Rules the jobs rest on.

        [Fact]
        public void PageOfWidthNotMultipleOfEightKeepsItsRowsInCodeAndBmp()
        {
            // A 12 * 12 page, with cells at the right edge of rows 0 and 1 and the left edge of
            // row 2, must come back unchanged from both the C code round trip and the BMP round
            // trip, keeping each row's start in place.
            string cFile = Temp("12.h"), bmpFile = Temp("12.bmp");
            using (var app = new App())
            {
                Open(app, "12 * 12");
                Drag(app, MouseButtons.Left, 11, 0, 11, 1);
                Drag(app, MouseButtons.Left, 0, 2);
                var drawn = Cells(app);

                File.WriteAllText(cFile, ShowCode(app));
                ClearPage(app, "Yes");
                LoadCode(app, cFile);
                App.WaitFor(() => Cells(app).Cast<byte>().Any(v => v != 0), "the C array loaded");
                Assert.Equal(drawn, Cells(app));

                ClickFile(app, "button_TxtImageSave", bmpFile);
                App.WaitFor(() => File.Exists(bmpFile), "the saved BMP", 5000);
                ClearPage(app, "Yes");
                ClickFile(app, "button_TxtImageLoad", bmpFile);
                App.WaitFor(() => Cells(app).Cast<byte>().Any(v => v != 0), "the loaded BMP");
                Assert.Equal(drawn, Cells(app));
            }
        }

    }
}
