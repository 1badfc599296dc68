/*
 * Checks FormMain at start-up and on its Command tab with no board connected. Each test opens its
 * own App. Two tests then open a second App with fresh set to false, so that the second one finds
 * what the first stored: a language in the registry, or a saved command file. OpenCommandTab turns
 * on offline mode and shows the tab. Lines reads the TextBoxes embedded in the list's second
 * column, which are the text the user edits.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Utility;
using Xunit;

namespace EzDisplay.Tests
{
    // Issue 2: start, language, the Command tab offline, .urc command lists.
    public class CommandTabTests
    {
        [Fact]
        public void StartShowsTitleResolutionsAndConnections()
        {
            // The expected sizes come from the ResCfg.dat next to the tests. Each CONFIG key's
            // value starts with a width and a height separated by a comma, and both are turned
            // into FormMain's "w * h" form.
            var ini = new EzINI();
            ini.Open(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ResCfg.dat"));
            var sizes = ini.GetAllKeyNames("CONFIG").Select(k => ini.GetKey("CONFIG", k).Split(',')).Select(v => v[0] + " * " + v[1]).ToList();

            using (var app = new App())
            {
                // The title must start with the program's name and contain the assembly's version.
                Assert.StartsWith("Alritix EzDisplay [ V", app.Ui(() => app.Form.Text));
                Assert.Contains(typeof(FormMain).Assembly.GetName().Version.ToString(), app.Ui(() => app.Form.Text));

                var list = app.Ui(() => app.Get<ComboBox>("comboBox_Resolution").Items.Cast<string>().ToList());
                // Both lists are sorted before they are compared, so this checks that they hold
                // the same entries; the next check then requires FormMain's own order to be by
                // ascending width.
                Assert.Equal(sizes.OrderBy(s => s), list.OrderBy(s => s));
                // int.Parse accepts the trailing space that Split('*') leaves, as in "32 ".
                var widths = list.Select(s => int.Parse(s.Split('*')[0])).ToList();
                Assert.Equal(widths.OrderBy(w => w), widths);

                var ports = app.Ui(() => app.Get<ComboBox>("comboBox_UartPort").Items.Cast<string>().ToList());
                // The two network entries come before any serial port, which is why a serial
                // entry's index is at least 2.
                Assert.Equal(new[] { "[TCP / IP Connection]", "[MQTT Connection]" }, ports.Take(2));
            }
        }

        [Fact]
        public void LanguageChangesTextsAndCommandTableAndStays()
        {
            using (var app = new App())
            {
                string english = app.Ui(() => app.Get<Button>("button_Connect").Text);
                // Index 1 must change a button's text and the command table's first group header.
                app.Ui(() => app.Get<ComboBox>("comboLanguage").SelectedIndex = 1);
                Assert.NotEqual(english, app.Ui(() => app.Get<Button>("button_Connect").Text));
                Assert.Equal("显示", app.Ui(() => app.Get<ListView>("listViewDeviceCommandsTable").Groups[0].Header));
            }
            // fresh: false keeps the registry values, so the language chosen above must already be
            // selected at start.
            using (var app = new App(fresh: false))
            {
                Assert.Equal(1, app.Ui(() => app.Get<ComboBox>("comboLanguage").SelectedIndex));
                // The registry object is read from Program's static field, as App does.
                var registry = (tons.EzRegistry)typeof(FormMain).Assembly.GetType("EzDisplay.Program").GetField("myRegistry").GetValue(null);
                Assert.Contains("language", registry.GetAllKeyNames("CONFIG"));
                Assert.Equal("显示", app.Ui(() => app.Get<ListView>("listViewDeviceCommandsTable").Groups[0].Header));
                // Index 2 gives yet another header; the last step goes back to index 0.
                app.Ui(() => app.Get<ComboBox>("comboLanguage").SelectedIndex = 2);
                Assert.Equal("顯示", app.Ui(() => app.Get<ListView>("listViewDeviceCommandsTable").Groups[0].Header));
                app.Ui(() => app.Get<ComboBox>("comboLanguage").SelectedIndex = 0);
            }
        }

        internal static ListViewEx OpenCommandTab(App app)
        {
            // Offline mode is checked before the Command tab is shown; these tests make no
            // connection.
            app.Ui(() => app.Get<CheckBox>("cb_OFFLine").Checked = true);
            app.Ui(() => app.Get<TabControl>("tabControlMain").SelectedIndex = 1);
            return app.Get<ListViewEx>("listView_TextCommandList");
        }

        /// <summary>
        /// Column 1 of each row holds an embedded TextBox. This reads its Text, not the row's
        /// SubItems[1].
        /// </summary>
        internal static string[] Lines(App app, ListViewEx list) =>
            app.Ui(() => Enumerable.Range(0, list.Items.Count).Select(i => list.GetEmbeddedControl(1, i).Text).ToArray());

        [Fact]
        public void CommandTableFillsLinesAndLinesAreEdited()
        {
            using (var app = new App())
            {
                var list = OpenCommandTab(app);
                var table = app.Get<ListView>("listViewDeviceCommandsTable");
                Assert.Equal(new[] { "Display", "Page", "Animation", "Colour", "Mode", "Pattern" },
                    app.Ui(() => table.Groups.Cast<ListViewGroup>().Select(g => g.Header).ToArray()));
                // A new list has exactly one line.
                Assert.Single(Lines(app, list));

                // a double-click puts the command's text into the current line; on the last line a line is added
                app.Ui(() => table.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "ATF2").Selected = true);
                // The table lists ATF2 in capitals, but the line gets ATf2=(6).
                app.Raise(table, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "ATf2=(6)", "" }, Lines(app, list));

                app.Ui(() => app.Get<Button>("button_Append").PerformClick());
                // Append adds a line at the end.
                Assert.Equal(3, Lines(app, list).Length);

                // Enter in the first line goes to the second; in the last one it adds a line
                var first = (TextBox)app.Ui(() => list.GetEmbeddedControl(1, 0));
                app.Raise(first, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(3, Lines(app, list).Length);
                var last = (TextBox)app.Ui(() => list.GetEmbeddedControl(1, 2));
                app.Ui(() => last.Text = "ATd0=()");
                app.Raise(last, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal(new[] { "ATf2=(6)", "", "ATd0=()", "" }, Lines(app, list));
                // After Enter, the row's SubItems[1] holds the text typed into its box.
                Assert.Equal("ATd0=()", app.Ui(() => list.Items[2].SubItems[1].Text));

                // Insert adds an empty, unchecked line after the current one, Delete removes the current one; checks move with their lines
                bool[] Checks() => app.Ui(() => list.Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray());
                app.Ui(() => list.Items[1].Checked = list.Items[2].Checked = true);
                app.Raise(first, "OnGotFocus", EventArgs.Empty);
                app.Ui(() => app.Get<Button>("button_Insert").PerformClick());
                Assert.Equal(new[] { "ATf2=(6)", "", "", "ATd0=()", "" }, Lines(app, list));
                Assert.Equal(new[] { false, false, true, true, false }, Checks());
                app.Raise(first, "OnGotFocus", EventArgs.Empty);
                app.Ui(() => app.Get<Button>("button_Delete").PerformClick());
                Assert.Equal(new[] { "", "", "ATd0=()", "" }, Lines(app, list));
                Assert.Equal(new[] { false, true, true, false }, Checks());

                // Delete of the last line makes the new last line the current one
                app.Raise((TextBox)app.Ui(() => list.GetEmbeddedControl(1, 3)), "OnGotFocus", EventArgs.Empty);
                app.Ui(() => app.Get<Button>("button_Delete").PerformClick());
                // Row 2 is now the last line, so the double-click writes into it, replacing
                // ATd0=(), and appends an empty line.
                app.Raise(table, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "", "", "ATf2=(6)", "" }, Lines(app, list));

                // Clear, and Delete of the only line, leave one empty line, which the next double-click fills
                app.Ui(() => app.Get<Button>("button_Clear").PerformClick());
                // After Clear, Delete on the single line still leaves one line, not zero.
                app.Ui(() => app.Get<Button>("button_Delete").PerformClick());
                Assert.Equal(new[] { "" }, Lines(app, list));
                app.Raise(table, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "ATf2=(6)", "" }, Lines(app, list));
            }
        }

        [Fact]
        public void CommandListSavesAndLoads()
        {
            // A fixed file in the temp folder, deleted first so the wait below cannot find an old
            // copy.
            string path = Path.Combine(Path.GetTempPath(), "ezdisplay-test.urc");
            File.Delete(path);
            using (var app = new App())
            {
                var list = OpenCommandTab(app);
                app.Ui(() =>
                {
                    // Both the TextBox and SubItems[1] get the text, as after typing and pressing
                    // Enter.
                    list.GetEmbeddedControl(1, 0).Text = list.Items[0].SubItems[1].Text = "ATf2=(6)";
                    app.Get<Button>("button_Append").PerformClick();
                    list.GetEmbeddedControl(1, 1).Text = list.Items[1].SubItems[1].Text = "@W500";
                    list.Items[1].Checked = true;
                    app.Get<NumericUpDown>("numericUpDown_BatchSendDelay").Value = 120;
                    app.Get<CheckBox>("checkBox_LoopSend").Checked = true;
                });
                // Save opens a modal file dialog, so the click is posted; a synchronous Ui call
                // would not return until the dialog closed.
                app.Post(() => app.Get<Button>("button_Save").PerformClick());
                app.FileDialog(path, "Save");
                // The file appears only after the dialog closes, so this polls until it exists
                // with the loop flag, Loop=Y, in it.
                App.WaitFor(() => File.Exists(path) && File.ReadAllText(path).Contains("Loop=Y"), "the saved list");
            }
            using (var app = new App(fresh: false))
            {
                var list = OpenCommandTab(app);
                // Five lines with the last one current; the load must end with exactly two lines,
                // so it replaces them instead of adding to them.
                for (int k = 0; k < 4; k++)
                    app.Ui(() => app.Get<Button>("button_Append").PerformClick());
                app.Raise((TextBox)app.Ui(() => list.GetEmbeddedControl(1, 4)), "OnGotFocus", EventArgs.Empty);
                app.Post(() => app.Get<Button>("button_Load").PerformClick());
                app.FileDialog(path, "Open");
                // The load finishes after the dialog closes, so the line count is polled.
                App.WaitFor(() => Lines(app, list).Length == 2, "the loaded lines");
                Assert.Equal(new[] { "ATf2=(6)", "@W500" }, Lines(app, list));
                Assert.Equal(new[] { false, true }, app.Ui(() => list.Items.Cast<ListViewItem>().Select(i => i.Checked).ToArray()));
                Assert.Equal(120, app.Ui(() => app.Get<NumericUpDown>("numericUpDown_BatchSendDelay").Value));
                Assert.True(app.Ui(() => app.Get<CheckBox>("checkBox_LoopSend").Checked));
                // Load restores the line texts, their checks, the delay and the loop flag, and
                // fills the path box.
                Assert.Equal(path, app.Ui(() => app.Get<TextBox>("textBox_Path").Text));

                // after a Load the first line is the current one; a file that is no command list leaves one empty line
                var table = app.Get<ListView>("listViewDeviceCommandsTable");
                app.Ui(() => table.Items.Cast<ListViewItem>().First(i => i.SubItems[1].Text == "ATFA").Selected = true);
                // Row 0 gets ATfa=() even though row 4 had focus before the load. Row 0 is not the
                // last line, so no line is added.
                app.Raise(table, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "ATfa=()", "@W500" }, Lines(app, list));
                // The same path now holds text that is no command list; loading it leaves a single
                // empty line.
                File.WriteAllText(path, "not a command list");
                app.Post(() => app.Get<Button>("button_Load").PerformClick());
                app.FileDialog(path, "Open");
                App.WaitFor(() => Lines(app, list).Length == 1, "the emptied list");
                app.Raise(table, "OnDoubleClick", EventArgs.Empty);
                Assert.Equal(new[] { "ATfa=()", "" }, Lines(app, list));
            }
        }
    }
}
