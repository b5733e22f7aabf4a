/*
 * Shows dispatch subscribers grouped into Krypton pages, with an "All" page holding every user,
 * and keeps each row's icons and a per-page GPS visibility toggle in step with a user provider.
 * The provider's full status list rebuilds the view in ReloadList, while its change and remove
 * events add, update or drop single items through GetOrCreateSubscriber, UpdateSubscriberItem and
 * RemoveSubscriber. UpdateSubscriberItem picks the availability icon and rebuilds the tagged call,
 * emergency, alert and GPS indicators on the row. Each page carries a GPS button whose tri-state
 * look UpdateGroupButtonSpecs derives from the license and visibility managers, and clicking it
 * pushes one visibility value to every user on that page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using DispatchCore.UserManager;
using GPSHandler;
using TurboVUi;

namespace SelvoRix.UserListDockingPanel {
	 public delegate void AddSubscriberItem(TurboVUiGroupListView sender, SubscriberItem newItem);

	 public class TurboVUiGroupListView : SubscriberGroupListView {
		  /// <summary>
		  /// Tag that marks the per-row GPS check indicator, so it can be found and cleared among
		  /// the item's status icons.
		  /// </summary>
		  public const string GPS_TAG = "gps_visible";

		  /// <summary>
		  /// Remembered so the "All" group can be hidden even before it exists;
		  /// GetOrCreateSubscriber reapplies it whenever it adds an item.
		  /// </summary>
		  private bool showAllGroup = true;
		  private bool showPersistentUsersOnly;
		  public event AddSubscriberItem SubscriberItemAdded;
		  private const string AllGroupName = "All";
		  private SubscriberGPSVisibilityManager gpsVisibilityManager;
		  private IUserProvider userProvider;
		  private GPSLicenseManager gpsLicenseManager;
		  private bool allowSingleClickSelection;

		  /// <summary>
		  /// Tags identifying the indicators this class owns on a row; ClearPredefinedItems removes
		  /// only icons carrying one of these or GPS_TAG, so icons with other tags survive an
		  /// update.
		  /// </summary>
		  private string ReceivingTag = "rxCallTag";
		  private string TransmittingTag = "txCallTag";
		  private string HangtimeTag = "hangtimeTag";
		  private string EmergencyTag = "userEmergencyTag";
		  private string CallAlertTag = "userCallAlertTag";

		  /// <summary>
		  /// The images are assigned before AddButtonSpecs because that call copies GPSVisible into
		  /// the search page's button, and the provider is set last because its setter runs
		  /// ReloadList, which needs the images and handlers already in place.
		  /// </summary>
		  public TurboVUiGroupListView() {
				this.OnGroupCreated += TurboVUiGroupListView_OnGroupCreated;
				this.OnGroupRemoved += TurboVUiGroupListView_OnGroupRemoved;

				UserGroupImage = CommonImages.GetImage(CommonImageEnum.GroupUser);
				UserAvailableImage = CommonImages.GetImage(CommonImageEnum.AvailableUser);
				UserUnavailableImage = CommonImages.GetImage(CommonImageEnum.UnavailableUser);
				MobileAppUserAvailableImage = CommonImages.GetImage(CommonImageEnum.CellPhoneActive);
				MobileAppUserUnavailableImage = CommonImages.GetImage(CommonImageEnum.CellPhoneInactive);
				UserRecieveCallImage = CommonImages.GetImage(CommonImageEnum.ReceiveAudioCall, 21);
				UserTransmitCallImage = CommonImages.GetImage(CommonImageEnum.TransmitAudioCall, 21);
				UserHangtimeImage = CommonImages.GetImage(CommonImageEnum.HangtimeMode, 21);
				UserEmergencyImage = CommonImages.GetImage(CommonImageEnum.ReceiveEmergency, 21);
				UserCallAlertImage = CommonImages.GetImage(CommonImageEnum.CallAlert, 21);

				GPSVisible = CommonImages.GetImage(CommonImageEnum.GPSVisible, 24, Color.FromArgb(50, 50, 50), 0.8f);
				GPSNotVisible = CommonImages.GetImage(CommonImageEnum.GPSInvisible, 24, Color.FromArgb(50, 50, 50), 0.8f);
				GPSVisibleIndeterminate = CommonImages.GetImage(CommonImageEnum.GPSVisibleIndeterminate, 24);

				searchList.OnSubscriberStatusUIClicked += SubscriberListView_OnSubscriberStatusUIClicked;

				AddButtonSpecs(this.searchListPage, this.searchList);

				// Starting with an empty provider means userProvider is never null after
				// construction, which the setter's unsubscribe step and ReloadList rely on.
				UserProvider = new EmptyUserProvider();
		  }

		  /// <summary>
		  /// this() runs first, so an empty reload happens before the list-backed provider replaces
		  /// it and reloads again.
		  /// </summary>
		  public TurboVUiGroupListView(DispatchSubscriberList list) : this() {
				UserProvider = new AllUsersProvider(list);
		  }

		  private bool _showMobileClientsInSubscriberGrid = true;
		  /// <summary>
		  /// Setting this before the "All" group exists only records the value; the group picks it
		  /// up when the first subscriber is added.
		  /// </summary>
		  public bool ShowAllGroup {
				get { return showAllGroup; }
				set {
					 showAllGroup = value;

					 var allGroup = GetGroupByName(AllGroupName);
					 if (allGroup != null) {
						  allGroup.Visible = value;
					 }
				}
		  }

		  public IUserProvider UserProvider {
				get { return userProvider; }
				// Handlers are detached from the old provider before the swap so events from a
				// provider no longer shown can't reach the view and re-assigning the same provider
				// doesn't double-subscribe; the list is then rebuilt from the new provider.
				set {
					 if (value == null) {
						  throw new ArgumentNullException("User provider cannot be null");
					 }
					 if (userProvider != null) {
						  userProvider.OnStatusChange -= userProvider_OnStatusChange;
						  userProvider.OnStatusesChange -= UserProvider_OnStatusesChange;
						  userProvider.OnStatusRemove -= userProvider_OnStatusRemove;
						  userProvider.OnStatusesRemove -= UserProvider_OnStatusesRemove;
					 }
					 userProvider = value;
					 userProvider.OnStatusChange += userProvider_OnStatusChange;
					 userProvider.OnStatusesChange += UserProvider_OnStatusesChange;
					 userProvider.OnStatusRemove += userProvider_OnStatusRemove;
					 userProvider.OnStatusesRemove += UserProvider_OnStatusesRemove;
					 ReloadList();
				}
		  }

		  /// <summary>
		  /// Refreshing the button specs after the base update keeps every page's GPS button in
		  /// step with the groups' current members.
		  /// </summary>
		  protected override void UpdateAllGroups() {
				base.UpdateAllGroups();
				UpdateGroupButtonSpecs();
		  }

		  /// <summary>
		  /// For each page the GPS button is shown only if the visibility manager is set and at
		  /// least one member is GPS licensed; hidden pages keep their previous image and state.
		  /// The tri-state is derived from licensed members only: if members A and B are both
		  /// visible the button is checked with GPSVisible, both hidden gives unchecked with
		  /// GPSNotVisible, and A visible with B hidden breaks out as null, giving the
		  /// indeterminate image unchecked.
		  /// </summary>
		  private void UpdateGroupButtonSpecs() {
				var groups = GetAllGroups();
				foreach (var group in groups) {
					 SubscriberItem[] subscribers = group.SubscriberListView.GetAllSubscribers();
					 bool hasGPSLicense = false;
					 if (GPSVisibilityManager != null) {
						  foreach (var subscriber in subscribers) {
								var user = subscriber.User;
								if (GPSLicenseManager != null && GPSLicenseManager.IsUserLicensed(user)) {
									 hasGPSLicense = true;
									 break;
								}
						  }
					 }
					 SetGPSVisibilitySpecVisible(group.KryptonPage, hasGPSLicense);

					 bool? groupIsVisible = null;
					 // hasGPSLicense can only be true when GPSVisibilityManager was non-null
					 // above, so the IsVisible call below has a manager.
					 if (hasGPSLicense == true) {
						  foreach (var subscriber in subscribers) {
								var user = subscriber.User;
								if (GPSLicenseManager.IsUserLicensed(user)) {
									 bool isVisible = GPSVisibilityManager.IsVisible(user);
									 if (groupIsVisible == null) {
										  groupIsVisible = isVisible;
									 }
									 else if (groupIsVisible.Value != isVisible) {
										  groupIsVisible = null; //indeterminate, there are visible and not visible
										  break;
									 }
								}
						  }
						  ButtonSpecAny gpsButton = GetGPSVisibilitySpec(group.KryptonPage);
						  if (groupIsVisible == true) {
								groupIsVisible = true;
								gpsButton.Checked = ButtonCheckState.Checked;
								gpsButton.Image = GPSVisible;
						  }
						  else if (groupIsVisible == false) {
								groupIsVisible = false;
								gpsButton.Checked = ButtonCheckState.Unchecked;
								gpsButton.Image = GPSNotVisible;
						  }
						  else { //indeterminate
								gpsButton.Image = GPSVisibleIndeterminate;
								gpsButton.Checked = ButtonCheckState.Unchecked;
						  }
					 }
				}
		  }

		  /// <summary>
		  /// Detaches what OnGroupCreated attached so a removed page's list no longer forwards
		  /// clicks or toggles visibility; specs that never had spec_Click attached are unaffected.
		  /// </summary>
		  private void TurboVUiGroupListView_OnGroupRemoved(SubscriberGroup group) {
				group.SubscriberListView.OnSubscriberStatusUIClicked -= SubscriberListView_OnSubscriberStatusUIClicked;
				foreach (var spec in group.KryptonPage.ButtonSpecs) {
					 spec.Click -= spec_Click;
				}
		  }

		  public GPSLicenseManager GPSLicenseManager {
				get { return gpsLicenseManager; }
				// Any assignment, including null, rebuilds the list because licensing decides
				// which rows and pages show GPS controls.
				set {
					 gpsLicenseManager = value;
					 ReloadList();
				}
		  }

		  private void SetGPSVisibilitySpecVisible(KryptonPage page, bool showSpec) {
				GetGPSVisibilitySpec(page).Visible = showSpec;
		  }

		  /// <summary>
		  /// Finds the GPS toggle by its Tag being a SubscriberListView, which AddButtonSpecs sets
		  /// only on that button; returns null for a page that never went through AddButtonSpecs.
		  /// </summary>
		  private ButtonSpecAny GetGPSVisibilitySpec(KryptonPage page) {
				foreach (var spec in page.ButtonSpecs) {
					 if (spec.Tag is SubscriberListView) {
						  return spec;
					 }
				}
				return null;
		  }

		  /// <summary>
		  /// Adds a placeholder spec with an empty image, then the GPS toggle tagged with the
		  /// page's list so spec_Click knows whose subscribers to change; the toggle starts hidden
		  /// until licensing shows it.
		  /// </summary>
		  private void AddButtonSpecs(KryptonPage page, SubscriberListView view) {
				ButtonSpecAny spec = new ButtonSpecAny();
				spec.Enabled = ButtonEnabled.Container;
				spec.Visible = true;
				spec.Image = CommonImages.GetImage(CommonImageEnum.Empty);
				page.ButtonSpecs.Add(spec);

				ButtonSpecHeaderGroup gpsBtn = new ButtonSpecHeaderGroup();
				gpsBtn.Checked = ButtonCheckState.Checked;
				gpsBtn.Tag = view;
				gpsBtn.Image = GPSVisible;
				gpsBtn.Click += spec_Click;
				gpsBtn.Visible = false;
				page.ButtonSpecs.Add(gpsBtn);
		  }

		  public bool AllowSingleClickSelection {
				get { return allowSingleClickSelection; }
				// Applies to existing groups here; groups created later receive the value in
				// TurboVUiGroupListView_OnGroupCreated.
				set {
					 allowSingleClickSelection = value;
					 foreach (SubscriberGroup item in GetAllGroups()) {
						  item.SubscriberListView.AllowSingleClickCheck = value;
					 }
				}
		  }

		  /// <summary>
		  /// Each new group forwards status-icon clicks, inherits the current single-click setting
		  /// and gets its own placeholder and hidden GPS toggle.
		  /// </summary>
		  void TurboVUiGroupListView_OnGroupCreated(SubscriberGroup group) {
				group.SubscriberListView.OnSubscriberStatusUIClicked += SubscriberListView_OnSubscriberStatusUIClicked;
				group.SubscriberListView.AllowSingleClickCheck = AllowSingleClickSelection;

				KryptonPage page = group.KryptonPage;

				AddButtonSpecs(page, group.SubscriberListView);
		  }

		  /// <summary>
		  /// Re-raises clicks from the search list and every group list as one event on this
		  /// control.
		  /// </summary>
		  void SubscriberListView_OnSubscriberStatusUIClicked(SubscriberItem item, IStatusIndicatorUI icon) {
				if (OnSubscriberStatusUIClicked != null) {
					 OnSubscriberStatusUIClicked(item, icon);
				}
		  }

		  public event SubsriberIconClickedDel OnSubscriberStatusUIClicked;

		  /// <summary>
		  /// Sets visibility for every given user in one call, notifies listeners, then runs
		  /// UpdateAllGroups so other pages sharing those users (the "All" page always does)
		  /// recompute their tri-state buttons.
		  /// </summary>
		  private void FireGPSVisibilityChangedFor(SubscriberItem[] subscribers, bool isGPSVisible) {
				var users = new List<TurboVUi.User>();
				foreach (var subscriber in subscribers) {
					 users.Add(subscriber.User);
				}
				GPSVisibilityManager.SetVisibilityForRange(users, isGPSVisible);

				if (OnGPSVisibilityChanged != null) {
					 var args = new GPSVisibilityChanged(users, isGPSVisible);
					 OnGPSVisibilityChanged(this, args);
				}
				UpdateAllGroups();
		  }
		  public event EventHandler<GPSVisibilityChanged> OnGPSVisibilityChanged;

		  /// <summary>
		  /// Uses the toggle's Checked state at click time as the new visibility: checked shows
		  /// GPSVisible and makes every subscriber in the tagged list visible, unchecked does the
		  /// opposite.
		  /// </summary>
		  void spec_Click(object sender, EventArgs e) {
				ButtonSpecAny gpsVisibilitySpec = sender as ButtonSpecAny;
				if (gpsVisibilitySpec != null) {
					 var view = gpsVisibilitySpec.Tag as SubscriberListView;
					 if (view != null) {
						  var isChecked = gpsVisibilitySpec.Checked == ButtonCheckState.Checked;
						  if (isChecked) {
								gpsVisibilitySpec.Image = GPSVisible;
						  }
						  else {
								gpsVisibilitySpec.Image = GPSNotVisible;
						  }
						  var subscribers = view.GetAllSubscribers();
						  FireGPSVisibilityChangedFor(subscribers, isChecked);
					 }
				}
		  }
		  /// <summary>
		  /// Reacts to a single user's visibility change by recomputing all page buttons and
		  /// redrawing that user's row from the provider's current status; a user the provider has
		  /// no status for only gets the button refresh.
		  /// </summary>
		  void gpsVisibilityManager_OnGPSVisibilityChanged(object sender, GPSVisibleChangedEvent e) {
				User user = e.User;
				SubscriberItem item = GetSubscriberItem(user);
				UpdateGroupButtonSpecs();
				DispatchSubscriberStatus status = UserProvider.GetUserStatus(user);
				if (status != null) {
					 UpdateSubscriberItem(item, status);
				}
		  }

		  /// <summary>
		  /// Rebuilds the whole list on every assignment.
		  /// </summary>
		  public bool ShowPersistentUsersOnly {
				get { return showPersistentUsersOnly; }
				set {
					 showPersistentUsersOnly = value;
					 ReloadList();
				}
		  }

		  /// <summary>
		  /// Hidden from the property grid and from designer serialization, so the images set in
		  /// the constructor are not replaced by designer-generated code; the same holds for the
		  /// image properties below.
		  /// </summary>
		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image GPSVisible {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image GPSNotVisible {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image GPSVisibleIndeterminate {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserGroupImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserAvailableImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserUnavailableImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image MobileAppUserAvailableImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image MobileAppUserUnavailableImage {
				get;
				set;
		  }


		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserRecieveCallImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserTransmitCallImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserHangtimeImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserEmergencyImage {
				get;
				set;
		  }

		  [Browsable(false)]
		  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		  public Image UserCallAlertImage {
				get;
				set;
		  }

		  /// <summary>
		  /// Clears everything, recreates an item for each provider status, then refreshes the
		  /// groups and puts "All" first in the order. Any exception during the rebuild is caught
		  /// and discarded, so the view stays as far as the rebuild got.
		  /// </summary>
		  public void ReloadList() {
				try {
					 ClearSubscribersAndGroups();
					 foreach (var status in UserProvider.GetAllUserStatus()) {
						  var item = GetOrCreateSubscriber(status);
						  if (item != null) {
								UpdateSubscriberItem(item, status);
						  }
					 }
					 UpdateAllGroups();
					 GroupOrderList = GetGroupOrder();
				}
				catch (Exception) {
				}
		  }

		  /// <summary>
		  /// Example: a provider order of {"Ops", "Field"} becomes {"All", "Ops", "Field"}.
		  /// </summary>
		  private string[] GetGroupOrder() {
				return (new[] { AllGroupName }).Concat(UserProvider.GetGroupOrder()).ToArray();
		  }


		  /// <summary>
		  /// Status changes are applied only once the control has been created; removals below are
		  /// applied regardless.
		  /// </summary>
		  void userProvider_OnStatusChange(DispatchSubscriberStatus status) {
				if (Created)
				{
					 DoOnStatusChange(status);
				}
		  }

		  void UserProvider_OnStatusesChange(DispatchSubscriberStatus[] statuses) {
				if (Created)
				{
					 for (int i = 0; i < statuses.Length; i++) {
						  DoOnStatusChange(statuses[i]);
					 }
				}
		  }

		  /// <summary>
		  /// Creates the row on first sight of a user, so a change event can also add a subscriber.
		  /// </summary>
		  private void DoOnStatusChange(DispatchSubscriberStatus status) {
				var item = GetOrCreateSubscriber(status);
				if (item != null) {
					 UpdateSubscriberItem(item, status);
				}
		  }

		  void userProvider_OnStatusRemove(User user) {
				DoOnStatusRemove(user);
		  }

		  void UserProvider_OnStatusesRemove(User[] users) {
				for (int i = 0; i < users.Length; i++) {
					 DoOnStatusRemove(users[i]);
				}
		  }

		  /// <summary>
		  /// Users with no row are ignored.
		  /// </summary>
		  private void DoOnStatusRemove(User user) {
				var item = GetSubscriberItem(user);
				if (item != null) {
					 RemoveSubscriber(item);
				}
		  }

		  /// <summary>
		  /// Returns null for a null status or a status without a user. A new item goes into "All"
		  /// first and then into each group named by the status; group membership is set only when
		  /// the item is first created, so later GroupNames changes for an existing user do not
		  /// regroup it.
		  /// </summary>
		  private SubscriberItem GetOrCreateSubscriber(DispatchSubscriberStatus status) {
				if (status != null) {
					 var user = status.User;
					 if (user != null) {
						  var item = GetSubscriberItem(user);
						  if (item == null) {
								item = new SubscriberItem(user);
								AddSubscriber(AllGroupName, item);
								var allGroup = GetGroupByName(AllGroupName);
								allGroup.Visible = showAllGroup;
								ButtonSpecAny gpsVisibilitySpec = GetGPSVisibilitySpec(allGroup.KryptonPage);
								// Turns the "All" page's GPS toggle on as soon as a licensed user
								// or a mobile client arrives; it is not turned off here.
								if (!gpsVisibilitySpec.Visible && GPSLicenseManager != null) {
									 if (GPSLicenseManager.IsUserLicensed(item.User) || (_showMobileClientsInSubscriberGrid && user.isClient)) {
										  gpsVisibilitySpec.Visible = true;
									 }
								}
								foreach (var statusGroupName in status.GroupNames) {
									 AddSubscriber(statusGroupName, item);
								}
								OnSubscriberItemAdded(item);
						  }
						  return item;
					 }
				}
				return null;
		  }

		  protected void OnSubscriberItemAdded(SubscriberItem item) {
				if (SubscriberItemAdded != null) {
					 SubscriberItemAdded(this, item);
				}
		  }

		  /// <summary>
		  /// The old manager's handler is removed before the swap; only a non-null manager triggers
		  /// a reload, so clearing it leaves the current rows as they are.
		  /// </summary>
		  public SubscriberGPSVisibilityManager GPSVisibilityManager {
				get { return gpsVisibilityManager; }
				set {
					 if (gpsVisibilityManager != null) {
						  gpsVisibilityManager.OnGPSVisibilityChanged -= gpsVisibilityManager_OnGPSVisibilityChanged;
					 }
					 gpsVisibilityManager = value;
					 if (gpsVisibilityManager != null) {
						  gpsVisibilityManager.OnGPSVisibilityChanged += gpsVisibilityManager_OnGPSVisibilityChanged;

						  ReloadList();
					 }
				}
		  }

		  /// <summary>
		  /// Only string tags are compared; icons with other tag types never match.
		  /// </summary>
		  private bool ContainsIndicatorWithTag(string tag, IEnumerable<IStatusIndicatorUI> collection) {
				foreach (var item in collection) {
					 AbstractStatusIcon statusIcon = item as AbstractStatusIcon;
					 if (statusIcon.Tag is string) {
						  var stringTag = (string)statusIcon.Tag;
						  if (tag == stringTag) {
								return true;
						  }
					 }
				}
				return false;
		  }

		  private bool IsGPSLicensed(User user) {
				return GPSLicenseManager != null && GPSLicenseManager.IsUserLicensed(user);
		  }

		  /// <summary>
		  /// Snapshots the matches with ToArray before removing, since removing from the list while
		  /// enumerating the query would invalidate the enumeration.
		  /// </summary>
		  private void ClearPredefinedItems(List<IStatusIndicatorUI> icons) {
				var predefinedTags = new[] { ReceivingTag, TransmittingTag, HangtimeTag, EmergencyTag, CallAlertTag, GPS_TAG };
				foreach (var item in icons.Where(s => predefinedTags.Contains<object>(s.Tag)).ToArray()) {
					 icons.Remove(item);
				}
		  }

		  /// <summary>
		  /// Guards UpdateSubscriberItem so two updates can't interleave their clear-and-insert on
		  /// the same icon list.
		  /// </summary>
		  private Object updateItemLock = new Object();
		  private void UpdateSubscriberItem(SubscriberItem item, DispatchSubscriberStatus status) {
				lock (updateItemLock) {
					 var user = status.User;
					 if (user != null) {
						  item.User.name = status.User.name;
					 }
					 // Groups get Availability -1 and the group image; users get 0 when available
					 // and 1 when not, with separate images for mobile clients and other users.
					 if (item.User.isGroup) {
						  item.Availability = -1;
						  item.Icon = new StatusIndicatorImage(UserGroupImage);
					 }
					 else {
						  item.Availability = status.IsAvailable ? 0 : 1;
						  if (item.User.isClient) {
								if (status.IsAvailable) {
									 item.Icon = new StatusIndicatorImage(MobileAppUserAvailableImage);
								}
								else {
									 item.Icon = new StatusIndicatorImage(MobileAppUserUnavailableImage);
								}
						  }
						  else {
								if (status.IsAvailable) {
									 item.Icon = new StatusIndicatorImage(UserAvailableImage);
								}
								else {
									 item.Icon = new StatusIndicatorImage(UserUnavailableImage);
								}
						  }
					 }

					 // Old owned indicators are cleared first so flags that turned off disappear;
					 // only one of receiving, transmitting or hangtime is shown, with receiving
					 // taking precedence.
					 ClearPredefinedItems(item.StatusIcons);
					 List<IStatusIndicatorUI> images = new List<IStatusIndicatorUI>();
					 if (status.IsReceiving) {
						  var statusImage = new StatusIndicatorImage(UserRecieveCallImage);
						  statusImage.Tag = ReceivingTag;
						  statusImage.RenderOrder = 1;
						  images.Add(statusImage);
					 }
					 else if (status.IsTransmitting) {
						  var statusImage = new StatusIndicatorImage(UserTransmitCallImage);
						  statusImage.Tag = TransmittingTag;
						  statusImage.RenderOrder = 2;
						  images.Add(statusImage);
					 }
					 else if (status.IsHangtime) {
						  var statusImage = new StatusIndicatorImage(UserHangtimeImage);
						  statusImage.Tag = HangtimeTag;
						  statusImage.RenderOrder = 3;
						  images.Add(statusImage);
					 }
					 // Emergency and call alert are independent of the call state: a user
					 // receiving during an emergency gets two icons, RenderOrder 1 and 4.
					 if (status.HasEmergency) {
						  var statusImage = new StatusIndicatorImage(UserEmergencyImage);
						  statusImage.RenderOrder = 4;
						  statusImage.Tag = EmergencyTag;
						  images.Add(statusImage);
					 }
					 if (status.HasCallAlert) {
						  var statusImage = new StatusIndicatorImage(UserCallAlertImage);
						  statusImage.RenderOrder = 5;
						  statusImage.Tag = CallAlertTag;
						  images.Add(statusImage);
					 }

					 bool displayGPSButton = false;
					 // Licensed non-group radios get the GPS toggle, but for mobile clients the
					 // coordinates decide and override the license result: exactly 0,0 counts as
					 // no position, while latitude 0 with longitude 12.5 still shows it.
					 if (GPSVisibilityManager != null) {
						  if (!user.isGroup && user.isMototrboRadio && IsGPSLicensed(user)) {
								displayGPSButton = true;
						  }
						  if (_showMobileClientsInSubscriberGrid && item.User.isClient) {
								if (status.Latitude == 0 && status.Longitude == 0) {
									 displayGPSButton = false;
								}
								else {
									 displayGPSButton = true;
								}
						  }
					 }

					 if (displayGPSButton && !ContainsIndicatorWithTag(GPS_TAG, item.StatusIcons)) {
						  bool isVisible = GPSVisibilityManager.IsVisible(item.User);
						  var checkStatus = new CheckStatusIndicatorUI(GPSVisible, GPSNotVisible, isVisible);
						  checkStatus.RenderOrder = 0;
						  checkStatus.Tag = GPS_TAG;
						  images.Add(checkStatus);
					 }

					 // Inserting at index 0 places the owned indicators ahead of any other icons
					 // already on the row.
					 item.StatusIcons.InsertRange(0, images);
				}
				// Refresh runs outside the lock, after the icon list is complete.
				item.Refresh();
		  }
	 }
}
