/*
 * Installs a Windows message hook of a chosen kind through user32 and raises OnCreateForm when the
 * hook reports a newly created window that belongs to a WinForms Form in this process. The
 * constructor registers ProcessMessage as the callback, either for the calling thread or with no
 * thread id, and throws if Windows returns no hook handle. Each callback hands the notification to
 * the next hook in the chain after handling it, and Dispose removes the hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace MultiLanguageSupportLib
{
    public class GlobalHookTrapper : IDisposable
    {

        private IntPtr hook;
        public readonly int HookId;
        public readonly GlobalHookTypes HookType;
        /// <summary>
        /// Keeping the callback delegate in a field keeps it reachable, so the garbage collector
        /// does not reclaim it while Windows still holds a pointer to it.
        /// </summary>
        [MarshalAs(UnmanagedType.FunctionPtr)]
        private MessageDelegate del;

        /// <summary>
        /// Shell-hook code meaning a top-level window was created; the window handle arrives in
        /// wParam.
        /// </summary>
        private const int WINDOW_CREATE = 1;

        [DllImport("user32", EntryPoint = "SetWindowsHookExA")]
        private static extern IntPtr SetWindowsHookEx(int idHook, System.Delegate lpfn, IntPtr hmod, IntPtr dwThreadId);
        [DllImport("user32", EntryPoint = "UnhookWindowsHookEx")]
        private static extern int UnhookWindowsHookEx(IntPtr hHook);
        [DllImport("user32", EntryPoint = "CallNextHookEx")]
        private static extern int CallNextHook(IntPtr hHook, int ncode, IntPtr wParam, IntPtr lParam);
        [DllImport("kernel32.dll")]
        private static extern IntPtr GetCurrentThreadId();

        private delegate int MessageDelegate(int code, IntPtr wparam, IntPtr lparam);

        /// <summary>
        /// Starts with an empty handler, so the event is never null and can be raised without a
        /// check.
        /// </summary>
        public event Action<Form> OnCreateForm = (c) => { };



        public GlobalHookTrapper(GlobalHookTypes Type) : this(Type, false)
        {
        }
        public GlobalHookTrapper(GlobalHookTypes Type, bool OnThread)
        {
            this.HookType = Type;
            this.HookId = (int)Type;
            this.del = new MessageDelegate(this.ProcessMessage);

            // With OnThread, the hook covers only the calling thread. MultiLanguageSupport uses
            // this mode with the Shell type, so it sees forms created on the thread that
            // constructed it.
            if (OnThread)
            {
                this.hook = SetWindowsHookEx((int)this.HookId, this.del, IntPtr.Zero, GetCurrentThreadId());
            }
            else
            {
                IntPtr Global = IntPtr.Zero;
                // A zero thread id asks Windows for a hook across all threads, here with no module
                // handle passed.
                this.hook = SetWindowsHookEx(this.HookId, this.del, Global, IntPtr.Zero);
            }

            // A zero handle means SetWindowsHookEx failed, and the constructor throws rather than
            // returning an object with no hook.
            if (this.hook == IntPtr.Zero)
                throw new Exception("hook error!");
        }
        private int ProcessMessage(int hookcode, IntPtr wparam, IntPtr lparam)
        {
            if (hookcode == WINDOW_CREATE)
            {
                // Control.FromHandle returns null for windows that no WinForms control in this
                // process owns. The type test then fails, so such windows pass through without
                // raising the event.
                Control c = Control.FromHandle(wparam);

                if ( c is Form )
                {
                    OnCreateForm((Form)c);
                }
            }
            // The chain is continued for every code, handled or not, so other hooks still receive
            // the notification.
            return CallNextHook(this.hook, hookcode, wparam, lparam);
        }

        private void ReflectControl(object c)
        {
            foreach( var field in c.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty | System.Reflection.BindingFlags.Public ) )
            {
                Type t = field.DeclaringType;

                if (t.Equals(typeof(string)))
                {
                    field.SetValue(c, "FR");
                }
                else if (!t.IsArray && !t.IsPrimitive)
                {
                    var value = field.GetValue(c);
                    if (value != null)
                        ReflectControl(value);
                }
            }
        }

        private void SetControl(Control c)
        {
            c.Text = "FR";

            c.ControlAdded += Form_ControlAdded;

            foreach( Control c2 in c.Controls)
            {
                SetControl(c2);
            }

            if ( c is MenuStrip )
            {
                foreach(var o in ((MenuStrip)c).Items)
                {
                    ((ToolStripItem)o).Text = "FR";
                }
            }
        }

        private void Form_ControlAdded(object sender, ControlEventArgs e)
        {
            SetControl(e.Control);
        }

        /// <summary>
        /// Removes the hook, so Windows stops calling ProcessMessage.
        /// </summary>
        public void Dispose()
        {
            UnhookWindowsHookEx(this.hook);
        }
    }

    /// <summary>
    /// Each value is a Windows hook identifier, passed unchanged to SetWindowsHookEx as idHook.
    /// </summary>
    public enum GlobalHookTypes
    {
        BeforeWindow  = 4,
        AfterWindow = 12,
        KeyBoard = 2,
        KeyBoard_Global = 13,
        Mouse = 7,
        Mouse_Global = 14,
        JournalRecord = 0,
        JournalPlayback = 1,
        ForeGroundIdle = 11,
        SystemMessages = 6,
        MessageQueue = 3,
        ComputerBasedTraining = 5,
        Hardware = 8,
        Debug = 9,
        Shell=10
    }
}
