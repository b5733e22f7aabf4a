using System;
using System.Threading;
using System.Windows.Forms;

namespace Shared
{
    /// <summary>
    /// Runs code on the UI thread from any thread. The program's start tells it which thread that
    /// is; before that, on that thread, or once that thread has ended, code runs at once on the
    /// calling thread. The code goes
    /// through a control made on that thread (under Mono, WindowsFormsSynchronizationContext always
    /// goes to the first UI thread of the process, which need not be this one).
    /// </summary>
    public class UIHandler
    {
        public static readonly UIHandler Instance = new UIHandler();

        private Control uiControl;
        private Thread uiThread;

        /// <summary>
        /// Called on the UI thread once its message loop can be used.
        /// </summary>
        public void SetSynchronizationContextOnKnownUIThread()
        {
            if (!(SynchronizationContext.Current is WindowsFormsSynchronizationContext))
            {
                SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            }
            uiControl = new Control();
            uiControl.CreateControl();
            uiThread = Thread.CurrentThread;
        }

        /// <summary>
        /// Runs the code on the UI thread and waits for it.
        /// </summary>
        public void Invoke(MethodInvoker method)
        {
            if (uiControl == null || Thread.CurrentThread == uiThread || !uiThread.IsAlive)
            {
                method();
            }
            else
            {
                uiControl.Invoke(method);
            }
        }

        /// <summary>
        /// Queues the code to run on the UI thread and returns at once.
        /// </summary>
        public void BeginInvoke(MethodInvoker method)
        {
            if (uiControl == null || !uiThread.IsAlive)
            {
                method();
            }
            else
            {
                uiControl.BeginInvoke(method);
            }
        }
    }
}
