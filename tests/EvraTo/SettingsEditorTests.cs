/*
 * Drives the dispatch console's settings dialog and several of its other menu windows through
 * their real WinForms controls on a FormThread, then checks the settings objects, the controller
 * or the files written. UI work runs inside window.Invoke on the form's thread. Clicks that open a
 * modal question are posted with BeginInvoke, which leaves the test thread free to answer through
 * window.Answer. The helpers build on one another: OpenSettings yields the dialog, Editor finds
 * its tree editor, and ShowNode, RunMenuItem and EditLabel act on that tree's nodes and pages.
 * Most tests end by waiting for the dialog to be disposed after Save or Cancel and only then read
 * the results.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using SelvoRix;
using SettingsEditor;
using Xunit;

namespace Tests.EvraTo
{
    /// <summary>
    /// The settings dialog as Config > Layout Preferences and Config > Contacts open it.
    /// </summary>
    public partial class DispatchConsoleTests
    {
        /// <summary>
        /// Clicks the console's menu item and returns the SettingsEditorForm that WaitForForm
        /// reports once the click has opened it.
        /// </summary>
        private static SettingsEditorForm OpenSettings(FormThread window, string menuItem)
        {
            ClickMenu(window, menuItem);
            return window.WaitForForm<SettingsEditorForm>();
        }

        private static SettingsEditorControl Editor(SettingsEditorForm dialog)
        {
            // Find searches all child levels because of the true argument, and index 0 takes the
            // first match. If the dialog has no control named settingsEditor, the lookup throws.
            return (SettingsEditorControl)dialog.Controls.Find("settingsEditor", true)[0];
        }

        private static IEnumerable<TreeNode> AllNodes(TreeNodeCollection nodes)
        {
            // Flattens the tree depth first, each node ahead of its children. For A with child B,
            // which has child C, followed by D, the order is A, B, C, D. Callers can therefore
            // match nodes at any depth.
            return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(AllNodes(n.Nodes)));
        }

        /// <summary>
        /// Selects the node with this text, as a click in the tree does, and returns its page.
        /// </summary>
        private static Control ShowNode(FormThread window, SettingsEditorForm dialog, string text)
        {
            return window.Invoke(() =>
            {
                // Last is used rather than First, so when several nodes share the text, the one
                // latest in that depth-first order wins. The cast throws if that node is not a
                // SettingsTreeNode.
                SettingsEditor.SettingsTreeNode node = (SettingsEditor.SettingsTreeNode)AllNodes(Editor(dialog).Nodes).Last(n => n.Text == text);
                Editor(dialog).SelectedTreeNode = node;
                return node.GetSettingsControl();
            });
        }

        /// <summary>
        /// Presses the button of the selected node's menu item; returns the text of the node that
        /// is selected then.
        /// </summary>
        private static string RunMenuItem(FormThread window, SettingsEditorForm dialog, string item)
        {
            return window.Invoke(() =>
            {
                // Takes the first button anywhere under the editor with exactly this text, and
                // throws if none exists. PerformClick runs the handler before returning, so the
                // SelectedTreeNode read next already reflects any node the handler added and
                // selected.
                Descendants(Editor(dialog)).OfType<Button>().First(b => b.Text == item).PerformClick();
                return Editor(dialog).SelectedTreeNode.Text;
            });
        }

        /// <summary>
        /// Types the label of the node that is being edited, else of the selected one.
        /// </summary>
        private static string EditLabel(FormThread window, SettingsEditorForm dialog, string label)
        {
            return window.Invoke(() =>
            {
                TreeView tree = Descendants(Editor(dialog)).OfType<TreeView>().First();
                // A node the menu item has just put into label editing is preferred. Otherwise the
                // selected node is taken and its edit is started.
                TreeNode node = AllNodes(tree.Nodes).FirstOrDefault(n => n.IsEditing) ?? tree.SelectedNode;
                if (!node.IsEditing)
                    node.BeginEdit();
                // While the edit is open, the label text is written into the first TextBox found
                // under the tree.
                Descendants(tree).OfType<TextBox>().First().Text = label;
                // EndEdit(false) commits rather than cancels, so the tree's label-edit handling
                // can still accept or refuse the text. The returned node.Text shows which it did.
                node.EndEdit(false);
                return node.Text;
            });
        }

        private static T Find<T>(Control page, Func<T, bool> which) where T : Control
        {
            // Returns the first descendant of type T that passes the predicate. Tests pass a
            // predicate that is always true to take the first control of a kind, which ties them
            // to the page's control order.
            return Descendants(page).OfType<T>().First(which);
        }

        [Fact]
        public void LayoutPreferencesEditsTheConsolesSettingsAndSaveKeepsThem()
        {
            // Each test builds its console from the same settingsFile path, with a controller that
            // has no licence.
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            DispatchController controller = new DispatchController(settings, NoLicense());
            FormThread window = Open(controller, settings);
            SettingsEditorForm dialog = OpenSettings(window, "layoutToolStripMenuItem");
            // The dialog opened from Layout Preferences starts on the General node, and its link
            // label shows the settings file's name.
            Assert.Equal("General", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
            Assert.Equal("Dispatch.settings", window.Invoke(() => dialog.Controls.Find("linkLabel", true)[0].Text));

            window.Invoke(() => ((CheckBox)dialog.Controls.Find("hideMinMaxClose", true)[0]).Checked = true);
            ShowNode(window, dialog, "Dispatch Users");
            RunMenuItem(window, dialog, "New User");
            // The first New User is renamed to Alice and keeps that name.
            Assert.Equal("Alice", EditLabel(window, dialog, "Alice"));
            // A name that is taken is refused; the new user keeps its first name.
            RunMenuItem(window, dialog, "New User");
            // The second new user is offered alice, which differs from Alice only in case. Its
            // label stays New User, so the name check treats the case-only difference as taken.
            Assert.Equal("New User", EditLabel(window, dialog, "alice"));
            Control logging = ShowNode(window, dialog, "History Logging");
            string history = Path.Combine(root, "history");
            window.Invoke(() =>
            {
                // The first checkbox and the first text box on the History Logging page are the
                // enable switch and the folder, as the asserts on the controller below confirm.
                Find<CheckBox>(logging, c => true).Checked = true;
                Find<TextBox>(logging, c => true).Text = history;
                // Invoke takes a function, so block lambdas return a dummy 0.
                return 0;
            });
            // Save closes the dialog. FormThread.Until polls until the dialog is disposed or Wait
            // runs out, and only then are the settings read.
            window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); return 0; });
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));

            // The console's own settings hold the changes at once.
            Assert.True(settings.settings.HideMinMaxCloseButtons);
            // After Save and before any write to disk, the controller already holds the logging
            // switch and path from the dialog.
            Assert.True(controller.HistoryLoggingEnabled);
            Assert.Equal(history, controller.DBHistoryPath);
            // The console's own Save writes settingsFile. A fresh DispatchFileSettings that loads
            // it then shows what reached disk.
            window.Invoke(() => { Field<ToolStripMenuItem>(window.Form, "saveToolStripMenuItem").PerformClick(); return 0; });
            DispatchFileSettings saved = new DispatchFileSettings(settingsFile);
            saved.LoadSettings();
            // Default is listed first, then the two users in the order they were added.
            Assert.Equal(new[] { "Default", "Alice", "New User" }, saved.settings.DispatchUsers);
            Assert.True(saved.settings.HistoryLogging.Enabled && saved.settings.HideMinMaxCloseButtons);
        }

        [Fact]
        public void ContactsAddsAGroupWithAnEmailAndAMobileContactThatEmergenciesAlert()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            SettingsEditorForm dialog = OpenSettings(window, "contactsToolStripMenuItem");
            // Contacts opens on a node whose page's first text box holds the SMTP mail server, as
            // the final asserts on smtpClientSettings show.
            Control smtp = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
            window.Invoke(() => Find<TextBox>(smtp, t => true).Text = "127.0.0.1");

            // Add Group selects the group it creates, which is named Group 1.
            Assert.Equal("Group 1", RunMenuItem(window, dialog, "Add Group"));
            // A group cannot lose its name.
            Assert.Equal("Group 1", EditLabel(window, dialog, ""));
            // A new email contact shows a placeholder label until an address is typed.
            Assert.Equal("[Unconfigured Contact]", RunMenuItem(window, dialog, "Add Email Contact"));
            Control email = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
            window.Invoke(() => Find<TextBox>(email, t => true).Text = "ops@example.com");
            // The node's label follows the address as soon as it is typed.
            Assert.Equal("ops@example.com", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));
            // The group is selected again before Add Mobile Contact is pressed, and the asserts
            // below find both contacts in that one group.
            ShowNode(window, dialog, "Group 1");
            RunMenuItem(window, dialog, "Add Mobile Contact");
            Control mobile = window.Invoke(() => Editor(dialog).SelectedTreeNode.GetSettingsControl());
            window.Invoke(() => Find<TextBox>(mobile, t => true).Text = "5551234567");
            // The label shows ten digits as 555-123-4567, while the contact keeps the plain digits
            // 5551234567.
            Assert.Equal("555-123-4567", window.Invoke(() => Editor(dialog).SelectedTreeNode.Text));

            Control emergencies = ShowNode(window, dialog, "Emergencies");
            // The Emergencies list that holds exactly one item lists the one group. Checking it
            // stores that group's UID in EmergencyNotifications.
            window.Invoke(() => { Find<CheckedListBox>(emergencies, l => l.Items.Count == 1).SetItemChecked(0, true); return 0; });
            window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); return 0; });
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));

            // Single fails unless exactly one group was saved.
            ContactGroup added = settings.ContactSettings.contactGroups.Single();
            Assert.Equal("Group 1", added.groupName);
            Assert.Equal(new[] { "ops@example.com", "5551234567" }, added.contacts.Select(c => c.contactType == ContactType.Email ? c.emailAddress : c.phoneNumber));
            Assert.Equal("127.0.0.1", settings.ContactSettings.smtpClientSettings.mailServer);
            Assert.Equal(new[] { added.contactGroupUID }, settings.settings.EmergencyNotifications);
        }

        [Fact]
        public void CancelAfterAChangeAsksFirstAndKeepsTheOldSettings()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            // Without a change Cancel closes at once.
            SettingsEditorForm unchanged = OpenSettings(window, "contactsToolStripMenuItem");
            // The click is posted rather than invoked, so a question box it might open cannot
            // block the test thread.
            window.Form.BeginInvoke(new Action(() => ((Button)unchanged.Controls.Find("cancelButton", true)[0]).PerformClick()));
            // Answer returns false here because no box titled Cancel appeared within two seconds.
            Assert.False(window.Answer("Cancel", "OK", TimeSpan.FromSeconds(2)));
            Assert.True(FormThread.Until(() => window.Invoke(() => unchanged.IsDisposed), Wait));

            SettingsEditorForm dialog = OpenSettings(window, "layoutToolStripMenuItem");
            // Ticking lockSelectedChannels is the change that makes Cancel ask first.
            window.Invoke(() => ((CheckBox)dialog.Controls.Find("lockSelectedChannels", true)[0]).Checked = true);
            // Cancel is pressed twice below, so the posting click is kept as a delegate.
            Action cancel = () => window.Form.BeginInvoke(new Action(() => ((Button)dialog.Controls.Find("cancelButton", true)[0]).PerformClick()));

            cancel();
            // The question is answered with its own Cancel button, which keeps the dialog open.
            Assert.True(window.Answer("Cancel", "Cancel", Wait));
            // The question's Cancel calls the close off, and the dialog's result goes back to None
            // once the question has returned; only then does the dialog take the next click.
            Assert.True(FormThread.Until(() => window.Invoke(() => !dialog.IsDisposed && dialog.DialogResult == DialogResult.None), Wait));
            cancel();
            // This time OK confirms, and the dialog closes without saving.
            Assert.True(window.Answer("Cancel", "OK", Wait));
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));
            // LockSelectedChannels is still false because the ticked box was thrown away.
            Assert.False(settings.settings.LockSelectedChannels);
        }
    
        [Fact]
        public void UpdateLicenseRefusesAFileThatIsNoLicence()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            DispatchController controller = new DispatchController(settings, NoLicense());
            FormThread window = Open(controller, settings);
            string file = Path.Combine(root, "licence.bin");
            // Sixteen random bytes from a new Guid stand in for a file that is no licence.
            File.WriteAllBytes(file, Guid.NewGuid().ToByteArray());

            PickFile(window, "updateLicenseToolStripMenuItem", file);
            // The refusal comes up as a box titled Update License, dismissed with OK.
            Assert.True(window.Answer("Update License", "OK", Wait));
            // The controller keeps its licence with MaxConnections of 0.
            Assert.Equal(0, controller.GetLicense().MaxConnections);
        }

        /// <summary>
        /// Clicks the menu item and picks the file in the file dialog it opens.
        /// </summary>
        private static void PickFile(FormThread window, string menuItem, string file)
        {
            ClickMenu(window, menuItem);
            Form picker = null;
            // Polls for a visible form titled Open. The assignment inside the lambda hands the
            // found form out to picker.
            Assert.True(FormThread.Until(() => (picker = window.Invoke(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Open" && f.Visible))) != null, Wait));
            window.Invoke(() =>
            {
                // Mono's file dialog: the file name is its editable combo box.
                Descendants(picker).OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle == ComboBoxStyle.DropDown).Text = file;
                // The & mnemonic marker is stripped, so a button labelled &Open also matches.
                Descendants(picker).OfType<Button>().First(b => b.Text.Replace("&", "") == "Open").PerformClick();
                return 0;
            });
        }

        [Fact]
        public void OpenLayoutAndImportSettingsLeaveTheConsolesFileWhenTheChosenOneIsNoSettingsFile()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            DispatchController controller = new DispatchController(settings, NoLicense());
            FormThread window = Open(controller, settings);
            string file = Path.Combine(root, "notes.txt");
            File.WriteAllText(file, "not a layout");

            // Open Layout and Import Settings are both given the same text file, and each reports
            // the failure in a box with its own title.
            PickFile(window, "openToolStripMenuItem", file);
            Assert.True(window.Answer("Open Layout", "OK", Wait));
            PickFile(window, "itmImportSettings", file);
            Assert.True(window.Answer("Import Settings", "OK", Wait));
            // After both failures, the console still names its own settings file.
            Assert.Equal(settingsFile, settings.GetFilename());
            // The loaded GPS settings are not emptied by the failed loads.
            Assert.NotEmpty(settings.gpsSettings.allowedMapTypes);
            // The chosen file is left as it was written.
            Assert.Equal("not a layout", File.ReadAllText(file));
        }
    
        [Fact]
        public void ListAndProxyPagesWriteWhatTheyShow()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            SettingsEditorForm dialog = OpenSettings(window, "layoutToolStripMenuItem");
            Control subscribers = ShowNode(window, dialog, "Subscriber List");
            // The first of the push-to-talk choices after "not selected" is the layout's first action.
            window.Invoke(() => Find<ComboBox>(subscribers, c => true).SelectedIndex = 1);
            Control missedCalls = ShowNode(window, dialog, "Missed Call List");
            // The Missed Call List page's sort combo box is the one whose items include
            // LatestFirst.
            window.Invoke(() => Find<ComboBox>(missedCalls, c => c.Items.Contains("LatestFirst")).SelectedItem = "LatestFirst");
            Control proxy = ShowNode(window, dialog, "Internet Proxy");
            window.Invoke(() =>
            {
                Find<ComboBox>(proxy, c => true).SelectedItem = "Custom";
                // The proxy address box is found as the enabled text box. This lookup runs after
                // Custom is chosen, in the same Invoke, just before Save.
                Find<TextBox>(proxy, t => t.Enabled).Text = "127.0.0.1:3128";
                ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick();
                return 0;
            });
            Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));

            Assert.True(settings.settings.subscriberPanelSettings.PTTCustomAction);
            Assert.Equal(settings.Actions.ActionList[0].UID, settings.settings.subscriberPanelSettings.PTTActionId);
            // Only the push-to-talk choice changed, so the radio check keeps no custom action.
            Assert.False(settings.settings.subscriberPanelSettings.RadioCheckCustomAction);
            Assert.Equal(MissedCallSortOrder.LatestFirst, settings.settings.missedCallPanelSettings.SortOrder);
            Assert.Equal(ProxyMode.Custom, settings.settings.ProxySettings.ProxyMode);
            Assert.Equal("127.0.0.1:3128", settings.settings.ProxySettings.CustomProxyAddress);
        }

        [Fact]
        public void AvigilonAndCallboxPagesFollowTheLicencesCallboxes()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            DispatchController controller = new DispatchController(settings, NoLicense());
            // The controller goes into controllers and each window into windows, alongside those
            // the other tests open.
            controllers.Add(controller);
            // The console's licence check would take a licence away here, so the dialog is opened
            // with the controller and a licence of the test's own, as the console opens it.
            Func<DispatchLicenseSettings, FormThread> open = licence =>
            {
                // Each call opens a separate dialog on its own FormThread, built from the same
                // controller and settings but with the given licence.
                FormThread shown = FormThread.Start(() => new SettingsEditorForm(controller, settings, null, licence, controller, controller.DispatchUserList));
                windows.Add(shown);
                shown.WaitLoaded();
                return shown;
            };
            FormThread unlicensed = open(NoLicense());
            // Without a callbox licence, the Callbox node shows an EmptySettingsControl.
            Assert.IsType<EmptySettingsControl>(ShowNode(unlicensed, (SettingsEditorForm)unlicensed.Form, "Callbox"));
            unlicensed.Close();

            FormThread window = open(new DispatchLicenseSettings("1234", false, 0, false, 0, false, false, false, 1, null));
            SettingsEditorForm dialog = (SettingsEditorForm)window.Form;
            Control avigilon = ShowNode(window, dialog, "Avigilon");
            window.Invoke(() => Find<TextBox>(avigilon, t => true).Text = "localhost");
            Control callbox = ShowNode(window, dialog, "Callbox");
            Assert.True(window.Invoke(() =>
            {
                // Add puts a row into the table. Cell 0 takes the radio id as a uint, and cell 2
                // takes the text that ends up in AvigilonAlarmName.
                Button add = Find<Button>(callbox, b => b.Text == "Add");
                add.PerformClick();
                XPTable.Models.Table table = Find<XPTable.Models.Table>(callbox, t => true);
                table.TableModel.Rows[0].Cells[0].Data = 4021u;
                table.TableModel.Rows[0].Cells[2].Text = "Gate";
                // One callbox is licensed.
                return add.Enabled;
            }) == false);
            // Save and Close run in one Invoke, and WaitClosed waits for the form's thread to
            // finish.
            window.Invoke(() => { ((Button)dialog.Controls.Find("saveButton", true)[0]).PerformClick(); dialog.Close(); return 0; });
            Assert.True(window.WaitClosed(Wait));

            // The edits are read from the dialog's own DispatchFileSettings. The last assert shows
            // that the settings object passed in gained no callbox.
            GeneralSettings edited = dialog.DispatchFileSettings.settings;
            Assert.Equal("localhost", edited.avigilonSettings.ServerUrl);
            Assert.Equal(4021u, edited.callboxSettings.Callboxes.Single().RadioId);
            Assert.Equal("Gate", edited.callboxSettings.Callboxes.Single().AvigilonAlarmName);
            Assert.Empty(settings.settings.callboxSettings.Callboxes);
        }
    
        [Fact]
        public void AudioPresetsAreAddedRemovedAndTheChosenOneIsKept()
        {
            // The shared Audio.settings is kept as bytes, or as null if absent, so the finally
            // block can put back exactly what was there.
            string audioFile = Path.Combine(DispatchController.GetAllUsersAppDataDir(), "Audio.settings");
            byte[] before = File.Exists(audioFile) ? File.ReadAllBytes(audioFile) : null;
            try
            {
                // Deleting the file makes the presets dialog start from nothing.
                File.Delete(audioFile);
                DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
                FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
                ClickMenu(window, "soundConfigurationPresetsToolStripMenuItem");
                AudioPresetsForm dialog = window.WaitForForm<AudioPresetsForm>();
                window.Invoke(() =>
                {
                    // A local function that looks up a button on the dialog by name.
                    Button press(string name) => (Button)dialog.Controls.Find(name, true)[0];
                    press("addButton").PerformClick();
                    press("addButton").PerformClick();
                    press("addButton").PerformClick();
                    // The third goes; the second is chosen.
                    press("removeButton").PerformClick();
                    ((System.Windows.Forms.ListBox)dialog.Controls.Find("presetList", true)[0]).SelectedIndex = 1;
                    press("okButton").PerformClick();
                    return 0;
                });
                Assert.True(FormThread.Until(() => window.Invoke(() => dialog.IsDisposed), Wait));
                AudioFileSettings saved = new AudioFileSettings(audioFile);
                saved.LoadSettings();
                // Three presets were added and the last was removed, leaving Preset 1 and Preset
                // 2. The chosen index 1 is stored as LastSelectedPreset.
                Assert.Equal(new[] { "Preset 1", "Preset 2" }, saved.AudioPresets.Select(p => p.Name));
                Assert.Equal(1, saved.LastSelectedPreset);
                Assert.Equal("Microsoft Sound Mapper", saved.AudioPresets[1].OutputSelectDevice);
            }
            finally
            {
                // With no earlier file, the one the test wrote is removed. Otherwise the earlier
                // bytes are written back.
                if (before == null)
                    File.Delete(audioFile);
                else
                    File.WriteAllBytes(audioFile, before);
            }
        }
    
        [Fact]
        public void ViewReportsAsksTheHoursAndShowsTheReport()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            // The Stop Quick Report item of the button's menu.
            window.Form.BeginInvoke(new Action(() => typeof(TurboVUi_Dispatch).GetMethod("AskAndRunReport", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(window.Form, new object[] { "Stop Quick Report", global::GPSDisplay.QuickReport.Stop })));
            // The private AskAndRunReport is called through reflection and posted, because it
            // waits on this hours dialog.
            global::GPSDisplay.QuickReportsTimeDialog hours = window.WaitForForm<global::GPSDisplay.QuickReportsTimeDialog>();
            window.Form.BeginInvoke(new Action(() =>
            {
                ((NumericUpDown)hours.Controls.Find("hours", true)[0]).Value = 6;
                ((Button)hours.Controls.Find("btnOK", true)[0]).PerformClick();
            }));
            // The report window's title names the report and the hours entered, which confirms the
            // value 6 reached it.
            Assert.True(FormThread.Until(() => window.Invoke(() => Application.OpenForms.Cast<Form>().Any(f => f.Text == "Stop Quick Report, last 6 hours")), Wait));
            // The report window is closed so it does not stay open.
            window.Invoke(() => { Application.OpenForms.Cast<Form>().First(f => f.Text == "Stop Quick Report, last 6 hours").Close(); return 0; });
        }
    
        [Fact]
        public void TestDataShowsWhatTheGatewaysReported()
        {
            DispatchFileSettings settings = new DispatchFileSettings(settingsFile);
            FormThread window = Open(new DispatchController(settings, NoLicense()), settings);
            ClickMenu(window, "aRSGPSToolStripMenuItem");
            Form testData = null;
            // The Test Data window may appear after the click returns, so it is polled for by
            // title.
            Assert.True(FormThread.Until(() => (testData = window.Invoke(() => Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Test Data"))) != null, Wait));
            // No gateway is connected here: both lists are empty.
            Assert.Equal(0, window.Invoke(() => ((ListView)testData.Controls.Find("gpsData", true)[0]).Items.Count + ((ListView)testData.Controls.Find("arsData", true)[0]).Items.Count));
            // The Test Data window is closed once its lists are checked.
            window.Invoke(() => { testData.Close(); return 0; });
        }
    }
}
