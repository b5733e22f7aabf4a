/*
 * Actions run when an emergency is removed, each acting on the radio through the alert's gateway
 * client: doing nothing, resetting the radio, or pressing buttons.
 */
using TurboVUi;
using TurboVUiAudioLib;

namespace SelvoRix
{
    public abstract class EmergencyRemovedAction
    {
        public abstract void PerformEmergencyRemoved(UserAlert alert);
    }

    public class MockEmergencyRemovedAction : EmergencyRemovedAction
    {
        public override void PerformEmergencyRemoved(UserAlert alert)
        {

        }
    }

    public class RebootEmergencyRemovedAction : EmergencyRemovedAction
    {
        public override void PerformEmergencyRemoved(UserAlert alert)
        {
            alert.GatewayClient.ResetRadio();
        }
    }

    public class BackP4EmergencyRemovedAction : EmergencyRemovedAction
    {
        public override void PerformEmergencyRemoved(UserAlert alert)
        {
            // Emergency is pressed and released first; the P4 back button is then only pressed,
            // with no release sent here.
            alert.GatewayClient.PressButton(PUI_ID.BUTTON_EMERGENCY, PUI_STATE.PRESS_AND_RELEASE);
            alert.GatewayClient.PressButton(PUI_ID.BUTTON_TOUCH_P4_BACK, PUI_STATE.PRESS_ONLY);
        }
    }
}
