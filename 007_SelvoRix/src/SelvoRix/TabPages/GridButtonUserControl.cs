/*
 * Shows one dispatch user or group as a push-to-talk button whose icon, colour, text and menu
 * follow that user's live state. The constructor subscribes to the controller's status,
 * missed-call and history events. Each handler ignores events for other users and stores the
 * latest data in the status, missedCallObj and mostRecentAudio fields. UpdateDisplay then redraws
 * everything from those fields. Pressing the left mouse button starts a call and releasing any
 * button ends it. Dispose removes the same four subscriptions.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using DispatchCore;
using DispatchCore.UserManager;
using Shared;
using TurboVUi;

namespace SelvoRix.TabPages
{
	public class GridButtonUserControl : UserControl
	{
		private DispatchController dispatchController;
		/// <summary>
		/// The user this button stands for; every event handler compares incoming users against it
		/// to drop events meant for other buttons.
		/// </summary>
		private User userStatus;
        private GPSDisplay.GPSForm mapViewer;

		private ContextMenuStrip userMenu;
		/// <summary>
		/// Latest status for this user, replaced whenever a matching status-change event arrives.
		/// </summary>
		private DispatchSubscriberStatus status;
		/// <summary>
		/// Holds the current missed-call count for this user; it drives the text prefix, the yellow
		/// flashing and the cancel menu item.
		/// </summary>
		private MissedCall missedCallObj;
        /// <summary>
        /// Last request-direction audio event for this user; null until one arrives, which keeps
        /// the play menu item disabled.
        /// </summary>
        private AudioHistoryEventV2 mostRecentAudio;

		ToolStripMenuItem playRecentAudioItem;
		ToolStripMenuItem cancelMissedCallsItem;
		ToolStripMenuItem viewOnMapItem;
		ToolStripMenuItem callAlertItem;
		ToolStripMenuItem checkRadioItem;

		private System.Resources.ResourceManager globalResources;

		/// <summary>
		/// Set from outside through SetFlashState; while calls are missed, it switches the button
		/// between yellow and no colour.
		/// </summary>
		private bool flash;

		private IContainer components;
		private KryptonButton pttKryptonButton;

		/// <summary>
		/// Builds only the button, with no controller, status or subscriptions.
		/// </summary>
		public GridButtonUserControl()
		{
			InitializeComponent();
		}

		public GridButtonUserControl(User user, DispatchController dispatchController)
		{
			InitializeComponent();
			

			// Resources come from the assembly that holds UserControlBase, not from this control's
			// assembly.
			string assemblyname = typeof(UserControlBase).Assembly.GetName().Name;
			globalResources = new System.Resources.ResourceManager(assemblyname + ".Properties.Resources", typeof(UserControlBase).Assembly);
			this.userStatus = user;
			this.dispatchController = dispatchController;

			// These four subscriptions must match the four removals in Dispose, or the controller
			// keeps calling into a disposed control.
			dispatchController.DispatchUserList.OnStatusChange += DispatchUserList_OnStatusChange;
			dispatchController.DispatchUserList.OnStatusesChange += DispatchUserList_OnStatusesChange;
			dispatchController.MissedCallManager.OnListItemChange += MissedCallManager_OnListItemChange;
            dispatchController.OnDispatchHistoryEventV2 += DispatchController_OnDispatchHistoryEventV2;
			pttKryptonButton.StateCommon.Back.ImageStyle = PaletteImageStyle.Stretch;

			status = dispatchController.DispatchUserList.GetUserStatus(userStatus);
			// A reset placeholder so NumerberOfCalls can be read before any missed-call event for
			// this user arrives.
			missedCallObj = new DigitalMissedCall(status.User, null);
			missedCallObj.Reset();

			Image PlayIcon = (Image)globalResources.GetObject("PlayIcon");
			Image remove_ico = (Image)globalResources.GetObject("remove_ico");
			Image AlertUserIcon = (Image)globalResources.GetObject("AlertUserIcon");
			Image OpenMapIcon = (Image)globalResources.GetObject("OpenMapIcon");
			Image MessageIcon = (Image)globalResources.GetObject("MessageIcon");

			// The items are created for groups too, but they are placed in a menu only for
			// non-groups.
			playRecentAudioItem = new ToolStripMenuItem("Play most recent audio", PlayIcon, userMenuPlayRecentAudioItem_Clicked);
			cancelMissedCallsItem = new ToolStripMenuItem("Cancel missed calls", remove_ico, userMenuCancelMissedCallsItemItem_Clicked);
			viewOnMapItem = new ToolStripMenuItem("Show on map", OpenMapIcon, userMenuViewOnMapItemItem_Clicked);
			callAlertItem = new ToolStripMenuItem("Call Alert", AlertUserIcon, userMenuCallAlertItemItem_Clicked);
			checkRadioItem = new ToolStripMenuItem("Radio Check", MessageIcon, userMenuCheckRadioItem_Clicked);

			if (!status.User.isGroup) //Groups do not get a context menu
			{
				userMenu = new ContextMenuStrip();
				userMenu.Items.Add(playRecentAudioItem);
				userMenu.Items.Add(cancelMissedCallsItem);
				userMenu.Items.Add(viewOnMapItem);
				userMenu.Items.Add(callAlertItem);
				userMenu.Items.Add(checkRadioItem);

                // The menu is set on both the button and the control, so a right-click on either
                // shows it.
                pttKryptonButton.ContextMenuStrip = userMenu;
				this.ContextMenuStrip = userMenu;
			}

			//lbl's
			pttKryptonButton.StateCommon.Content.ShortText.TextH = PaletteRelativeAlign.Center;
			// The short text is centred, the long text sits at the bottom and the image sits at
			// the top.
			pttKryptonButton.StateCommon.Content.ShortText.TextV = PaletteRelativeAlign.Center;
			pttKryptonButton.StateCommon.Content.LongText.TextH = PaletteRelativeAlign.Center;
			pttKryptonButton.StateCommon.Content.LongText.TextV = PaletteRelativeAlign.Far;
			pttKryptonButton.StateCommon.Content.Image.ImageH = PaletteRelativeAlign.Center;
			pttKryptonButton.StateCommon.Content.Image.ImageV = PaletteRelativeAlign.Near;

		}

		private void userMenuPlayRecentAudioItem_Clicked(object sender, EventArgs e)
		{
			PlayRecentAudio();
		}

		private void userMenuCancelMissedCallsItemItem_Clicked(object sender, EventArgs e)
		{
			CancelMissedCalls();
		}

		private void userMenuViewOnMapItemItem_Clicked(object sender, EventArgs e)
		{
			ShowGPSWindow(status);
		}

		private void userMenuCallAlertItemItem_Clicked(object sender, EventArgs e)
		{
			// The alert targets only the single client that GetClientFromUser returns for this
			// user.
			dispatchController.CallAlert(userStatus, new SharedClientProperties[] { dispatchController.GetClientFromUser(userStatus) });
		}

		private void userMenuCheckRadioItem_Clicked(object sender, EventArgs e)
		{
			dispatchController.RadioCheck(userStatus, new SharedClientProperties[] { dispatchController.GetClientFromUser(userStatus) });
		}

        private void DispatchController_OnDispatchHistoryEventV2(TurboVUi_Gateway_Client client, HistoryEventV2 historyEvent, DBManagerLib.DBObject dbObject)
        {
			// Only audio events for this user and in the request direction are kept. No redraw
			// follows, so the play item's enabled state catches up on the next UpdateDisplay.
			if (historyEvent is AudioHistoryEventV2 && historyEvent.user.Equals(userStatus))
			{
				var audioHistoryEvent = (AudioHistoryEventV2)historyEvent;
				if (audioHistoryEvent.audio_dir == AUDIOEVENT_DIR.request)
				{
					mostRecentAudio = (AudioHistoryEventV2)historyEvent;
				}
			}
		}

        /// <summary>
        /// Returns the missed call's audio event when it belongs to this user and its audio file
        /// exists; otherwise it returns null.
        /// </summary>
        private AudioHistoryEventV2 GetSelectedAudioEventIfFileExists(MissedCall obj)
        {
            if (obj.AudioEvent.user.IsEqualTo(userStatus))
            {
                AudioHistoryEventV2 audioEvent = obj.AudioEvent;
                if (audioEvent != null && dispatchController.DoesAudioFileExistForEvent(audioEvent))
                {
                    return audioEvent;
                }
            }
            return null;
        }

		private void MissedCallManager_OnListItemChange(MissedCall obj)
		{
			// Only digital missed calls for this user replace missedCallObj and trigger a redraw.
			if (obj is DigitalMissedCall)
			{
				if (obj.AudioEvent.user.IsEqualTo(userStatus))
				{
					missedCallObj = obj;
					UpdateDisplay();
				}
			}
		}

		private void DispatchUserList_OnStatusChange(DispatchSubscriberStatus status)
		{
			DoOnStatusChange(status);
		}

		private void DispatchUserList_OnStatusesChange(DispatchSubscriberStatus[] statuses)
		{
			// Each matching status in a batch triggers its own UpdateDisplay.
			foreach (DispatchSubscriberStatus status in statuses)
			{
				DoOnStatusChange(status);
			}
		}

		private void DoOnStatusChange(DispatchSubscriberStatus status)
		{
			if (status.User.IsEqualTo(userStatus))
			{
				this.status = status;
				UpdateDisplay();
			}
		}

		private void SetButtonColor(Color color)
		{
			// Colours are set on both the common and the default-override palettes, so the colour
			// shows whether or not the button is the default button.
			pttKryptonButton.StateCommon.Back.Color1 = pttKryptonButton.StateCommon.Back.Color2 = color;
			pttKryptonButton.OverrideDefault.Back.Color1 = pttKryptonButton.OverrideDefault.Back.Color2 = color;
		}

		private void UpdateDisplay()
		{
			// All four updates run through UIHandler.Instance.Invoke, so event handlers can call
			// this method whatever thread raised them.
			UIHandler.Instance.Invoke(new MethodInvoker(() => { UpdateButtonIcon(); UpdateButtonColor(); UpdateButtonText(); UpdateButtonMenuItems(); }));
		}

		private void UpdateButtonMenuItems()
		{
			if (!status.User.isGroup)
			{
				// A position of exactly 0,0 counts as no position and disables the map item.
				this.viewOnMapItem.Enabled = !(status.Latitude == 0F && status.Longitude == 0F);

				if (missedCallObj.NumerberOfCalls > 0)
				{
					cancelMissedCallsItem.Enabled = true;
				}
				else
				{
					cancelMissedCallsItem.Enabled = false;
				}

                if (mostRecentAudio != null)
                {
                    playRecentAudioItem.Enabled = true;
                }
                else
                {
                    playRecentAudioItem.Enabled = false;
                }
            }
		}

		private void UpdateButtonIcon()
		{
			// The checks run in priority order. A group that is receiving shows the receive icon,
			// not the group icon. The final IsAvailable == false branch covers every status left,
			// so an image is always set.
			int size = 20;

			if 		(status.IsTransmitting)				pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.TransmitAudioCall, size);
			else if (status.IsReceiving)				pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.ReceiveAudioCall, size);
			else if (status.IsHangtime)					pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.HangtimeMode, size);
			else if (status.User.isGroup)				pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.GroupUser, size);
			else if (status.HasEmergency)				pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.ReceiveEmergency, size);
			else if (status.IsAvailable)				pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.AvailableUser, size);
			else if (status.IsAvailable == false)		pttKryptonButton.Values.Image = CommonImages.GetImage(CommonImageEnum.UnavailableUser, size);
		}

        /// <summary>
        /// Unlike UpdateDisplay, this sets the colour directly on the caller's thread.
        /// </summary>
        public void SetFlashState(bool flash)
        {
            this.flash = flash;
            UpdateButtonColor();
        }

		private void UpdateButtonColor()
		{
			// Transmitting wins over receiving, which wins over missed calls. For example, with 2
			// missed calls and no call active, flash true clears the colour and flash false shows
			// yellow.
			if (status.IsTransmitting)
			{
				SetButtonColor(Color.Red);
				return;
			}
			else if (status.IsReceiving)
			{
				SetButtonColor(Color.LawnGreen);
				return;
			}
            else if (missedCallObj.NumerberOfCalls > 0)
            {
                if (flash)
                {
                    SetButtonColor(Color.Empty);
                }
                else
                {
                    SetButtonColor(Color.Yellow);
                }
            }
            else
            {
                SetButtonColor(Color.Empty);
            }
        }

		private void UpdateButtonText()
		{
			if (missedCallObj.NumerberOfCalls > 0)
			{
				// For example, 3 missed calls give "(3) " followed by the user's display string.
				this.pttKryptonButton.Values.Text = "(" + missedCallObj.NumerberOfCalls.ToString() + ") " + userStatus.ToDisplayString();
			}
			else
			{
				this.pttKryptonButton.Text = userStatus.ToDisplayString();
			}
		}

		private void GridButtonUserControl_Load(object sender, EventArgs e)
		{
			UpdateDisplay();
		}

		private void PlayRecentAudio()
		{
			// The missing-event case and the missing-file case get separate messages.
			if (mostRecentAudio != null)
			{
                if (dispatchController.DoesAudioFileExistForEvent(mostRecentAudio))
                {
                    PlayAudioForm.Show(this, dispatchController, mostRecentAudio);
                }
                else
				{
                    MessageBox.Show("Error playing audio.  Audio file does not exist.");
                }
			}
			else
			{
                MessageBox.Show("No recent audio.");
            }
		}

		private void CancelMissedCalls()
		{
			// The button's count and colour change only when MissedCallManager_OnListItemChange
			// later receives an updated entry for this user.
			dispatchController.MissedCallManager.RemoveMissedCall(userStatus);
		}

		private void QueueRadio()
		{
			pttKryptonButton.Refresh();
		}

		private void pttKryptonButton_MouseDown(object sender, MouseEventArgs e)
		{
			// Only the left button starts a call; the right button is left free for the context
			// menu.
			if (e.Button == MouseButtons.Left)
			{
				SharedClientProperties client = dispatchController.GetClientFromUser(userStatus);
				// When no client maps to this user, nothing happens.
				if (client != null)
				{
					dispatchController.BeginCall(PTTSource.Other, client, userStatus);
				}
			}
		}

		private void pttKryptonButton_MouseUp(object sender, MouseEventArgs e)
		{
			// Ends the call on release of any mouse button, without checking whether this button
			// started one.
			dispatchController.EndCall();
		}

		private void ShowGPSWindow(DispatchSubscriberStatus status)
		{
			UIHandler.Instance.Invoke(new MethodInvoker(() =>
				{
                    // Without the GPS licence option, choosing the menu item does nothing.
                    if (this.dispatchController.GetLicense().GPSOption == true)
                    {
                        // One map window is reused and rebuilt only after it has been disposed.
                        // The report handler is attached only on creation, so it is never
                        // subscribed twice.
                        if (mapViewer == null || mapViewer.IsDisposed)
                        {
                            mapViewer = new GPSDisplay.GPSForm(this.dispatchController);
                            mapViewer.OnReportRequest += mapViewer_OnReportRequest;
                        }
                        mapViewer.LoadOverlays();

                        // A minimized window is restored before Show so the centred user is
                        // visible.
                        if (mapViewer.WindowState == FormWindowState.Minimized)
                            mapViewer.WindowState = FormWindowState.Normal;

                        mapViewer.Show();
                        // Centring and selecting happen after Show, on the window that is now
                        // displayed.
                        mapViewer.CenterUser(userStatus);
                        mapViewer.SelectUser(userStatus);
                        mapViewer.Focus();
                    }
				}));
		}

		void mapViewer_OnReportRequest(GPSDisplay.QuickReport reportType, int hours)
		{
			// Runs the report type and hour range passed up from the map window.
			QuickReportBuilder quickBuilder = new QuickReportBuilder(dispatchController);
			quickBuilder.RunReport(reportType, hours);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			// Detaches from the controller so it stops holding and calling this control after
			// disposal.
			if (disposing && dispatchController != null)
			{
				dispatchController.DispatchUserList.OnStatusChange -= DispatchUserList_OnStatusChange;
				dispatchController.DispatchUserList.OnStatusesChange -= DispatchUserList_OnStatusesChange;
				dispatchController.MissedCallManager.OnListItemChange -= MissedCallManager_OnListItemChange;
				dispatchController.OnDispatchHistoryEventV2 -= DispatchController_OnDispatchHistoryEventV2;
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Places an 88×57 button at 3,3 inside the 94×63 control and wires the mouse-down,
		/// mouse-up and Load handlers that drive calls and the first redraw.
		/// </summary>
		private void InitializeComponent()
		{
			this.pttKryptonButton = new KryptonButton();
			this.SuspendLayout();
			//
			// pttKryptonButton
			//
			this.pttKryptonButton.Location = new Point(3, 3);
			this.pttKryptonButton.Name = "pttKryptonButton";
			this.pttKryptonButton.OverrideDefault.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.OverrideDefault.Content.Image.Transparency = -1F;
			this.pttKryptonButton.OverrideFocus.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.OverrideFocus.Content.Image.Transparency = -1F;
			this.pttKryptonButton.Size = new Size(88, 57);
			this.pttKryptonButton.StateCommon.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.StateCommon.Content.Image.Transparency = -1F;
			this.pttKryptonButton.StateCommon.Content.Padding = new Padding(0);
			this.pttKryptonButton.StateDisabled.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.StateDisabled.Content.Image.Transparency = -1F;
			this.pttKryptonButton.StateNormal.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.StateNormal.Content.Image.Transparency = -1F;
			this.pttKryptonButton.StatePressed.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.StatePressed.Content.Image.Transparency = -1F;
			this.pttKryptonButton.StateTracking.Content.Image.Effect = PaletteImageEffect.Inherit;
			this.pttKryptonButton.StateTracking.Content.Image.Transparency = -1F;
			this.pttKryptonButton.TabIndex = 0;
			this.pttKryptonButton.Values.Text = "pttKryptonButton";
			this.pttKryptonButton.MouseDown += new MouseEventHandler(this.pttKryptonButton_MouseDown);
			this.pttKryptonButton.MouseUp += new MouseEventHandler(this.pttKryptonButton_MouseUp);
			//
			// GridButtonUserControl
			//
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.pttKryptonButton);
			this.Name = "GridButtonUserControl";
			this.Size = new Size(94, 63);
			this.Load += new EventHandler(this.GridButtonUserControl_Load);
			this.ResumeLayout(false);
		}
	}
}
