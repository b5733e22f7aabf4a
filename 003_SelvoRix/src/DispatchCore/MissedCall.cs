/*
 * Keeps one missed-call entry per caller, counting repeat calls and storing the latest audio
 * event. The two subclasses decide what counts as the same caller: digital entries compare the
 * User, and analog entries compare the gateway client's host. The same subclasses build the name
 * shown in the subscriber list, with the call count appended, and call the source back through the
 * DispatchController.
 */
using TurboVUi;
using SelvoRix;

namespace DispatchCore {
    public abstract class MissedCall {
        public abstract bool HasSameSourceAs(MissedCall missedCall);
        public abstract User GetSubscriberListUser();
        public abstract bool BeginCall(PTTSource pttSource, DispatchController controller, bool transmitAfterDekey, bool waitForFreeChannel, byte[] preAudioData);

        public AudioHistoryEventV2 AudioEvent { get; set; }
        /// <summary>
        /// Set to 1 by the constructor, raised by UpdateAudioEvent and set to 0 by Reset.
        /// </summary>
        public int NumerberOfCalls { get; set; }

        public MissedCall(AudioHistoryEventV2 audioEvent) {
            AudioEvent = audioEvent;
            NumerberOfCalls = 1;
        }

        /// <summary>
        /// Replaces the stored event with the newest one and counts it, so after construction and
        /// two updates the count is 3.
        /// </summary>
        public void UpdateAudioEvent(AudioHistoryEventV2 newAudioEvent) {
            AudioEvent = newAudioEvent;
            NumerberOfCalls++;
        }

        /// <summary>
        /// Clears only the count and keeps AudioEvent, so the next update brings the count back to
        /// 1.
        /// </summary>
        public void Reset() {
            NumerberOfCalls = 0;
        }

        /// <summary>
        /// A suffix appears only from two calls up, so 3 gives "  (3)", while 0 or 1 leave the name
        /// unchanged.
        /// </summary>
        public string GetNumberOfCallsFormatted() {
            if (NumerberOfCalls >= 2) {
                return "  (" + NumerberOfCalls.ToString() + ")";
            }
            return "";
        }
    }

    public class DigitalMissedCall : MissedCall {
        public User Source { get; private set; }

        public DigitalMissedCall(User user, AudioHistoryEventV2 audioEvent) : base(audioEvent) {
            Source = user;
        }

        public override bool HasSameSourceAs(MissedCall missedCall) {
            // Analog entries never match a digital one, because the type check fails first.
            return missedCall is DigitalMissedCall && (missedCall as DigitalMissedCall).Source.IsEqualTo(Source);
        }

        public override User GetSubscriberListUser() {
            // Works on a clone so the count suffix goes on the returned user, not on Source.
            User user = Source.Clone();
            user.name = user.name + GetNumberOfCallsFormatted();
            return user;
        }

        public override bool BeginCall(PTTSource pttSource, DispatchController controller, bool transmitAfterDekey, bool waitForFreeChannel, byte[] preAudioData) {
            User user = Source;
            SharedClientProperties client = controller.GetClientFromUser(user);
            // Returns false without starting a call when the controller finds no client for the
            // user.
            if ((object)user != null && client != null) {
                controller.BeginCall(pttSource, new SharedClientProperties[] { client }, user, transmitAfterDekey, waitForFreeChannel, preAudioData);
                return true;
            }
            return false;
        }
    }

    public class AnalogMissedCall : MissedCall {
        public TurboVUi_Gateway_Client Source { get; private set; }

        public AnalogMissedCall(TurboVUi_Gateway_Client client, AudioHistoryEventV2 audioEvent) : base(audioEvent) {
            Source = client;
        }

        public override bool HasSameSourceAs(MissedCall missedCall) {
            // Analog callers count as the same when their gateway hosts match.
            return missedCall is AnalogMissedCall && (missedCall as AnalogMissedCall).Source.Host.IsEqualTo(Source.Host);
        }

        public override User GetSubscriberListUser() {
            // An analog caller has no subscriber identity, so an unknown-id user carries the
            // gateway name and count.
            User user = User.CreateUnknownId();
            user.name = Source.GatewayName + GetNumberOfCallsFormatted();
            return user;
        }

        public override bool BeginCall(PTTSource pttSource, DispatchController controller, bool transmitAfterDekey, bool waitForFreeChannel, byte[] preAudioData) {
            SharedClientProperties client = SharedClientProperties.GetProperties(Source);
            if (client != null) {
                // The call is aimed at the gateway client, so no real user identity is passed.
                controller.BeginCall(pttSource, new SharedClientProperties[] { client }, User.CreateUnknownId(), transmitAfterDekey, waitForFreeChannel, preAudioData);
                return true;
            }
            return false;
        }
    }
}
