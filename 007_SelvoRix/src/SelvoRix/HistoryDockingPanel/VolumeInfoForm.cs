/*
 * Fills the label table from one PlayerData's audio info, showing each volume stage present and
 * their combined total. The data constructor sets the source, device and speaker text, then sends
 * each VolumeDesc by type to a setter. Each setter enables that row's caption and reveals its
 * hidden value labels, while the mute types write a message beside the total. A second pass
 * multiplies every Volume together into the total percentage.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Shared;

namespace SelvoRix.HistoryDockingPanel
{
    public partial class VolumeInfoForm : Form
    {
        public VolumeInfoForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs playerData and its AudioInfo to be non-null. Chaining to this() creates the
        /// controls before any text is set.
        /// </summary>
        public VolumeInfoForm(PlayerData playerData)
            : this()
        {
            source.Text = playerData.isIntercom ? "Intercom" : "Radio";
            device.Text = playerData.AudioInfo.DeviceName;
            speaker.Text = playerData.AudioInfo.Speaker;

            // If a type appears twice, the later entry overwrites that row. The mute types all
            // share totalVolDesc, so the last one listed wins. Types not handled here only affect
            // the total.
            foreach (var volDesc in playerData.AudioInfo.VolumeDesc)
            {
                if (volDesc.Type == VolumeTypeEnum.Intercom)
                    SetIntercom(playerData, volDesc);
                else if (volDesc.Type == VolumeTypeEnum.TalkGroup)
                    SetChannelResource(playerData, volDesc);
                else if (volDesc.Type == VolumeTypeEnum.Select)
                    SetSelect(playerData, volDesc);
                else if (volDesc.Type == VolumeTypeEnum.Unselect)
                    SetUnselect(playerData, volDesc);
                else if (volDesc.Type == VolumeTypeEnum.Mute1)
                    SetMute("Radio is Muted");
                else if (volDesc.Type == VolumeTypeEnum.Mute2)
                    SetMute("Audio is Paused for 3 sec.");
                else if (volDesc.Type == VolumeTypeEnum.Mute3)
                    SetMute("Audio is Muted");
            }

            // Volumes are multiplied as factors, so 0.5 and 0.8 give 0.4, shown as "40%". An empty
            // list leaves 1.0, shown as "100%". The int cast truncates, so 0.999 shows "99%".
            var vol = 1.0F;
            foreach (var volDesc in playerData.AudioInfo.VolumeDesc)
                vol = vol * volDesc.Volume;
            totalVol.Text = ((int)(vol * 100)).ToString() + "%";
        }

        private void SetIntercom(PlayerData playerData, VolumeDesc volDesc)
        {
            kryptonLabel5.Enabled = true;
            intercomVol.Text = volDesc.VolumeInt.ToString() + "%";
            intercomVol.Visible = true;
        }

        private void SetChannelResource(PlayerData playerData, VolumeDesc volDesc)
        {
            kryptonLabel6.Enabled = true;

            resVol.Text = volDesc.VolumeInt.ToString() + "%";
            resVol.Visible = true;

            resName.Text = volDesc.Info;
            resName.Visible = true;

            // The star matches the "* As Radio" notes on the select and unselect rows.
            if (playerData.isIntercom && playerData.AudioInfo.IntercomUsesRadioVol)
                resName.Text += " *";
        }

        private void SetSelect(PlayerData playerData, VolumeDesc volDesc)
        {
            kryptonLabel7.Enabled = true;

            selVol.Text = volDesc.VolumeInt.ToString() + "%";
            selVol.Visible = true;

            if (playerData.isIntercom && playerData.AudioInfo.IntercomUsesRadioVol)
            {
                selDesc.Text = "* As Radio";
                selDesc.Visible = true;
            }
        }

        private void SetUnselect(PlayerData playerData, VolumeDesc volDesc)
        {
            kryptonLabel8.Enabled = true;

            unselVol.Text = volDesc.VolumeInt.ToString() + "%";
            unselVol.Visible = true;

            if (playerData.isIntercom && playerData.AudioInfo.IntercomUsesRadioVol)
            {
                unselDesc.Text = "* As Radio";
                unselDesc.Visible = true;
            }
        }

        /// <summary>
        /// Writes to the total row; only the mute types call this.
        /// </summary>
        private void SetMute(string msg)
        {
            totalVolDesc.Visible = true;
            totalVolDesc.Text = msg;
        }
    }
}
