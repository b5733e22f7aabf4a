/*
 * Binds a Krypton button to an ActionActivator. Left-button presses and releases are forwarded as
 * MouseDown(PTTSource.Mouse) and MouseUp(), and the activator's state-change events set the button
 * image's effect. The constructor subscribes all three handlers and syncs the image at once, and
 * Dispose removes the same subscriptions. An exception thrown by the activator during a press or
 * release is shown in a message box owned by the given window instead of escaping the button's
 * event handler.
 */
using ComponentFactory.Krypton.Toolkit;
using Shared;
using System;
using System.Windows.Forms;

namespace SelvoRix
{
    public class ConfigurableActionButton : IDisposable
    {
        private KryptonButton button;
        private ActionActivator activator;
        private IWin32Window owner;

        public ConfigurableActionButton(KryptonButton button, ActionActivator activator, IWin32Window owner)
        {
            this.button = button;
            this.activator = activator;
            this.owner = owner;

            button.MouseDown += button_MouseDown;
            button.MouseUp += button_MouseUp;

            activator.OnStateChanged += activator_OnStateChanged;

            // Replays every state change so the image already matches the activator's enabled
            // state before any event arrives.
            UpdateAllButtonStates();
        }

        /// <summary>
        /// Dispose suppresses finalization, so this runs only when Dispose was not called first.
        /// </summary>
        ~ConfigurableActionButton()
        {
            Dispose();
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);

            button.MouseDown -= button_MouseDown;
            button.MouseUp -= button_MouseUp;

            activator.OnStateChanged -= activator_OnStateChanged;
        }

        private void UpdateAllButtonStates()
        {
            foreach (ActionActivatorStateChangeEnum stateChange in Enum.GetValues(typeof(ActionActivatorStateChangeEnum)))
                activator_OnStateChanged(stateChange);
        }

        private void activator_OnStateChanged(ActionActivatorStateChangeEnum stateChange)
        {
            // The image change is wrapped in a delegate and run through UIHandler.Instance.Invoke
            // rather than applied directly in the event.
            UIHandler.Instance.Invoke(new MethodInvoker(delegate
                {
                    // Only Enabled affects the button, and the effect is read from
                    // IsFeatureEnabled() rather than the event, so repeated calls are harmless.
                    if (stateChange == ActionActivatorStateChangeEnum.Enabled)
                        button.StateCommon.Content.Image.Effect = activator.IsFeatureEnabled() ?
                            PaletteImageEffect.Normal : PaletteImageEffect.Disabled;
                }));
        }

        private void button_MouseDown(object sender, MouseEventArgs e)
        {
            // Other mouse buttons are ignored. MouseUp uses the same filter, so presses and
            // releases reach the activator in pairs.
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    activator.MouseDown(PTTSource.Mouse);
                }
                catch (Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        private void button_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    activator.MouseUp();
                }
                catch (Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Error!", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
