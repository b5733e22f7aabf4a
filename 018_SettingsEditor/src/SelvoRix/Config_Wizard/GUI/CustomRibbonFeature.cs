/*
 * Wraps one ActionActivator as a Krypton button hosted inside a ribbon group. The constructor
 * styles the button through CustomButtonStyle, sets its icon through CustomButtonImage, and
 * subscribes to the activator's state changes. Left mouse down and up are forwarded to the
 * activator as the start and end of the action, and any exception it throws is shown in an error
 * box. State-change events may come from another thread, so the handler marshals itself onto the
 * button's UI thread before touching the style.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using ComponentFactory.Krypton.Toolkit;
using ComponentFactory.Krypton.Ribbon;

namespace SelvoRix.Config_Wizard.GUI
{
    public class CustomRibbonFeature : KryptonRibbonGroupCustomControl
    {
        private ActionActivator Activator = null;
        private KryptonButton KryptonButton = new KryptonButton();
        private IWin32Window owner;

        public CustomRibbonFeature(string buttonName, ActionActivator activator, IWin32Window owner)
        {
            Activator = activator;
            // Storing the activator in Tag lets the static ApplyPalette find it from the button
            // alone.
            KryptonButton.Tag = activator;
            this.CustomControl = KryptonButton;
            this.owner = owner;
            KryptonButton.MouseDown += new MouseEventHandler(CustomRibbonButton_MouseDown);
            KryptonButton.MouseUp += new MouseEventHandler(CustomRibbonButton_MouseUp);
            Activator.OnStateChanged += Activator_OnStateChanged;

            KryptonButton.Text = buttonName;
            KryptonButton.Values.Image = CustomButtonImage.GetImage(activator.Function);
            // With isInitial true, ApplyPalette sets only the palette states and no text colour.
            // UpdateAllButtonStates then sets the enabled or disabled look.
            ApplyPalette(KryptonButton, true, Activator.IsFeatureEnabled());
            UpdateAllButtonStates();

            // The width gets 20 pixels of slack on top of the natural size. For example, a
            // preferred size of 70x60 becomes a minimum of 90x60.
            Size temp = KryptonButton.GetPreferredSize(Size.Empty);
            KryptonButton.MinimumSize = Size.Add(temp, new Size(20, 0));
        }

        /// <summary>
        /// Can be called on any KryptonButton. If Tag holds an ActionActivator, its current
        /// IsFeatureEnabled overrides the passed flag. When isInitial is false, only the Enabled
        /// value from the enum loop recolours the text. Exceptions are caught and discarded, so a
        /// failure leaves whatever styling was already applied.
        /// </summary>
        public static void ApplyPalette(KryptonButton KryptonButton, bool isInitial, bool isFeatureEnabled)
        {
            try
            {
                CustomButtonStyle.OverrideDefault(KryptonButton.OverrideDefault);
                CustomButtonStyle.StateCommon(KryptonButton.StateCommon);
                CustomButtonStyle.StatePressed(KryptonButton.StatePressed);
                CustomButtonStyle.StateTracking(KryptonButton.StateTracking);
                if (KryptonButton.Tag != null && KryptonButton.Tag is ActionActivator)
                {
                    isFeatureEnabled = ((ActionActivator)KryptonButton.Tag).IsFeatureEnabled();
                }
                if (!isInitial)
                {
                    // Change Style for every possible state change
                    foreach (ActionActivatorStateChangeEnum stateChange in Enum.GetValues(typeof(ActionActivatorStateChangeEnum)))
                    {
                        if (stateChange == ActionActivatorStateChangeEnum.Enabled)
                        {
                            KryptonButton.StateCommon.Content.ShortText.Color1 = 
                                isFeatureEnabled ? CustomButtonStyle.TextFeatureEnabledColor : CustomButtonStyle.TextFeatureDisabledColor;
                        }
                    }
                }
            }
            catch
            {
            }

        }

        /// <summary>
        /// Replays every state-change kind through the handler to bring the button up to date with
        /// the activator. Only Enabled has an effect.
        /// </summary>
        private void UpdateAllButtonStates()
        {
            foreach (ActionActivatorStateChangeEnum stateChange in Enum.GetValues(typeof(ActionActivatorStateChangeEnum)))
            {
                Activator_OnStateChanged(stateChange);
            }
        }

        private void Activator_OnStateChanged(ActionActivatorStateChangeEnum stateChange)
        {
            // Invoke blocks until the UI thread has run the re-entered call, which then finds
            // InvokeRequired false.
            if (this.KryptonButton.InvokeRequired)
            {
                this.KryptonButton.Invoke(new OnActionActivatorStateChangeDel(Activator_OnStateChanged), stateChange);
                return;
            }

            // Only Enabled changes the look. Other change kinds are ignored.
            if (stateChange == ActionActivatorStateChangeEnum.Enabled)
            {
                KryptonButton.StateCommon.Content.Image.Effect = Activator.IsFeatureEnabled() ? PaletteImageEffect.Normal : PaletteImageEffect.Disabled;
                KryptonButton.StateCommon.Content.ShortText.Color1 = Activator.IsFeatureEnabled() ? CustomButtonStyle.TextFeatureEnabledColor : CustomButtonStyle.TextFeatureDisabledColor;
            }
        }

        /// <summary>
        /// Only the left button starts the action, and the source is reported as the mouse.
        /// </summary>
        void CustomRibbonButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    Activator.MouseDown(PTTSource.Mouse);
                }catch(Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Action", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }

            }
        }

        /// <summary>
        /// Ends the action started on mouse down. A failure is reported the same way, in a message
        /// box owned by the window passed to the constructor.
        /// </summary>
        void CustomRibbonButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                try
                {
                    Activator.MouseUp();
                }
                catch(Exception ex)
                {
                    KryptonMessageBox.Show(owner, ex.Message, "Action", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }
    }
}
