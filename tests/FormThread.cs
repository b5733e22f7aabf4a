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
    /// Runs a program's window on a UI thread of its own, as Application.Run does in its Main, so
    /// that its background work can come back to it through Invoke.
    /// </summary>
    internal sealed class FormThread
    {
        private readonly ManualResetEvent ready = new ManualResetEvent(false);
        private readonly ManualResetEvent loaded = new ManualResetEvent(false);
        private readonly ManualResetEvent closed = new ManualResetEvent(false);
        private Form form;

        /// <summary>
        /// The windows' threads that run now.
        /// </summary>
        private static readonly System.Collections.Generic.List<FormThread> running = new System.Collections.Generic.List<FormThread>();

        public static FormThread Start(Func<Form> create)
        {
            // One window's thread at a time: a window that a test left open is ended first, since
            // under Mono another UI thread can take the X events that this one waits for.
            FormThread[] left;
            lock (running)
                left = running.ToArray();
            foreach (FormThread old in left)
                old.End();
            FormThread runner = new FormThread();
            lock (running)
                running.Add(runner);
            Thread thread = new Thread(() =>
            {
                runner.form = create();
                // Invoke works once the handle is there, also inside the message boxes of Load.
                runner.form.HandleCreated += (s, e) => runner.ready.Set();
                runner.form.Load += (s, e) => runner.loaded.Set();
                Application.Run(runner.form);
                lock (running)
                    running.Remove(runner);
                runner.closed.Set();
                runner.ready.Set();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
            runner.ready.WaitOne(TimeSpan.FromSeconds(30));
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
        /// Ends the window's thread, whatever the window does on closing.
        /// </summary>
        private void End()
        {
            if (form != null && !IsClosed)
            {
                try
                {
                    form.BeginInvoke(new Action(Application.ExitThread));
                }
                catch (InvalidOperationException)
                {
                }
                WaitClosed(TimeSpan.FromSeconds(30));
            }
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
