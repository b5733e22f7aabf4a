// Stand-in for the Krypton ribbon (ComponentFactory.Krypton.Ribbon): a strip docked across the top of the form showing the selected tab's groups.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Ribbon
{
    public enum QATLocation
    {
        /// <summary>
        /// This stub has only Above and Hidden. Krypton's QATLocation also has Below, which puts
        /// the quick access toolbar under the ribbon.
        /// </summary>
        Above,
        Hidden
    }

    public enum GroupItemSize
    {
        /// <summary>
        /// This stub starts at Medium. Krypton's GroupItemSize also has a Small value ahead of
        /// Medium, and this stub lacks it.
        /// </summary>
        Medium,
        Large
    }

    public enum RibbonItemAlignment
    {
        /// <summary>
        /// This stub lacks Krypton's Near value. So an alignment left at its default holds Centre
        /// here.
        /// </summary>
        Centre,
        Far
    }

    /// <summary>
    /// Push (the default) raises Click; Check also flips Checked; DropDown also opens its menu.
    /// </summary>
    public enum GroupButtonType
    {
        Push,
        Check,
        /// <summary>
        /// Krypton's GroupButtonType also has Split, a button with a separate drop-down part. This
        /// stub has no such value.
        /// </summary>
        DropDown
    }

    /// <summary>
    /// Ribbon: a header row (application button and tab headers) above the groups of the selected
    /// tab. It docks at the top of its parent and takes the height its groups need.
    /// </summary>
    public class KryptonRibbon : Control, ISupportInitialize
    {
        private const int HeaderHeight = 26;
        private readonly Panel header = new Panel { Dock = DockStyle.Top, Height = HeaderHeight };
        private readonly FlowLayoutPanel tabHeaders = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        private readonly Button appButton = new Button { Dock = DockStyle.Left, Text = "File", Width = 56, FlatStyle = FlatStyle.Flat };
        private readonly FlowLayoutPanel body = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, Padding = new Padding(2) };
        private readonly ContextMenuStrip appMenu = new ContextMenuStrip();
        private KryptonRibbonTab selectedTab;
        private bool displayTabs = true;
        private bool hideAppButtonAndTabArea;
        private bool initializing;

        public KryptonRibbon()
        {
            Dock = DockStyle.Top;
            RibbonTabs = new TypedCollection<KryptonRibbonTab>();
            RibbonTabs.Changed += (s, e) => StructureChanged();
            RibbonAppButton = new RibbonAppButton(StructureChanged);
            RibbonStrings = new RibbonStrings();
            appButton.Click += (s, e) => ShowAppMenu();
            header.Controls.Add(tabHeaders);
            header.Controls.Add(appButton);
            Controls.Add(body);
            Controls.Add(header);
            Rebuild();
        }

        public TypedCollection<KryptonRibbonTab> RibbonTabs { get; }
        public RibbonAppButton RibbonAppButton { get; }
        public RibbonStrings RibbonStrings { get; }

        /// <summary>
        /// The tab whose groups show; null picks the first tab.
        /// </summary>
        public KryptonRibbonTab SelectedTab
        {
            get { return selectedTab; }
            set
            {
                selectedTab = value;
                StructureChanged();
            }
        }

        /// <summary>
        /// Whether the tab headers show.
        /// </summary>
        public bool DisplayTabs
        {
            get { return displayTabs; }
            set
            {
                displayTabs = value;
                StructureChanged();
            }
        }

        /// <summary>
        /// Hides the whole header row (application button and tabs).
        /// </summary>
        public bool HideAppButtonAndTabArea
        {
            get { return hideAppButtonAndTabArea; }
            set
            {
                hideAppButtonAndTabArea = value;
                StructureChanged();
            }
        }

        // Kept: the stand-in has no caption area, quick access toolbar or minimising.
        public bool HideCaptionArea { get; set; }
        public Size HideRibbonSize { get; set; }
        public bool InDesignHelperMode { get; set; }
        public QATLocation QATLocation { get; set; }
        public bool QATUserChange { get; set; } = true;
        public bool ShowMinimizeButton { get; set; } = true;
        public bool AllowMinimizedChange { get; set; } = true;

        internal ToolTip ToolTip { get; } = new ToolTip();

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            Rebuild();
        }

        /// <summary>
        /// Shows the tree again after a tab, group or item was added or removed.
        /// </summary>
        internal void StructureChanged()
        {
            if (!initializing)
            {
                Rebuild();
            }
        }

        private void Rebuild()
        {
            if (selectedTab == null || !RibbonTabs.Contains(selectedTab))
            {
                selectedTab = RibbonTabs.Count > 0 ? RibbonTabs[0] : null;
            }
            SuspendLayout();
            ChildViews.Clear(tabHeaders);
            foreach (KryptonRibbonTab tab in RibbonTabs)
            {
                tab.Ribbon = this;
                if (displayTabs)
                {
                    KryptonRibbonTab target = tab;
                    var tabButton = new RadioButton { Appearance = Appearance.Button, AutoSize = true, Text = tab.Text, Checked = tab == selectedTab, Margin = new Padding(1, 1, 1, 0) };
                    tabButton.Click += (s, e) => SelectedTab = target;
                    tabHeaders.Controls.Add(tabButton);
                }
            }
            appButton.Visible = RibbonAppButton.AppButtonVisible;
            header.Visible = !hideAppButtonAndTabArea && (displayTabs || RibbonAppButton.AppButtonVisible);
            body.Controls.Clear();
            if (selectedTab != null)
            {
                foreach (KryptonRibbonGroup group in selectedTab.Groups)
                {
                    body.Controls.Add(group.Build(this));
                }
            }
            ResumeLayout(true);
            int bodyHeight = Math.Max(body.GetPreferredSize(Size.Empty).Height, 40);
            Height = (header.Visible ? HeaderHeight : 0) + bodyHeight;
        }

        private void ShowAppMenu()
        {
            appMenu.Items.Clear();
            appMenu.Items.AddRange(KryptonContextMenu.Build(RibbonAppButton.AppButtonMenuItems));
            if (RibbonAppButton.AppButtonShowRecentDocs && RibbonAppButton.AppButtonRecentDocs.Count > 0)
            {
                appMenu.Items.Add(new ToolStripSeparator());
                appMenu.Items.Add(new ToolStripLabel(RibbonStrings.RecentDocuments) { Font = new Font(Font, FontStyle.Bold) });
                foreach (KryptonRibbonRecentDoc doc in RibbonAppButton.AppButtonRecentDocs)
                {
                    KryptonRibbonRecentDoc target = doc;
                    appMenu.Items.Add(doc.Text, null, (s, e) => target.PerformClick());
                }
            }
            if (RibbonAppButton.AppButtonSpecs.Count > 0)
            {
                appMenu.Items.Add(new ToolStripSeparator());
                foreach (ButtonSpecAppMenu spec in RibbonAppButton.AppButtonSpecs)
                {
                    ButtonSpecAppMenu target = spec;
                    if (spec.Visible)
                    {
                        appMenu.Items.Add(spec.Text, spec.Image, (s, e) => target.PerformClick());
                    }
                }
            }
            appMenu.Show(appButton, new Point(0, appButton.Height));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                appMenu.Dispose();
                ToolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// The application button: its menu items, recent documents and button specs.
    /// </summary>
    public class RibbonAppButton
    {
        private readonly Action changed;
        private bool appButtonVisible = true;

        internal RibbonAppButton(Action changed)
        {
            this.changed = changed;
            AppButtonMenuItems = new TypedCollection<KryptonContextMenuItemBase>();
            AppButtonRecentDocs = new TypedCollection<KryptonRibbonRecentDoc>();
            AppButtonSpecs = new ButtonSpecCollection<ButtonSpecAppMenu>();
        }

        public TypedCollection<KryptonContextMenuItemBase> AppButtonMenuItems { get; }
        public TypedCollection<KryptonRibbonRecentDoc> AppButtonRecentDocs { get; }
        public ButtonSpecCollection<ButtonSpecAppMenu> AppButtonSpecs { get; }
        public bool AppButtonShowRecentDocs { get; set; } = true;

        public bool AppButtonVisible
        {
            get { return appButtonVisible; }
            set
            {
                appButtonVisible = value;
                changed();
            }
        }
    }

    /// <summary>
    /// Texts the ribbon shows.
    /// </summary>
    public class RibbonStrings
    {
        /// <summary>
        /// Heading above the recent documents in the application menu.
        /// </summary>
        public string RecentDocuments { get; set; } = "Recent Documents";
    }

    /// <summary>
    /// An entry of the application menu.
    /// </summary>
    public class ButtonSpecAppMenu : ButtonSpec
    {
    }

    /// <summary>
    /// A recent document of the application menu; a click on it raises Click.
    /// </summary>
    public class KryptonRibbonRecentDoc : Component
    {
        public event EventHandler Click;

        public string Text { get; set; } = string.Empty;

        internal void PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A tab of the ribbon: a list of groups.
    /// </summary>
    public class KryptonRibbonTab : Component
    {
        public KryptonRibbonTab()
        {
            Groups = new TypedCollection<KryptonRibbonGroup>();
            Groups.Changed += (s, e) => Ribbon?.StructureChanged();
        }

        public TypedCollection<KryptonRibbonGroup> Groups { get; }
        public string Text { get; set; } = string.Empty;
        public object Tag { get; set; }

        internal KryptonRibbon Ribbon { get; set; }
    }

    /// <summary>
    /// A group of a tab: a framed row of containers with its title.
    /// </summary>
    public class KryptonRibbonGroup : Component
    {
        private readonly GroupBox view = new GroupBox { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, Padding = new Padding(2), Margin = new Padding(2, 0, 2, 0) };
        private readonly FlowLayoutPanel content = new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Location = new Point(3, 16), Margin = new Padding(0) };
        private string textLine1 = string.Empty;
        private string textLine2 = string.Empty;
        private bool showTitle = true;
        private bool visible = true;
        private int minimumWidth;

        public KryptonRibbonGroup()
        {
            view.Controls.Add(content);
            Items = new TypedCollection<KryptonRibbonGroupContainer>();
            Items.Changed += (s, e) => Ribbon?.StructureChanged();
        }

        public TypedCollection<KryptonRibbonGroupContainer> Items { get; }

        public string TextLine1 { get { return textLine1; } set { textLine1 = value ?? string.Empty; UpdateView(); } }
        public string TextLine2 { get { return textLine2; } set { textLine2 = value ?? string.Empty; UpdateView(); } }
        public bool ShowTitle { get { return showTitle; } set { showTitle = value; UpdateView(); } }
        public bool Visible { get { return visible; } set { visible = value; UpdateView(); } }
        public int MinimumWidth { get { return minimumWidth; } set { minimumWidth = value; UpdateView(); } }

        // Kept: the stand-in never collapses a group and has no dialog launcher.
        public bool AllowCollapsed { get; set; } = true;
        public bool DialogBoxLauncher { get; set; } = true;
        public RibbonItemAlignment ItemAlignment { get; set; }

        internal KryptonRibbon Ribbon { get; private set; }

        internal Control Build(KryptonRibbon ribbon)
        {
            Ribbon = ribbon;
            content.Controls.Clear();
            foreach (KryptonRibbonGroupContainer container in Items)
            {
                content.Controls.Add(container.Build(ribbon, GroupItemSize.Large));
            }
            UpdateView();
            return view;
        }

        private void UpdateView()
        {
            view.Text = showTitle ? (textLine2.Length > 0 ? textLine1 + " " + textLine2 : textLine1) : string.Empty;
            view.Visible = visible;
            view.MinimumSize = new Size(minimumWidth, 0);
        }
    }

    /// <summary>
    /// An item of a group or container. Each item shows as one Windows Forms control.
    /// </summary>
    public abstract class KryptonRibbonGroupItem : Component
    {
        private Control view;

        internal KryptonRibbon Ribbon { get; private set; }

        /// <summary>
        /// The size the item is shown at, set by its container.
        /// </summary>
        internal GroupItemSize ItemSize { get; private set; } = GroupItemSize.Large;

        internal Control View
        {
            get { return view ?? (view = CreateView()); }
        }

        /// <summary>
        /// Places the item for showing at a size and returns its control.
        /// </summary>
        internal virtual Control Build(KryptonRibbon ribbon, GroupItemSize size)
        {
            Ribbon = ribbon;
            ItemSize = size;
            Control control = View;
            ShowValues(control);
            return control;
        }

        internal abstract Control CreateView();

        /// <summary>
        /// Puts the item's values on its control, if it has one yet.
        /// </summary>
        private protected void UpdateView()
        {
            if (view != null)
            {
                ShowValues(view);
            }
        }

        /// <summary>
        /// Drops the control so a new one is made the next time the item is shown.
        /// </summary>
        private protected void ResetView()
        {
            view = null;
            Ribbon?.StructureChanged();
        }

        private protected virtual void ShowValues(Control control)
        {
        }

        private protected void SetToolTip(Control control, string title, string body)
        {
            string text = string.IsNullOrEmpty(body) ? title : (string.IsNullOrEmpty(title) ? body : title + "\n" + body);
            Ribbon?.ToolTip.SetToolTip(control, text ?? string.Empty);
        }

        private protected static string Lines(string line1, string line2)
        {
            return string.IsNullOrEmpty(line2) ? line1 : line1 + "\n" + line2;
        }
    }

    /// <summary>
    /// An item that holds other items.
    /// </summary>
    public abstract class KryptonRibbonGroupContainer : KryptonRibbonGroupItem
    {
    }

    /// <summary>
    /// Up to three items side by side (large) or stacked (medium).
    /// </summary>
    public class KryptonRibbonGroupTriple : KryptonRibbonGroupContainer
    {
        private GroupItemSize? minimumSize;
        private GroupItemSize? maximumSize;

        public KryptonRibbonGroupTriple()
        {
            Items = new TypedCollection<KryptonRibbonGroupItem>();
            Items.Changed += (s, e) => Ribbon?.StructureChanged();
        }

        public TypedCollection<KryptonRibbonGroupItem> Items { get; }
        public GroupItemSize MinimumSize { get { return minimumSize ?? GroupItemSize.Medium; } set { minimumSize = value; Ribbon?.StructureChanged(); } }
        public GroupItemSize MaximumSize { get { return maximumSize ?? GroupItemSize.Large; } set { maximumSize = value; Ribbon?.StructureChanged(); } }
        /// <summary>
        /// ItemAlignment is stored but never read in this stub, while Krypton uses it to align the
        /// items of the triple.
        /// </summary>
        public RibbonItemAlignment ItemAlignment { get; set; }

        internal override Control CreateView()
        {
            return new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, Margin = new Padding(1) };
        }

        internal override Control Build(KryptonRibbon ribbon, GroupItemSize size)
        {
            base.Build(ribbon, size);
            GroupItemSize shown = MaximumSize < MinimumSize ? MinimumSize : MaximumSize;
            var panel = (FlowLayoutPanel)View;
            panel.FlowDirection = shown == GroupItemSize.Large ? FlowDirection.LeftToRight : FlowDirection.TopDown;
            panel.Controls.Clear();
            foreach (KryptonRibbonGroupItem item in Items)
            {
                panel.Controls.Add(item.Build(ribbon, shown));
            }
            return panel;
        }
    }

    /// <summary>
    /// Items stacked in lines.
    /// </summary>
    public class KryptonRibbonGroupLines : KryptonRibbonGroupContainer
    {
        public KryptonRibbonGroupLines()
        {
            Items = new TypedCollection<KryptonRibbonGroupItem>();
            Items.Changed += (s, e) => Ribbon?.StructureChanged();
        }

        public TypedCollection<KryptonRibbonGroupItem> Items { get; }

        internal override Control CreateView()
        {
            return new FlowLayoutPanel { AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink, WrapContents = false, FlowDirection = FlowDirection.TopDown, Margin = new Padding(1) };
        }

        internal override Control Build(KryptonRibbon ribbon, GroupItemSize size)
        {
            base.Build(ribbon, size);
            var panel = (FlowLayoutPanel)View;
            panel.Controls.Clear();
            foreach (KryptonRibbonGroupItem item in Items)
            {
                panel.Controls.Add(item.Build(ribbon, GroupItemSize.Medium));
            }
            return panel;
        }
    }

    /// <summary>
    /// A vertical line between containers.
    /// </summary>
    public class KryptonRibbonGroupSeparator : KryptonRibbonGroupContainer
    {
        internal override Control CreateView()
        {
            return new Label { AutoSize = false, Size = new Size(2, 64), BorderStyle = BorderStyle.Fixed3D, Margin = new Padding(3, 2, 3, 2) };
        }
    }

    /// <summary>
    /// A ribbon button: large with its image above the text, or medium with a small image beside
    /// it. Click is raised after a check button flips and before a drop-down opens its menu.
    /// </summary>
    public class KryptonRibbonGroupButton : KryptonRibbonGroupItem
    {
        private string textLine1 = string.Empty;
        private string textLine2 = string.Empty;
        private Image imageLarge;
        private Image imageSmall;
        private bool isChecked;
        private bool enabled = true;
        private bool visible = true;
        private int minWidth;
        private string toolTipBody = string.Empty;

        public event EventHandler Click;

        public string TextLine1 { get { return textLine1; } set { textLine1 = value ?? string.Empty; UpdateView(); } }
        public string TextLine2 { get { return textLine2; } set { textLine2 = value ?? string.Empty; UpdateView(); } }
        public Image ImageLarge { get { return imageLarge; } set { imageLarge = value; UpdateView(); } }
        public Image ImageSmall { get { return imageSmall; } set { imageSmall = value; UpdateView(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; UpdateView(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; UpdateView(); } }
        public bool Visible { get { return visible; } set { visible = value; UpdateView(); } }
        public int MinWidth { get { return minWidth; } set { minWidth = value; UpdateView(); } }
        public string ToolTipBody { get { return toolTipBody; } set { toolTipBody = value ?? string.Empty; UpdateView(); } }
        public GroupButtonType ButtonType { get; set; }

        /// <summary>
        /// Menu a drop-down button opens.
        /// </summary>
        public KryptonContextMenu KryptonContextMenu { get; set; }

        /// <summary>
        /// Menu a drop-down button opens when it has no <see cref="KryptonContextMenu"/>.
        /// </summary>
        public ContextMenuStrip ContextMenuStrip { get; set; }

        internal override Control CreateView()
        {
            var button = new CheckBox { Appearance = Appearance.Button, AutoCheck = false, AutoSize = true, FlatStyle = FlatStyle.Flat, TextAlign = ContentAlignment.MiddleCenter, Margin = new Padding(1) };
            button.FlatAppearance.BorderSize = 0;
            button.Click += (s, e) => PerformClick(button);
            return button;
        }

        private protected override void ShowValues(Control control)
        {
            var button = (CheckBox)control;
            bool large = ItemSize == GroupItemSize.Large;
            button.Text = Lines(textLine1, textLine2);
            button.Image = large ? (imageLarge ?? imageSmall) : (imageSmall ?? imageLarge);
            button.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
            button.MinimumSize = new Size(minWidth, large ? 60 : 0);
            button.Checked = isChecked;
            button.Enabled = enabled;
            button.Visible = visible;
            SetToolTip(button, null, toolTipBody);
        }

        private void PerformClick(Control button)
        {
            if (ButtonType == GroupButtonType.Check)
            {
                Checked = !Checked;
            }
            Click?.Invoke(this, EventArgs.Empty);
            if (ButtonType == GroupButtonType.DropDown)
            {
                if (KryptonContextMenu != null)
                {
                    KryptonContextMenu.Show(button, button.PointToScreen(new Point(0, button.Height)));
                }
                else
                {
                    ContextMenuStrip?.Show(button, new Point(0, button.Height));
                }
            }
        }
    }

    /// <summary>
    /// A check box.
    /// </summary>
    public class KryptonRibbonGroupCheckBox : KryptonRibbonGroupItem
    {
        /// <summary>
        /// Shows a bare check box with no text, and the stub keeps no checked state. Krypton's
        /// KryptonRibbonGroupCheckBox has its own TextLine1, Checked and CheckedChanged.
        /// </summary>
        internal override Control CreateView()
        {
            return new CheckBox { AutoSize = true };
        }
    }

    /// <summary>
    /// A radio button; the radio buttons of one container exclude each other.
    /// </summary>
    public class KryptonRibbonGroupRadioButton : KryptonRibbonGroupItem
    {
        private string textLine1 = string.Empty;
        private string toolTipTitle = string.Empty;
        private bool isChecked;

        public string TextLine1 { get { return textLine1; } set { textLine1 = value ?? string.Empty; UpdateView(); } }
        public string ToolTipTitle { get { return toolTipTitle; } set { toolTipTitle = value ?? string.Empty; UpdateView(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; UpdateView(); } }

        internal override Control CreateView()
        {
            var radio = new RadioButton { AutoSize = true, Margin = new Padding(2) };
            radio.CheckedChanged += (s, e) => isChecked = radio.Checked;
            return radio;
        }

        private protected override void ShowValues(Control control)
        {
            var radio = (RadioButton)control;
            radio.Text = textLine1;
            radio.Checked = isChecked;
            SetToolTip(radio, toolTipTitle, null);
        }
    }

    /// <summary>
    /// A text label.
    /// </summary>
    public class KryptonRibbonGroupLabel : KryptonRibbonGroupItem
    {
        private string textLine1 = string.Empty;

        public string TextLine1 { get { return textLine1; } set { textLine1 = value ?? string.Empty; UpdateView(); } }

        internal override Control CreateView()
        {
            return new Label { AutoSize = true, Margin = new Padding(2, 6, 2, 6) };
        }

        private protected override void ShowValues(Control control)
        {
            control.Text = textLine1;
        }
    }

    /// <summary>
    /// A track bar, as long as MinimumLength.
    /// </summary>
    public class KryptonRibbonGroupTrackBar : KryptonRibbonGroupItem
    {
        private Orientation orientation = Orientation.Horizontal;
        private int minimumLength = 55;
        private int maximumLength = 55;
        private int value;
        private int minimum;
        private int maximum = 10;

        /// <summary>
        /// Raised when the value changes, by the user or the code.
        /// </summary>
        public event EventHandler ValueChanged;

        public Orientation Orientation { get { return orientation; } set { orientation = value; UpdateView(); } }
        public int MinimumLength { get { return minimumLength; } set { minimumLength = value; UpdateView(); } }
        public int MaximumLength { get { return maximumLength; } set { maximumLength = value; UpdateView(); } }
        /// <summary>
        /// TrackBarSize is stored but never read here, while in Krypton it sets how large the track
        /// bar is drawn.
        /// </summary>
        public PaletteTrackBarSize TrackBarSize { get; set; }

        public int Minimum { get { return minimum; } set { minimum = value; UpdateView(); } }
        public int Maximum { get { return maximum; } set { maximum = value; UpdateView(); } }

        public int Value
        {
            get { return value; }
            set
            {
                if (this.value != value)
                {
                    this.value = value;
                    UpdateView();
                    ValueChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        internal override Control CreateView()
        {
            var bar = new TrackBar { AutoSize = false, TickStyle = TickStyle.None, Margin = new Padding(2) };
            bar.ValueChanged += (s, e) => Value = bar.Value;
            return bar;
        }

        private protected override void ShowValues(Control control)
        {
            var bar = (TrackBar)control;
            bar.Orientation = orientation;
            int length = Math.Max(minimumLength, 20);
            bar.Size = orientation == Orientation.Vertical ? new Size(30, length) : new Size(length, 30);
            bar.Minimum = Math.Min(minimum, maximum);
            bar.Maximum = Math.Max(minimum, maximum);
            bar.Value = Math.Max(bar.Minimum, Math.Min(bar.Maximum, value));
        }
    }

    /// <summary>
    /// A date-time picker; Value follows what the user picks.
    /// </summary>
    public class KryptonRibbonGroupDateTimePicker : KryptonRibbonGroupItem
    {
        private DateTime value = DateTime.Now;
        private DateTimePickerFormat format = DateTimePickerFormat.Long;
        private bool showUpDown;
        private bool enabled = true;
        private Size minimumSize;
        private Size maximumSize;

        public DateTime Value { get { return value; } set { this.value = value; UpdateView(); } }
        public DateTimePickerFormat Format { get { return format; } set { format = value; UpdateView(); } }
        public bool ShowUpDown { get { return showUpDown; } set { showUpDown = value; UpdateView(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; UpdateView(); } }
        public Size MinimumSize { get { return minimumSize; } set { minimumSize = value; UpdateView(); } }
        /// <summary>
        /// This stub reads only MinimumSize.Width, raised to at least 100 pixels, and never
        /// MaximumSize. Krypton's picker keeps its size between MinimumSize and MaximumSize.
        /// </summary>
        public Size MaximumSize { get { return maximumSize; } set { maximumSize = value; UpdateView(); } }

        /// <summary>
        /// The date the calendar marks as today; kept.
        /// </summary>
        public DateTime CalendarTodayDate { get; set; } = DateTime.Today;

        internal override Control CreateView()
        {
            var picker = new DateTimePicker { Margin = new Padding(2) };
            picker.ValueChanged += (s, e) => value = picker.Value;
            return picker;
        }

        private protected override void ShowValues(Control control)
        {
            var picker = (DateTimePicker)control;
            picker.Format = format;
            picker.ShowUpDown = showUpDown;
            picker.Enabled = enabled;
            picker.Width = Math.Max(minimumSize.Width, 100);
            if (value >= picker.MinDate && value <= picker.MaxDate)
            {
                picker.Value = value;
            }
        }
    }

    /// <summary>
    /// Hosts any control in a group.
    /// </summary>
    public class KryptonRibbonGroupCustomControl : KryptonRibbonGroupItem
    {
        private Control customControl;

        public Control CustomControl
        {
            get { return customControl; }
            set
            {
                customControl = value;
                ResetView();
            }
        }

        internal override Control CreateView()
        {
            return customControl ?? new Panel { Size = Size.Empty };
        }
    }
}
