using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EzDisplay;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EzDisplay.Tests
{
    // Runs FormMain on the UI thread that all tests share (Mono's X11 driver copes badly with many), and reaches into it.
    public sealed class App : IDisposable
    {
        public FormMain Form;

        /// <summary>
        /// One control for the whole test run, created on the shared UI thread, so every App can
        /// marshal work onto that thread through it.
        /// </summary>
        private static readonly Control Loop = StartLoop();

        private static Control StartLoop()
        {
            Control loop = null;
            var ready = new ManualResetEventSlim();
            // The handle is made before ready is set, so no Invoke on the control can come before
            // it has a handle.
            var ui = new Thread(() =>
            {
                loop = new Control();
                loop.CreateControl();
                ready.Set();
                Application.Run();
            }) { IsBackground = true };
            // WinForms dialogs and the clipboard need a single-threaded apartment.
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ready.Wait();
            return loop;
        }

        public static string Home = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        // fresh: no settings from an earlier start (registry, the user's ResCfg.dat copy)
        public App(bool fresh = true)
        {
            // Relative paths then resolve against the test binaries' folder, wherever the runner
            // started.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
            // File.Delete throws DirectoryNotFoundException when the folder is missing, although
            // it does nothing for a missing file.
            Directory.CreateDirectory(Home);
            if (fresh)
            {
                File.Delete(Path.Combine(Home, "ResCfg.dat"));
                // its values only: Mono refuses keys that were deleted to the objects still holding them
                using (var settings = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\tons\ezdisplay\config", true))
                    foreach (string name in settings?.GetValueNames() ?? new string[0])
                        settings.DeleteValue(name);
            }
            var shown = new ManualResetEventSlim();
            // FormMain is built with the UI thread's culture, not the test thread's, as in Ui
            // below.
            using (ExecutionContext.SuppressFlow())
                Loop.Invoke((Action)(() =>
                {
                    Form = new FormMain();
                    Form.Shown += delegate { shown.Set(); };
                    Form.Show();
                }));
            // Fails the test instead of hanging when the form never shows.
            Assert.True(shown.Wait(30000), "FormMain did not open");
            // Each start makes a tons.EzRegistry; a real run makes one. The finalizer of an earlier one would close
            // the registry keys that Mono shares with the later ones.
            GC.SuppressFinalize(typeof(FormMain).Assembly.GetType("EzDisplay.Program").GetField("myRegistry").GetValue(null));
        }

        // Without the test thread's execution context, so that what runs keeps the UI thread's culture
        // as the program's own events do.
        public T Ui<T>(Func<T> f)
        {
            // Invoke blocks until f has run, and an exception thrown in f comes back on the test
            // thread.
            using (ExecutionContext.SuppressFlow())
                return (T)Form.Invoke(f);
        }

        public void Ui(Action a) => Ui(() => { a(); return 0; });

        // for a handler that opens a modal dialog
        public void Post(Action a)
        {
            using (ExecutionContext.SuppressFlow())
                Form.BeginInvoke(a);
        }

        /// <summary>
        /// Reads a private or public field by name. A name that does not exist gives a
        /// NullReferenceException, because GetField returns null.
        /// </summary>
        public T Get<T>(string name) => (T)typeof(FormMain).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Form);

        public static void WaitFor(Func<bool> condition, string what, int ms = 20000)
        {
            var end = DateTime.Now.AddMilliseconds(ms);
            // The condition is checked before the deadline, so one that turns true at the last
            // poll still passes. It is polled every 50 ms.
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        // The open dialog (a MessageBox, a file dialog or one of the program's) other than FormMain.
        public Form Dialog(Func<Form, bool> match = null, int ms = 20000)
        {
            Form found = null;
            // Open forms and their Visible and Modal flags are read on the UI thread. Modal leaves
            // out modeless windows.
            WaitFor(() => (found = Ui(() => Application.OpenForms.Cast<Form>()
                .FirstOrDefault(f => f != Form && f.Visible && f.Modal && (match == null || match(f))))) != null, "a dialog", ms);
            return found;
        }

        /// <summary>
        /// Depth-first, first match in control order. A matching control's children are not
        /// searched. Gives null when nothing matches.
        /// </summary>
        public static Control Find(Control root, Func<Control, bool> match) =>
            root.Controls.Cast<Control>().Select(c => match(c) ? c : Find(c, match)).FirstOrDefault(c => c != null);

        // Answers a dialog by clicking its button with that text (e.g. "OK", "Yes").
        public void Click(Form dialog, string text) =>
            Ui(() => ((Button)Find(dialog, c => c is Button && c.Text.Replace("&", "") == text)).PerformClick());

        // Types a path into Mono's file dialog and presses its button ("Save" or "Open").
        public void FileDialog(string path, string button)
        {
            Form d = Dialog();
            // Mono's file dialog makes thumbnails on a thread that, holding a lock the dialog's buttons take,
            // waits for the UI thread: stop it before pressing a button.
            Control view = Ui(() => Find(d, c => c.GetType().Name == "MWFFileView"));
            FieldInfo maker = view.GetType().GetField("thumbCreator", BindingFlags.Instance | BindingFlags.NonPublic);
            WaitFor(() => maker.GetValue(view) != null, "the file list");
            maker.FieldType.GetMethod("Stop").Invoke(maker.GetValue(view), null);
            // The file name box is the one ComboBox with the DropDown style.
            Ui(() => Find(d, c => c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown).Text = path);
            Click(d, button);
        }

        // Raises a control's event as a user's action would (e.g. "OnDoubleClick", "OnKeyDown").
        public void Raise(Control c, string onEvent, EventArgs e) =>
            Ui(() => c.GetType().GetMethod(onEvent, BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { e.GetType() }, null).Invoke(c, new object[] { e }));

        public void Dispose() => Ui(() =>
        {
            Get<Form>("colorbox").Dispose();
            Form.Close();
        });
    }
}
