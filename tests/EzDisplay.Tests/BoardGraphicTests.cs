/*
 * Drives FormMain's Graphic tab while it is linked over TCP to a Board object of a given width,
 * height and colour mode, and compares what FormMain holds with what the board received. With
 * builds a fresh App, joins the board through Link.Joined, picks the tabs and stops the board in a
 * finally block, even when the test fails. Draw clicks a grid cell's centre, and Page flattens
 * FormMain's current page into the board's byte layout. Press and Set work controls found by field
 * name. All of these run on the UI thread through App.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DisplayBoard;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    // Issue 5: the Graphic tab with the board connected.
    public class BoardGraphicTests
    {
        // FormMain connected to a board of that size on its Graphic tab, tabControl1 on that tab
        private static void With(int w, int h, bool color, int tab, Action<App, Board> test)
        {
            // The board is stopped in the inner finally before this App is disposed and FormMain
            // closed.
            using (var app = new App())
            {
                // Joined returns only once FormMain shows the connection; on failure it stops the
                // board itself and rethrows, so the try below covers only a board that was
                // returned.
                Board board = Link.Joined(app, w, h, color);
                try
                {
                    GraphicTab(app, tab);
                    test(app, board);
                }
                finally { board.Stop(); }
            }
        }

        /// <summary>
        /// Index 2 of tabControlMain is the Graphic tab. tab picks the sub-tab inside it, which
        /// these tests use as 0 for a single page, 1 for several pages and 2 for the pattern
        /// controls.
        /// </summary>
        private static void GraphicTab(App app, int tab) => app.Ui(() =>
        {
            app.Get<TabControl>("tabControlMain").SelectedIndex = 2;
            app.Get<TabControl>("tabControl1").SelectedIndex = tab;
        });

        /// <summary>
        /// FormMain keeps its pages in myPages; CurrentPageNo, a byte, selects the one on screen.
        /// </summary>
        private static GraphPageContent Current(App app) => app.Get<GraphPageContent[]>("myPages")[app.Get<byte>("CurrentPageNo")];

        // a click on the cell's centre in the grid
        private static void Draw(App app, int col, int row)
        {
            // CenterPos is indexed [column, row] and holds points in tabPage2's client pixels. It
            // is read on the UI thread before the mouse events are raised there.
            Point p = app.Ui(() => Current(app).CenterPos[col, row]);
            var tab = app.Get<Control>("tabPage2");
            // A press and a release at the same point, one left click with no move between them,
            // fill that single cell.
            app.Raise(tab, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
            app.Raise(tab, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0));
        }

        // FormMain's current page as the board keeps it: rows top-down, colour values or 0xFF lit
        private static byte[] Page(App app, bool color) => app.Ui(() =>
        {
            var page = Current(app);
            int w = page.ResolutionInfo.Width, h = page.ResolutionInfo.Height;
            // Row-major flattening: index i is column i % w of row i / w, so on a 32-wide page
            // cell (3, 2) lands at 2 * 32 + 3 = 67. In monochrome any nonzero value becomes 0xFF
            // and zero stays 0, the form board.Pages is compared in.
            return Enumerable.Range(0, w * h).Select(i => page.xSketchMaker[i % w, i / w]).Select(v => color || v == 0 ? v : (byte)0xFF).ToArray();
        });

        private static void Press(App app, string button) => app.Ui(() => app.Get<Button>(button).PerformClick());

        private static void Set(App app, string control, int value) => app.Ui(() =>
        {
            object c = app.Get<object>(control);
            // ComboBoxes and ListBoxes take an index; anything else must be a NumericUpDown, or
            // the cast throws.
            if (c is ListControl l) l.SelectedIndex = value;
            else ((NumericUpDown)c).Value = value;
        });

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void SendPutsPageOnBoard(bool color) => With(32, 16, color, 0, (app, board) =>
        {
            // Cells (3, 2) and (31, 15), the last cell of a 32 * 16 page, must be the only two lit
            // bytes once the page is sent.
            Draw(app, 3, 2);
            Draw(app, 31, 15);
            Press(app, "button_ImageSend");
            byte[] page = Page(app, color);
            Assert.Equal(2, page.Count(v => v != 0));
            Assert.Equal(page, board.Pages[0]);
            // The newest history entry is the send message with the suffix [Send Binary].
            Assert.Equal(Link.Res("Message_savecommlog11") + " [Send Binary]", Link.Log(app).Last());
        });

        [Fact]
        public void PageButtonsSelectBoardPage() => With(32, 16, true, 0, (app, board) =>
        {
            // Page buttons count from 1 and board pages from 0: btPageSet_3 selects page 2, and
            // btPageSet_7 selects page 6.
            Press(app, "btPageSet_3");
            Assert.Equal(2, board.CurrentPage);
            Draw(app, 1, 1);
            Press(app, "button_ImageSend");
            Assert.Equal(1, board.Pages[2].Count(v => v != 0));
            // The cell drawn after the switch reaches board page 2 only; every byte of each other
            // page stays 0.
            Assert.All(board.Pages.Where((p, i) => i != 2), p => Assert.All(p, v => Assert.Equal(0, v)));
            Press(app, "btPageSet_7");
            Assert.Equal(6, board.CurrentPage);
            Press(app, "btPageSet_1");
            Assert.Equal(0, board.CurrentPage);
        });

        [Fact]
        public void SinglePageTabSetsAnimationSpeedAndBrightness() => With(32, 16, true, 0, (app, board) =>
        {
            Set(app, "combo_AnimationEffect", 3);
            Set(app, "SinglePageAnimation", 5);
            Set(app, "nudSingleAniSpeed", 7);
            app.Ui(() => ((TrackBar)App.Find(app.Get<GroupBox>("groupBox2"), c => c is TrackBar)).Value = 2);
            // board.Values keeps the last value sent for each command; the four settings above
            // must show up under these four commands as these strings.
            Assert.Equal(new[] { "2", "5", "7", "11" }, new[] { "ATce", "ATfd", "ATbf", "ATf2" }.Select(k => board.Values[k]));

            // Stopping sends ATfd as 0 and puts the single-page animation list back to index 0.
            Press(app, "StopSingleAnimation");
            Assert.Equal("0", board.Values["ATfd"]);
            Assert.Equal(0, app.Ui(() => app.Get<ComboBox>("SinglePageAnimation").SelectedIndex));
        });

        [Fact]
        public void MultiPageTabSetsAnimationIntervalSpeedEffectAndSliding() => With(32, 16, true, 1, (app, board) =>
        {
            Set(app, "MultiPageAnimation", 2);
            Set(app, "nudMultiPageInterval", 4);
            Set(app, "nudMultiAniSpeed", 6);
            Set(app, "combo_ColorEffect", 4);
            Set(app, "MultiPagesSwitchingCounter", 5);
            // After StartPageSliding the board must hold these values under these five commands.
            Press(app, "StartPageSliding");
            Assert.Equal(new[] { "17", "4", "6", "3", "5" }, new[] { "ATfd", "ATbe", "ATbf", "ATcd", "ATdf" }.Select(k => board.Values[k]));

            // As on the single-page tab, stopping sends ATfd as 0 and resets the list to index 0.
            Press(app, "StopMultiAnimation");
            Assert.Equal("0", board.Values["ATfd"]);
            Assert.Equal(0, app.Ui(() => app.Get<ComboBox>("MultiPageAnimation").SelectedIndex));
        });

        private static void Arrow(App app, string name) => app.Raise(app.Get<Control>(name), "OnClick", EventArgs.Empty);

        /// <summary>
        /// The X and Y FormMain shows, as ints, in the order they are compared with board.PatternX
        /// and PatternY.
        /// </summary>
        private static int[] Shown(App app) => app.Ui(() => new[] { (int)app.Get<NumericUpDown>("numUDX").Value, (int)app.Get<NumericUpDown>("numUDY").Value });

        [Fact]
        public void PatternIdPositionAndArrowsMoveIt() => With(32, 16, true, 2, (app, board) =>
        {
            // The ID, X and Y each reach the board as soon as they are set.
            Set(app, "numUDID", 3);
            Set(app, "numUDX", 5);
            Set(app, "numUDY", 4);
            Assert.Equal(new[] { 3, 5, 4 }, new[] { board.PatternId, board.PatternX, board.PatternY });

            // Each arrow moves the position by one, on the board and in the shown boxes: right
            // gives X 6, and down then gives Y 5.
            Arrow(app, "Arrow_R");
            Assert.Equal(new[] { 6, 4 }, new[] { board.PatternX, board.PatternY });
            Assert.Equal(new[] { 6, 4 }, Shown(app));
            Arrow(app, "Arrow_D");
            Assert.Equal(new[] { 6, 5 }, Shown(app));
            Arrow(app, "Arrow_L");
            Arrow(app, "Arrow_U");
            Assert.Equal(new[] { 5, 4 }, new[] { board.PatternX, board.PatternY });
            Assert.Equal(new[] { 5, 4 }, Shown(app));
            // Arrow_R's X of 6 did reach the board, yet no AT21=(6) may appear among the commands
            // it received.
            Assert.DoesNotContain("AT21=(6)", board.Commands);

            // an arrow that leaves X as it is: the Y typed next is still sent
            Set(app, "numUDX", 0);
            Arrow(app, "Arrow_L");
            Set(app, "numUDY", 6);
            // The typed Y is polled for up to the default 20 seconds rather than checked at once.
            App.WaitFor(() => board.PatternY == 6, "AT22=(6)");
        });

        [Fact]
        public void SaveToEepromStoresPatternAndReadBringsItBack() => With(16, 16, true, 2, (app, board) =>
        {
            // The save button starts enabled while the selected size is the 16 * 16 board's own.
            Assert.True(app.Ui(() => app.Get<Button>("but_SaveToEeprom").Enabled));
            Set(app, "numUDID", 4);
            Draw(app, 2, 3);
            Draw(app, 15, 0);
            byte[] saved = Page(app, true);
            Press(app, "but_SaveToEeprom");
            // Saving stores the page under the typed ID, 4, and leaves the display's page 0 blank.
            Assert.Equal(saved, board.Patterns[4]);
            Assert.All(board.Pages[0], v => Assert.Equal(0, v));

            Draw(app, 7, 7);
            Press(app, "but_ReadFromEeprom");
            // Reading pattern 4 back replaces FormMain's page, so cell (7, 7), drawn after the
            // save, is gone.
            Assert.Equal(saved, Page(app, true));

            Set(app, "comboBox_Resolution", app.Ui(() => app.Get<ComboBox>("comboBox_Resolution").Items.IndexOf("32 * 16")));
            // Once the selected size differs from the board's, saving to EEPROM is disabled.
            Assert.False(app.Ui(() => app.Get<Button>("but_SaveToEeprom").Enabled));
        });

        [Fact]
        public void BackgroundClearReplaceColourAndReadFromDisplay() => With(32, 16, true, 2, (app, board) =>
        {
            Draw(app, 1, 1);
            Draw(app, 4, 2);
            Press(app, "button_ImageSend");
            byte[] sent = Page(app, true);
            // UpdateBG stores the sent page as the board's background; ClearDisplay then blanks
            // page 0, and RestoreBG copies the background back.
            Press(app, "but_UpdateBG");
            Assert.Equal(sent, board.Background);
            Press(app, "but_ClearDisplay");
            Assert.All(board.Pages[0], v => Assert.Equal(0, v));
            Press(app, "but_RestoreBG");
            Assert.Equal(sent, board.Pages[0]);

            // The old colour is iUsedColor, the one the cells were drawn with, so ReplaceColor
            // turns every lit byte into 200, keeps the zeros, and FormMain's page follows the
            // board's.
            Set(app, "nud_OldColor", app.Get<byte>("iUsedColor"));
            Set(app, "nud_NewColor", 200);
            Press(app, "but_ReplaceColor");
            Assert.Equal(sent.Select(v => v == 0 ? 0 : 200), board.Pages[0].Select(v => (int)v));
            Assert.Equal(board.Pages[0], Page(app, true));

            Draw(app, 6, 6);
            // Reading from the display overwrites FormMain's page and drops cell (6, 6), which was
            // drawn but never sent.
            Press(app, "but_ReadFromDisplay");
            Assert.Equal(board.Pages[0], Page(app, true));
        });

        [Fact]
        public void ReadFromDisplayKeepsRowsOfWidthNotMultipleOf8() => With(12, 12, true, 2, (app, board) =>
        {
            // On a 12 * 12 page, cell (11, 11) is the last flattened byte, 11 * 12 + 11 = 143, so
            // a row read back with the wrong length would shift or lose it.
            Draw(app, 3, 2);
            Draw(app, 11, 11);
            Press(app, "button_ImageSend");
            byte[] sent = Page(app, true);
            Assert.Equal(sent, board.Pages[0]);
            Press(app, "but_ReadFromDisplay");
            Assert.Equal(sent, Page(app, true));
        });

        [Fact]
        public void ColourAndResolutionChangesReachBoard() => With(32, 16, true, 0, (app, board) =>
        {
            // Unchecking colour sends AT24 as 1, and checking it sends 8.
            app.Ui(() => app.Get<CheckBox>("cb_ColorSet").Checked = false);
            Assert.Equal("1", board.Values["AT24"]);
            app.Ui(() => app.Get<CheckBox>("cb_ColorSet").Checked = true);
            Assert.Equal("8", board.Values["AT24"]);

            Draw(app, 5, 5);
            Press(app, "button_ImageSend");
            var list = app.Get<ComboBox>("comboBox_Resolution");
            Set(app, "comboBox_Resolution", app.Ui(() => list.Items.IndexOf("64 * 16")));
            // Choosing 64 * 16 sends AT23 as width and height joined by a comma.
            Assert.Equal("64,16", board.Values["AT23"]);
            // back at the board's size, the page is read from the board
            Set(app, "comboBox_Resolution", app.Ui(() => list.Items.IndexOf("32 * 16")));
            Assert.Equal("32,16", board.Values["AT23"]);
            Assert.Equal(board.Pages[0], Page(app, true));
            // The page read back holds only the one cell that was drawn and sent.
            Assert.Equal(1, board.Pages[0].Count(v => v != 0));
        });
    }
}
