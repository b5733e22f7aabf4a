/*
 * Presses one of four programmable buttons on every client of the configured gateway when the
 * control is released. The settings pick the button (P1 to P4) and whether it is a short press or
 * a hold. MouseUp validates first, then maps these choices to PUI_ID and PUI_STATE values and
 * calls PressButton on each client in turn. No user is involved, so the client lookup is given
 * null for the user. IsValidNoExceptions mirrors Validate but returns false instead of throwing.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    public class PButtonAction : ActionActivator
    {
        private WizardPButtonSettings pButtonSettings;

        public PButtonAction(ActionControlSettings settings, DispatchController controller) : base(settings, controller)
        {
            if (settings.PButtonSettings == null) 
                throw new ArgumentNullException("PButtonSettings cannot be null");

            this.pButtonSettings = settings.PButtonSettings;
        }

        public override bool IsValidNoExceptions()
        {
            bool isValid = true;
            SharedClientProperties[] clients = null;
            if (this.pButtonSettings == null)
            {
                isValid = false;
            }
            else
            {
                clients = GetClientsFromSettings(this.pButtonSettings.Gateway, null, false);
            }
            // A null client array and an array for which HasClient is false both give false.
            if (clients == null)
            {
                isValid = false;
            }
            else if (!HasClient(clients))
            {
                isValid = false;
            }
            return isValid;
        }

        public override void Validate()
        {
            // No user is passed, so the gateway setting alone decides which clients are used.
            SharedClientProperties[] clients = GetClientsFromSettings(this.pButtonSettings.Gateway, null, true);
            if (!HasClient(clients))
            {
                throw new ActionException("No channel is selected or enabled at this time.");
            }
        }

        public override bool ImplementsMouseDown
        {
            get { return false; }
        }

        public override bool ImplementsMouseUp
        {
            get { return true; }
        }


        public override void MouseDown(PTTSource pttSource)
        {
            return;
        }


        public override void MouseUp()
        {
            this.Validate();

            // Clients are fetched again after Validate rather than reused from it.
            SharedClientProperties[] clients = GetClientsFromSettings(this.pButtonSettings.Gateway, null, true);

            // P1 is the default when no branch matches, so an unmapped value still presses
            // button 1.
            PUI_ID ac = PUI_ID.PUI_P_BUTTON_1;
            if (this.pButtonSettings.PButton == PButton.P1)
            {
                ac = PUI_ID.PUI_P_BUTTON_1;
            }
            else if (this.pButtonSettings.PButton == PButton.P2)
            {
                ac = PUI_ID.PUI_P_BUTTON_2;
            }
            else if (this.pButtonSettings.PButton == PButton.P3)
            {
                ac = PUI_ID.PUI_P_BUTTON_3;
            }
            else if (this.pButtonSettings.PButton == PButton.P4)
            {
                ac = PUI_ID.PUI_P_BUTTON_4;
            }

            // A short press is the default when the function is neither ShortPress nor LongPress.
            PUI_STATE state = PUI_STATE.PUI_STATE_P_BUTTON_PRESS;
            if (this.pButtonSettings.Function == PButtonFunction.ShortPress)
            {
                state = PUI_STATE.PUI_STATE_P_BUTTON_PRESS;
            }
            else if (this.pButtonSettings.Function == PButtonFunction.LongPress)
            {
                state = PUI_STATE.PUI_STATE_P_BUTTON_HOLD;
            }

            // Every client gets the same button and state; if PressButton throws, the loop stops
            // and the remaining clients are not pressed.
            foreach (SharedClientProperties client in clients)
            {                
                client.client.PressButton(ac, state);
            }
        }

        public override void Cancel()
        {
            return;
        }
    }
}
