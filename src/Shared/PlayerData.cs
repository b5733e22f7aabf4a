using System.Collections.Generic;

namespace Shared
{
    /// <summary>
    /// What plays a call: whether it is an intercom call, and the audio path it takes.
    /// </summary>
    public class PlayerData
    {
        public bool isIntercom;
        public AudioInfo AudioInfo = new AudioInfo();
    }

    /// <summary>
    /// The device and speaker a call plays on, and the volume stages it passes through.
    /// </summary>
    public class AudioInfo
    {
        public string DeviceName = "";
        public string Speaker = "";
        public bool IntercomUsesRadioVol;
        public List<VolumeDesc> VolumeDesc = new List<VolumeDesc>();
    }

    /// <summary>
    /// One volume stage: its kind, its level (0 to 1) and what it belongs to.
    /// </summary>
    public class VolumeDesc
    {
        public VolumeTypeEnum Type;
        public float Volume = 1.0f;
        public string Info = "";

        /// <summary>
        /// The level in percent.
        /// </summary>
        public int VolumeInt
        {
            get { return (int)(Volume * 100); }
        }
    }

    public enum VolumeTypeEnum
    {
        Intercom,
        TalkGroup,
        Select,
        Unselect,
        Mute1,
        Mute2,
        Mute3
    }
}
