/*
 * Talks to a subscriber while a button is held: MouseDown validates the settings, picks the
 * subscriber and connections they name, and starts a call with the configured tone before the
 * voice; MouseUp ends that call. A calling flag ties each release to its own press, so MouseUp and
 * Cancel act only after a MouseDown that got through.
 */
using System;
using TurboVUi;

namespace SelvoRix
{
    /// <summary>
    /// Button action that talks to the configured subscriber while the button is held.
    /// </summary>
    public class AudioCallAction : ActionActivator
    {
        private WizardAudioSettings audioSettings;
        private bool calling;

        public AudioCallAction(ActionControlSettings settings, DispatchController controller)
            : base(settings, controller)
        {
            if (settings.AudioSettings == null)
                throw new ArgumentNullException("AudioSettings cannot be null");

            this.audioSettings = settings.AudioSettings;
        }

        public override bool IsValidNoExceptions()
        {
            User selectedUser = GetUserFromSettings(this.audioSettings.User, false);
            // Valid needs a subscriber and at least one connected gateway among those the gateway
            // settings name.
            return IsValidUser(selectedUser) && HasClient(GetClientsFromSettings(this.audioSettings.Gateways, selectedUser, false));
        }

        public override void Validate()
        {
            User selectedUser = GetUserFromSettings(this.audioSettings.User, true);
            if (!HasClient(GetClientsFromSettings(this.audioSettings.Gateways, selectedUser, true)))
            {
                throw new ActionException("No channel is selected or enabled at this time.");
            }
        }

        public override bool ImplementsMouseDown
        {
            get { return true; }
        }

        public override bool ImplementsMouseUp
        {
            get { return true; }
        }

        public override void MouseDown(PTTSource pttSource)
        {
            // Throws ActionException before any call starts, so calling stays false and the later
            // MouseUp does nothing.
            this.Validate();
            User selectedUser = GetUserFromSettings(this.audioSettings.User, true);
            SharedClientProperties[] clients = GetClientsFromSettings(this.audioSettings.Gateways, selectedUser, true);
            WizardAudioOptionsSettings options = this.audioSettings.AudioOptions;
            // BeginCall first ends any call already under way, whichever control began it.
            this.DispatchController.BeginCall(pttSource, clients, selectedUser, options.TransmitAfterDekey, options.WaitForFreeChannel,
                IAudioBeforeVoiceGenerator.Create(this.audioSettings.ToneBeforeVoice).CreateAudioData());
            calling = true;
        }

        /// <summary>
        /// Ends this action's call; a call that another control began goes on.
        /// </summary>
        public override void MouseUp()
        {
            if (calling)
            {
                // Cleared before EndCall, so a second MouseUp or a Cancel after it ends nothing
                // more.
                calling = false;
                this.DispatchController.EndCall();
            }
        }

        public override void Cancel()
        {
            MouseUp();
        }
    }
}
