// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): the controls, each a plain Windows Forms control showing its palette values.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Push button. Values.Text is its Text, Values.Image its Image; palette colours show through
    /// a flat appearance.
    /// </summary>
    public class KryptonButton : Button
    {
        private ButtonStyle? buttonStyle;

        public KryptonButton()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteTripleRedirect(paint);
            StateNormal = new PaletteTriple(paint);
            StateDisabled = new PaletteTriple(paint);
            StatePressed = new PaletteTriple(paint);
            StateTracking = new PaletteTriple(paint);
            OverrideDefault = new PaletteTripleRedirect(paint);
            OverrideFocus = new PaletteTripleRedirect(paint);
            Values = new ButtonValues(this, image => Image = image);
            TextImageRelation = TextImageRelation.ImageBeforeText;
        }

        public ButtonValues Values { get; }
        public PaletteTripleRedirect StateCommon { get; }
        public PaletteTriple StateNormal { get; }
        public PaletteTriple StateDisabled { get; }
        public PaletteTriple StatePressed { get; }
        public PaletteTriple StateTracking { get; }

        /// <summary>
        /// Values for when the button is the form's default button; kept, not shown.
        /// </summary>
        public PaletteTripleRedirect OverrideDefault { get; }

        /// <summary>
        /// Values for when the button has the focus; kept, not shown.
        /// </summary>
        public PaletteTripleRedirect OverrideFocus { get; }

        /// <summary>
        /// LowProfile and Cluster show a flat button.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle ?? ButtonStyle.LowProfile; }
            set { buttonStyle = value; ApplyPalette(); }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        /// <summary>
        /// Mono measures the text alone; the image stands before it.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size size = base.GetPreferredSize(proposedSize);
            if (Image != null && TextImageRelation == TextImageRelation.ImageBeforeText)
            {
                size.Width += Image.Width;
            }
            return size;
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyButton(this, StateCommon, Enabled ? StateNormal : StateDisabled, StateTracking, StatePressed, buttonStyle.HasValue);
        }
    }

    /// <summary>
    /// Button with a drop-down: its <see cref="KryptonContextMenu"/> opens beside it (on the
    /// DropDownPosition side). With Splitter on, a strip at its right edge opens the menu and the
    /// rest raises Click; with Splitter off, a click raises Click only.
    /// </summary>
    public class KryptonDropButton : Button
    {
        private const int SplitterWidth = 16;
        private ButtonStyle? buttonStyle;
        private bool splitter = true;
        private Point lastMouse = new Point(-1, -1);

        public KryptonDropButton()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteTripleRedirect(paint);
            StatePressed = new PaletteTriple(paint);
            StateTracking = new PaletteTriple(paint);
            OverrideDefault = new PaletteTripleRedirect(paint);
            Values = new ButtonValues(this, image => Image = image);
            TextImageRelation = TextImageRelation.ImageAboveText;
            Padding = new Padding(0, 0, SplitterWidth, 0);
        }

        public ButtonValues Values { get; }
        public PaletteTripleRedirect StateCommon { get; }
        public PaletteTriple StatePressed { get; }
        public PaletteTriple StateTracking { get; }

        /// <summary>
        /// Values for when the button is the form's default button; kept, not shown.
        /// </summary>
        public PaletteTripleRedirect OverrideDefault { get; }

        public KryptonContextMenu KryptonContextMenu { get; set; }

        /// <summary>
        /// The side of the button the menu opens on.
        /// </summary>
        public VisualOrientation DropDownPosition { get; set; }

        /// <summary>
        /// Whether the button has a separate drop-down strip.
        /// </summary>
        public bool Splitter
        {
            get { return splitter; }
            set
            {
                splitter = value;
                Invalidate();
            }
        }

        /// <summary>
        /// LowProfile and Cluster show a flat button.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle ?? ButtonStyle.LowProfile; }
            set { buttonStyle = value; ApplyPalette(); }
        }

        /// <summary>
        /// Whether a point (in client coordinates) lies on the drop-down strip.
        /// </summary>
        public bool IsSplitterLocation(Point pt)
        {
            return splitter && ClientRectangle.Contains(pt) && pt.X >= Width - SplitterWidth;
        }

        /// <summary>
        /// Opens the drop-down menu.
        /// </summary>
        public void ShowDropDown()
        {
            if (KryptonContextMenu != null)
            {
                Point at = DropDownPosition == VisualOrientation.Right ? new Point(Width, 0) : new Point(0, Height);
                KryptonContextMenu.Show(this, PointToScreen(at));
            }
        }

        /// <summary>
        /// Opens the drop-down menu as a click on the strip would.
        /// </summary>
        public void PerformDropDown()
        {
            ShowDropDown();
        }

        protected override void OnMouseDown(MouseEventArgs mevent)
        {
            lastMouse = mevent.Location;
            base.OnMouseDown(mevent);
        }

        protected override void OnClick(EventArgs e)
        {
            Point pt = lastMouse;
            lastMouse = new Point(-1, -1);
            if (IsSplitterLocation(pt))
            {
                ShowDropDown();
                return;
            }
            base.OnClick(e);
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = Width - SplitterWidth / 2;
            int y = Height / 2;
            using (var brush = new SolidBrush(Enabled ? ForeColor : SystemColors.GrayText))
            {
                pevent.Graphics.FillPolygon(brush, new[] { new Point(x - 4, y - 2), new Point(x + 4, y - 2), new Point(x, y + 3) });
            }
            if (splitter)
            {
                using (var pen = new Pen(SystemColors.ControlDark))
                {
                    pevent.Graphics.DrawLine(pen, Width - SplitterWidth, 3, Width - SplitterWidth, Height - 4);
                }
            }
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyButton(this, StateCommon, null, StateTracking, StatePressed, buttonStyle.HasValue);
        }
    }

    /// <summary>
    /// Button that stays pressed while checked.
    /// </summary>
    public class KryptonCheckButton : CheckBox
    {
        private ButtonStyle? buttonStyle;

        public KryptonCheckButton()
        {
            Appearance = Appearance.Button;
            TextAlign = ContentAlignment.MiddleCenter;
            TextImageRelation = TextImageRelation.ImageBeforeText;
            StateCommon = new PaletteTripleRedirect((s, e) => ApplyPalette());
            Values = new ButtonValues(this, image => Image = image);
        }

        public ButtonValues Values { get; }
        public PaletteTripleRedirect StateCommon { get; }
        public PaletteMode PaletteMode { get; set; }

        /// <summary>
        /// When false, a click does not uncheck a checked button.
        /// </summary>
        public bool AllowUncheck { get; set; } = true;

        /// <summary>
        /// LowProfile and Cluster show a flat button.
        /// </summary>
        public ButtonStyle ButtonStyle
        {
            get { return buttonStyle ?? ButtonStyle.LowProfile; }
            set { buttonStyle = value; ApplyPalette(); }
        }

        protected override void OnClick(EventArgs e)
        {
            if (!AllowUncheck && Checked)
            {
                AutoCheck = false;
                base.OnClick(e);
                AutoCheck = true;
                return;
            }
            base.OnClick(e);
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyButton(this, StateCommon, null, null, null, buttonStyle.HasValue);
        }
    }

    /// <summary>
    /// Label sized to its text; Values.Text is its Text.
    /// </summary>
    public class KryptonLabel : Label
    {
        private LabelStyle? labelStyle;

        public KryptonLabel()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteContent(paint);
            StateNormal = new PaletteContent(paint);
            StateDisabled = new PaletteContent(paint);
            Values = new ButtonValues(this, ShowImage);
            AutoSize = true;
            TextAlign = ContentAlignment.MiddleLeft;
        }

        public ButtonValues Values { get; }
        public PaletteContent StateCommon { get; }
        public PaletteContent StateNormal { get; }
        public PaletteContent StateDisabled { get; }

        /// <summary>
        /// BoldPanel shows the text bold.
        /// </summary>
        public LabelStyle LabelStyle
        {
            get { return labelStyle ?? LabelStyle.BoldPanel; }
            set { labelStyle = value; ApplyPalette(); }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        private void ShowImage(Image image)
        {
            Image = image;
            ImageAlign = ContentAlignment.MiddleLeft;
            Padding = new Padding(image != null ? image.Width + 2 : 0, Padding.Top, Padding.Right, Padding.Bottom);
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyContent(this, StateCommon, Enabled ? StateNormal : StateDisabled, () => TextAlign, a => TextAlign = a);
            if (labelStyle == LabelStyle.BoldPanel && !Font.Bold && StateCommon.ShortText.Font == null)
            {
                Font = new Font(Font, FontStyle.Bold);
            }
        }
    }

    /// <summary>
    /// Label; with AutoSize off its text wraps within its bounds.
    /// </summary>
    public class KryptonWrapLabel : Label
    {
    }

    /// <summary>
    /// Label drawn as a link (underlined, link colour, hand cursor); a click raises Click and
    /// then <see cref="LinkClicked"/>.
    /// </summary>
    public class KryptonLinkLabel : KryptonLabel
    {
        public KryptonLinkLabel()
        {
            EventHandler paint = (s, e) => Invalidate();
            OverrideFocus = new PaletteContent(paint);
            OverrideNotVisited = new PaletteContent(paint);
            OverridePressed = new PaletteContent(paint);
            OverrideVisited = new PaletteContent(paint);
            ForeColor = SystemColors.HotTrack;
            Font = new Font(Font, FontStyle.Underline);
            Cursor = Cursors.Hand;
        }

        public event EventHandler LinkClicked;

        public PaletteContent OverrideFocus { get; }
        public PaletteContent OverrideNotVisited { get; }
        public PaletteContent OverridePressed { get; }
        public PaletteContent OverrideVisited { get; }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            LinkClicked?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Text box; its CueBannerText shows grey while it is empty and has no focus.
    /// </summary>
    public class KryptonTextBox : TextBox
    {
        private readonly Label cue = new Label { ForeColor = SystemColors.GrayText, AutoSize = true, Location = new Point(1, 1), Visible = false };

        public KryptonTextBox()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteTriple(paint);
            StateActive = new PaletteTriple(paint);
            StateDisabled = new PaletteTriple(paint);
            cue.Click += (s, e) => Focus();
            Controls.Add(cue);
        }

        public PaletteTriple StateCommon { get; }
        public PaletteTriple StateActive { get; }
        public PaletteTriple StateDisabled { get; }

        /// <summary>
        /// Whether the control always looks active; kept.
        /// </summary>
        public bool AlwaysActive { get; set; } = true;

        public string CueBannerText
        {
            get { return cue.Text; }
            set
            {
                cue.Text = value ?? string.Empty;
                UpdateCue();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            UpdateCue();
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            UpdateCue();
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            UpdateCue();
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        private void UpdateCue()
        {
            cue.Visible = cue.Text.Length > 0 && TextLength == 0 && !Focused;
        }

        private void ApplyPalette()
        {
            PaletteTriple state = Enabled ? null : StateDisabled;
            Color back = PaletteView.Pick(state != null ? state.Back.Color1 : Color.Empty, StateCommon.Back.Color1);
            if (back.A == 255)
            {
                PaletteView.SetBack(this, back);
                PaletteView.SetBack(cue, back);
            }
            PaletteView.SetFore(this, PaletteView.Pick(state != null ? state.Content.Color1 : Color.Empty, StateCommon.Content.Color1));
        }
    }

    /// <summary>
    /// Combo box; its palette values are kept.
    /// </summary>
    public class KryptonComboBox : ComboBox, ISupportInitialize
    {
        public KryptonComboBox()
        {
            StateCommon = new PaletteComboBoxStates(null);
            StateActive = new PaletteComboBoxStates(null);
            StateNormal = new PaletteComboBoxStates(null);
            StateDisabled = new PaletteComboBoxStates(null);
            StateTracking = new PaletteComboBoxStates(null);
        }

        public PaletteComboBoxStates StateCommon { get; }
        public PaletteComboBoxStates StateActive { get; }
        public PaletteComboBoxStates StateNormal { get; }
        public PaletteComboBoxStates StateDisabled { get; }
        public PaletteComboBoxStates StateTracking { get; }

        /// <summary>
        /// Whether the control always looks active; kept.
        /// </summary>
        public bool AlwaysActive { get; set; } = true;

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Check box sized to its text; Values.Text is its Text.
    /// </summary>
    public class KryptonCheckBox : CheckBox
    {
        private VisualOrientation? checkPosition;

        public KryptonCheckBox()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteContent(paint);
            StateNormal = new PaletteContent(paint);
            StateDisabled = new PaletteContent(paint);
            OverrideFocus = new PaletteContent(paint);
            Values = new ButtonValues(this, image => Image = image);
            AutoSize = true;
        }

        public ButtonValues Values { get; }
        public PaletteContent StateCommon { get; }
        public PaletteContent StateNormal { get; }
        public PaletteContent StateDisabled { get; }
        public PaletteContent OverrideFocus { get; }

        /// <summary>
        /// Right puts the box right of the text.
        /// </summary>
        public VisualOrientation CheckPosition
        {
            get { return checkPosition ?? VisualOrientation.Bottom; }
            set
            {
                checkPosition = value;
                CheckAlign = value == VisualOrientation.Right ? ContentAlignment.MiddleRight : ContentAlignment.MiddleLeft;
            }
        }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyContent(this, StateCommon, Enabled ? StateNormal : StateDisabled, () => TextAlign, a => TextAlign = a);
        }
    }

    /// <summary>
    /// Radio button sized to its text; Values.Text is its Text.
    /// </summary>
    public class KryptonRadioButton : RadioButton
    {
        public KryptonRadioButton()
        {
            EventHandler paint = (s, e) => ApplyPalette();
            StateCommon = new PaletteContent(paint);
            StateNormal = new PaletteContent(paint);
            StateDisabled = new PaletteContent(paint);
            OverrideFocus = new PaletteContent(paint);
            Values = new ButtonValues(this, image => Image = image);
            AutoSize = true;
        }

        public ButtonValues Values { get; }
        public PaletteContent StateCommon { get; }
        public PaletteContent StateNormal { get; }
        public PaletteContent StateDisabled { get; }
        public PaletteContent OverrideFocus { get; }

        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            ApplyPalette();
        }

        private void ApplyPalette()
        {
            PaletteView.ApplyContent(this, StateCommon, Enabled ? StateNormal : StateDisabled, () => TextAlign, a => TextAlign = a);
        }
    }

    /// <summary>
    /// List box.
    /// </summary>
    public class KryptonListBox : ListBox
    {
        /// <summary>
        /// Look of the items; kept.
        /// </summary>
        public ButtonStyle ItemStyle { get; set; }
    }

    /// <summary>
    /// Checked list box; its palette values are kept.
    /// </summary>
    public class KryptonCheckedListBox : CheckedListBox
    {
        public KryptonCheckedListBox()
        {
            StateCommon = new PaletteListStates(null);
            StateActive = new PaletteListStates(null);
            StateNormal = new PaletteListStates(null);
            StateDisabled = new PaletteListStates(null);
            StatePressed = new PaletteListStates(null);
            StateTracking = new PaletteListStates(null);
            StateCheckedNormal = new PaletteListStates(null);
            StateCheckedPressed = new PaletteListStates(null);
            StateCheckedTracking = new PaletteListStates(null);
            OverrideFocus = new PaletteListStates(null);
        }

        public PaletteListStates StateCommon { get; }
        public PaletteListStates StateActive { get; }
        public PaletteListStates StateNormal { get; }
        public PaletteListStates StateDisabled { get; }
        public PaletteListStates StatePressed { get; }
        public PaletteListStates StateTracking { get; }
        public PaletteListStates StateCheckedNormal { get; }
        public PaletteListStates StateCheckedPressed { get; }
        public PaletteListStates StateCheckedTracking { get; }
        public PaletteListStates OverrideFocus { get; }

        /// <summary>
        /// Whether the control always looks active; kept.
        /// </summary>
        public bool AlwaysActive { get; set; } = true;
    }

    /// <summary>
    /// Numeric up-down; its palette values are kept.
    /// </summary>
    public class KryptonNumericUpDown : NumericUpDown
    {
        public KryptonNumericUpDown()
        {
            StateCommon = new PaletteTriple(null);
            StateActive = new PaletteTriple(null);
        }

        public PaletteTriple StateCommon { get; }
        public PaletteTriple StateActive { get; }

        /// <summary>
        /// Whether the control always looks active; kept.
        /// </summary>
        public bool AlwaysActive { get; set; } = true;
    }

    /// <summary>
    /// Track bar.
    /// </summary>
    public class KryptonTrackBar : TrackBar
    {
        /// <summary>
        /// Whether a background is drawn; kept.
        /// </summary>
        public bool DrawBackground { get; set; } = true;

        /// <summary>
        /// Size of the track and thumb; kept.
        /// </summary>
        public PaletteTrackBarSize TrackBarSize { get; set; }
    }

    /// <summary>
    /// Panel.
    /// </summary>
    public class KryptonPanel : Panel, ISupportInitialize
    {
        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Heading of a group box; the heading is the group box's Text.
    /// </summary>
    public class GroupBoxValues
    {
        private readonly Control owner;

        internal GroupBoxValues(Control owner)
        {
            this.owner = owner;
        }

        public string Heading
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }
    }

    /// <summary>
    /// Group box whose content goes into <see cref="Panel"/>.
    /// </summary>
    public class KryptonGroupBox : GroupBox, ISupportInitialize
    {
        public KryptonGroupBox()
        {
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            Controls.Add(Panel);
            Values = new GroupBoxValues(this);
        }

        public KryptonPanel Panel { get; }
        public GroupBoxValues Values { get; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Heading strip with button specs above a content <see cref="Panel"/>.
    /// </summary>
    public class KryptonHeaderGroup : Control
    {
        private readonly Label heading = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Control.DefaultFont, FontStyle.Bold) };
        private readonly FlowLayoutPanel specs = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };

        public KryptonHeaderGroup()
        {
            Panel = new KryptonPanel { Dock = DockStyle.Fill };
            var header = new Panel { Dock = DockStyle.Top, Height = 26, BackColor = SystemColors.ControlLight };
            header.Controls.Add(heading);
            header.Controls.Add(specs);
            Controls.Add(Panel);
            Controls.Add(header);
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecHeaderGroup>();
            ButtonSpecs.Changed += (s, e) => ShowSpecs();
        }

        public KryptonPanel Panel { get; }
        public ButtonSpecCollection<ButtonSpecHeaderGroup> ButtonSpecs { get; }

        /// <summary>
        /// The heading text.
        /// </summary>
        public string ValuesPrimary
        {
            get { return heading.Text; }
            set { heading.Text = value; }
        }

        private void ShowSpecs()
        {
            ChildViews.Clear(specs);
            foreach (ButtonSpecHeaderGroup spec in ButtonSpecs)
            {
                specs.Controls.Add(spec.CreateView(null));
            }
        }
    }

    /// <summary>
    /// Split container.
    /// </summary>
    public class KryptonSplitContainer : SplitContainer, ISupportInitialize
    {
        /// <summary>
        /// Look of the splitter; kept.
        /// </summary>
        public SeparatorStyle SeparatorStyle { get; set; }

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }
    }

    /// <summary>
    /// Removes shown child controls that are made anew, disposing them once the current event is done.
    /// </summary>
    internal static class ChildViews
    {
        internal static void Clear(Control parent)
        {
            var old = new Control[parent.Controls.Count];
            parent.Controls.CopyTo(old, 0);
            parent.Controls.Clear();
            if (parent.IsHandleCreated)
            {
                parent.BeginInvoke((MethodInvoker)delegate
                {
                    foreach (Control control in old)
                    {
                        control.Dispose();
                    }
                });
            }
            else
            {
                foreach (Control control in old)
                {
                    control.Dispose();
                }
            }
        }
    }

    /// <summary>
    /// Message box: shows a System.Windows.Forms.MessageBox and returns its answer.
    /// </summary>
    public static class KryptonMessageBox
    {
        public static DialogResult Show(string text)
        {
            return MessageBox.Show(text);
        }

        public static DialogResult Show(string text, string caption)
        {
            return MessageBox.Show(text, caption);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(text, caption, buttons);
        }

        public static DialogResult Show(string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(text, caption, buttons, icon);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption)
        {
            return MessageBox.Show(owner, text, caption);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons)
        {
            return MessageBox.Show(owner, text, caption, buttons);
        }

        public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            return MessageBox.Show(owner, text, caption, buttons, icon);
        }
    }
}
