/*
 * Recognizes calls from configured callbox radios and acts on them. StartAudioEvent matches the
 * caller's radio id against Callboxes. It then processes the call at once, or, when IgnoreCallTime
 * is positive, adds it to an expirable dictionary with that time and processes it from the expiry
 * handler. EndAudioEvent drops a call still in the dictionary. Processing starts an Avigilon alarm
 * in the background when the callbox names one, then raises OnValidCallboxCall.
 */
using System;
using System.Linq;
using Shared;
using SelvoRix;
using FileLogLib;

namespace DispatchCore
{
	public class CallboxManager
	{
        private ExpirableDictionary<TurboVUi.AudioID, Tuple<TurboVUi.TurboVUi_Gateway_Client, TurboVUi.AudioHistoryEventV2, Callbox>> dict;
        private Avigilon avigilon;
        public event Action<TurboVUi.TurboVUi_Gateway_Client, TurboVUi.AudioHistoryEventV2, Callbox> OnValidCallboxCall;
        private Callbox[] callboxes = new Callbox[0];

        /// <summary>
        /// The default of zero processes every callbox call as soon as it starts.
        /// </summary>
        public TimeSpan IgnoreCallTime { get; set; } = TimeSpan.FromSeconds(0);

		public CallboxManager(Avigilon avigilon)
		{
            this.avigilon = avigilon;
            this.dict = new ExpirableDictionary<TurboVUi.AudioID, Tuple<TurboVUi.TurboVUi_Gateway_Client, TurboVUi.AudioHistoryEventV2, Callbox>>();
            this.dict.OnItemExpired += Dict_OnItemExpired;
        }

        public Callbox[] Callboxes
        {
            get
            {
                return this.callboxes;
            }

            set
            {
                // Null becomes an empty array, so the lookups below never meet a null list.
                if (value == null)
                {
                    this.callboxes = new Callbox[0];
                    return;
                }

                this.callboxes = value;
            }
        }

        public bool IsCallBox(ulong id)
        {
            return this.Callboxes.Any(c => c.RadioId == id);
        }

        public bool StartAudioEvent(TurboVUi.TurboVUi_Gateway_Client client, TurboVUi.AudioHistoryEventV2 audioEvent)
        {
            var radioId = audioEvent.user.id;
            // If radio ids repeat, the first matching callbox in the array is used.
            var callbox = this.Callboxes.FirstOrDefault(c => c.RadioId == radioId);
            if (callbox == null)
            {
                return false;
            }


            FileLog.Debug("Received Callbox ID: radio ID = " + radioId);

            if (IgnoreCallTime.TotalMilliseconds > 0)
            {
                // The tuple carries everything processing needs, because the expiry handler
                // receives only the key and this value.
                this.dict.AddItem(audioEvent.audio_id, new Tuple<TurboVUi.TurboVUi_Gateway_Client, TurboVUi.AudioHistoryEventV2, Callbox>(client, audioEvent, callbox), IgnoreCallTime);
            }
            else
            {
                ProcessCallboxCallStart(client, audioEvent, callbox);
            }

            // True means the radio is a callbox, even when processing is deferred or later
            // dropped.
            return true;
        }

        private void Dict_OnItemExpired(TurboVUi.AudioID key, Tuple<TurboVUi.TurboVUi_Gateway_Client, TurboVUi.AudioHistoryEventV2, Callbox> value, ref bool remove)
        {
            ProcessCallboxCallStart(value.Item1, value.Item2, value.Item3);
        }

        private void ProcessCallboxCallStart(TurboVUi.TurboVUi_Gateway_Client client, TurboVUi.AudioHistoryEventV2 audioEvent, Callbox callbox)
        {
            if (callbox == null)
            {
                FileLog.Error("ProcessCallboxCallStart() Should never get here.");
                return;
            }

            FileLog.Debug("Processing callbox call: radioid = " + callbox.RadioId);

            if (!string.IsNullOrEmpty(callbox.AvigilonAlarmName))
            {
                // The alarm runs on a pool task so its login and HTTP requests do not hold up the
                // caller or delay OnValidCallboxCall.
                System.Threading.Tasks.Task.Run(() =>
                {
                    this.TriggerAvigilonAlarm(callbox);
                });
            }

            if (this.OnValidCallboxCall != null)
            {
                this.OnValidCallboxCall.Invoke(client, audioEvent, callbox);
            }
        }

        private void TriggerAvigilonAlarm(Callbox callbox)
        {
            FileLog.Debug($"Triggering Avigilon alarm: radioid = {callbox.RadioId}, alarmName = {callbox.AvigilonAlarmName}, alarmNote = {callbox.AvigilonAlarmNote}");
            try
            {
                // Each alarm opens its own session and logs out in finally, whether or not the
                // trigger succeeded. Every error is only logged, so a failed alarm never reaches
                // the caller.
                this.avigilon.Login();

                Alarm alarm = this.avigilon.FindAlarmByName(callbox.AvigilonAlarmName);
                if (alarm == null)
                {
                    throw new Exception("AlarmName could not be found on Avigilon Server: " + callbox.AvigilonAlarmName);
                }

                this.avigilon.TriggerAlarm(alarm, callbox.AvigilonAlarmNote);
            }
            catch (Exception e)
            {
                FileLog.Error("TriggerAvigilonAlarm error: " + e.Message);
            }
            finally
            {
                try
                {
                    this.avigilon.Logout();
                }
                catch (Exception e)
                {
                    FileLog.Error("Avigilon Logout error: " + e.Message);
                }
            }
        }

        public void EndAudioEvent(TurboVUi.TurboVUi_Gateway_Client client, TurboVUi.AudioHistoryEventV2 audioEvent)
        {
            // Only deferred calls are in the dictionary. With IgnoreCallTime at zero nothing is
            // added, so this does nothing.
            if (this.dict.ContainsKey(audioEvent.audio_id))
            {
                FileLog.Debug("Ignoring callbox call because it was shorter than the IgnoreCallTime setting: radioId = " + audioEvent.user.id);
                this.dict.RemoveItem(audioEvent.audio_id);
            }
        }
    }
}
