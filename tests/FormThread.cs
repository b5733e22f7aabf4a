using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

// The programs' windows and their shared settings (the last-opened entry) are tried one test at a
// time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Runs a program's window on the tests' one UI thread, whose message loop runs for the whole
    /// run, as Application.Run does in a program's Main, so that its background work can come back
    /// to it through Invoke. (Under Mono, one UI thread can take the X events that another waits
    /// for, so no two threads take them at once: the tests' windows all run on this one, and a
    /// program's Main that a test starts runs while it waits.)
    /// </summary>
    internal sealed class FormThread
    {
        private readonly ManualResetEvent ready = new ManualResetEvent(false);
        private readonly ManualResetEvent loaded = new ManualResetEvent(false);
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private Form form;
        private Exception error;

        /// <summary>
        /// A control of the UI thread, through which the windows are made there.
        /// </summary>
        private static readonly Control ui = StartUIThread();

        private static Control StartUIThread()
        {
            Control control = null;
            ManualResetEvent started = new ManualResetEvent(false);
            Thread thread = new Thread(() =>
            {
                // An exception of a window's code is written out, as the programs' starts log it,
                // instead of standing in a dialog of its own.
                Application.ThreadException += (sender, e) => Console.WriteLine("Unhandled on the UI thread: " + e.Exception);
                control = new Control();
                control.CreateControl();
                started.Set();
                Application.Run();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            started.WaitOne();
            return control;
        }

        private static void Post(Action action)
        {
            ui.BeginInvoke(action);
        }

        /// <summary>
        /// Runs a program's Main on a thread of its own, as its start runs it, while the UI thread
        /// waits, so that one thread at a time takes the X events. The handle is set when Main has
        /// returned.
        /// </summary>
        public static WaitHandle RunMain(Action main)
        {
            EndAll();
            ManualResetEvent waiting = new ManualResetEvent(false);
            ManualResetEvent returned = new ManualResetEvent(false);
            Post(() =>
            {
                waiting.Set();
                returned.WaitOne();
            });
            waiting.WaitOne();
            Thread thread = new Thread(() =>
            {
                try
                {
                    main();
                }
                finally
                {
                    returned.Set();
                }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            return returned;
        }

        public static FormThread Start(Func<Form> create)
        {
            // One window at a time: what a test left open is ended first.
            EndAll();
            FormThread runner = new FormThread();
            Post(() =>
            {
                try
                {
                    runner.form = create();
                }
                catch (Exception ex)
                {
                    runner.error = ex;
                    runner.ready.Set();
                    return;
                }
                // Invoke works once the handle is there, also inside the message boxes of Load.
                runner.form.HandleCreated += (s, e) => runner.ready.Set();
                runner.form.Load += (s, e) => runner.loaded.Set();
                runner.form.FormClosed += (s, e) => runner.closed.Set();
                runner.form.Disposed += (s, e) => { runner.closed.Set(); runner.ready.Set(); };
                runner.form.Show();
            });
            runner.ready.WaitOne(TimeSpan.FromSeconds(30));
            if (runner.error != null)
                throw new InvalidOperationException("The window could not be made.", runner.error);
            return runner;
        }

        public Form Form => form;

        public bool IsClosed => closed.WaitOne(0);

        /// <summary>
        /// Waits until the form's own Load handlers have run.
        /// </summary>
        public void WaitLoaded()
        {
            loaded.WaitOne(TimeSpan.FromSeconds(30));
        }

        /// <summary>
        /// Runs the function on the form's thread. (Mono's Form.Invoke can run it on the calling
        /// thread; BeginInvoke always posts it to the form's thread.)
        /// </summary>
        public T Invoke<T>(Func<T> function)
        {
            return (T)form.EndInvoke(form.BeginInvoke(function));
        }

        /// <summary>
        /// Runs the function on the UI thread.
        /// </summary>
        private static T OnUIThread<T>(Func<T> function)
        {
            return (T)ui.EndInvoke(ui.BeginInvoke(function));
        }

        /// <summary>
        /// Clicks the buttons one after the other in one turn of the form's thread.
        /// </summary>
        public void Click(params string[] buttonNames)
        {
            Invoke(() =>
            {
                foreach (string name in buttonNames)
                    ((Button)form.Controls.Find(name, true)[0]).PerformClick();
                return 0;
            });
        }

        public T Get<T>(string controlName, Func<Control, T> read)
        {
            return Invoke(() => read(form.Controls.Find(controlName, true)[0]));
        }

        /// <summary>
        /// Waits for a window of this kind that the form's code opened; null when none came.
        /// </summary>
        public T WaitForForm<T>() where T : Form
        {
            T found = null;
            Until(() => (found = Invoke(() => Application.OpenForms.OfType<T>().FirstOrDefault())) != null, TimeSpan.FromSeconds(30));
            return found;
        }

        /// <summary>
        /// Waits for a message box with this caption, closes it, and says whether one came.
        /// </summary>
        public bool CloseMessageBox(string caption, TimeSpan timeout)
        {
            return Until(() => Invoke(() =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Text == caption);
                box?.Close();
                return box != null;
            }), timeout);
        }

        /// <summary>
        /// Waits for a message box with this caption and presses its button with this text.
        /// </summary>
        public bool Answer(string caption, string button, TimeSpan timeout)
        {
            return Until(() => Invoke(() =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f != form && f.Text == caption && f.Visible);
                Button pressed = box?.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == button);
                pressed?.PerformClick();
                return pressed != null;
            }), timeout);
        }

        public bool WaitClosed(TimeSpan timeout)
        {
            return closed.WaitOne(timeout);
        }

        public void Close()
        {
            if (!IsClosed)
            {
                form.BeginInvoke(new Action(form.Close));
                if (!WaitClosed(TimeSpan.FromSeconds(30)))
                    End();
            }
        }

        /// <summary>
        /// Ends the window, whatever it does on closing, with the windows still open over it (its
        /// dialogs and message boxes).
        /// </summary>
        private void End()
        {
            if (form != null && !IsClosed)
            {
                EndAll();
                WaitClosed(TimeSpan.FromSeconds(30));
            }
        }

        /// <summary>
        /// Ends the windows that are open: a dialog is hidden, which ends its loop (under Mono, a
        /// dialog that is disposed leaves its loop waiting for the end of the thread's), and the
        /// others are disposed.
        /// </summary>
        private static void EndAll()
        {
            OnUIThread(() =>
            {
                foreach (Form open in Application.OpenForms.Cast<Form>().Reverse().ToArray())
                {
                    if (open.Modal)
                        open.Visible = false;
                    else
                        open.Dispose();
                }
                return 0;
            });
        }

        public static bool Until(Func<bool> condition, TimeSpan timeout)
        {
            DateTime end = DateTime.Now + timeout;
            while (!condition())
            {
                if (DateTime.Now > end)
                    return false;
                Thread.Sleep(50);
            }
            return true;
        }
    }
}
