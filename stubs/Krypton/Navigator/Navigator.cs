// Stand-in for the Krypton navigator (ComponentFactory.Krypton.Navigator): pages shown one at a time under a bar of tab headers and button specs.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public enum ButtonDisplay
    {
        Hide
    }

    public enum BarMultiline
    {
        Multiline
    }

    /// <summary>
    /// A page of a navigator; its Text is the tab header text.
    /// </summary>
    public class KryptonPage : Panel, ISupportInitialize
    {
        private Image imageSmall;

        public KryptonPage()
        {
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecAny>();
            ButtonSpecs.Changed += (s, e) => OnShownChanged();
        }

        /// <summary>
        /// Buttons shown on the navigator bar while the page is selected.
        /// </summary>
        public ButtonSpecCollection<ButtonSpecAny> ButtonSpecs { get; }

        public Image ImageSmall
        {
            get { return imageSmall; }
            set
            {
                imageSmall = value;
                OnShownChanged();
            }
        }

        [Browsable(true)]
        public override string Text
        {
            get { return base.Text; }
            set
            {
                base.Text = value;
                OnShownChanged();
            }
        }

        public string UniqueName { get; set; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public string ToolTipTitle { get; set; } = string.Empty;

        // Kept: the stand-in has no auto-hidden pages and no page flags.
        public Size AutoHiddenSlideSize { get; set; } = new Size(200, 200);
        public int Flags { get; set; }
        public bool LastVisibleSet { get; set; } = true;

        /// <summary>
        /// Told when the header or the buttons of the page change.
        /// </summary>
        internal event EventHandler ShownChanged;

        void ISupportInitialize.BeginInit()
        {
        }

        void ISupportInitialize.EndInit()
        {
        }

        private void OnShownChanged()
        {
            ShownChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A button spec of the navigator bar.
    /// </summary>
    public class ButtonSpecNavigator : ButtonSpecAny
    {
    }

    /// <summary>
    /// Settings of the navigator's tab bar.
    /// </summary>
    public class NavigatorBar
    {
        private readonly Action changed;
        private int barMinimumHeight = 21;
        private BarMultiline? barMultiline;

        internal NavigatorBar(Action changed)
        {
            this.changed = changed;
        }

        public int BarMinimumHeight { get { return barMinimumHeight; } set { barMinimumHeight = value; changed(); } }

        /// <summary>
        /// Multiline wraps the tab headers onto more lines.
        /// </summary>
        public BarMultiline BarMultiline { get { return barMultiline ?? BarMultiline.Multiline; } set { barMultiline = value; changed(); } }

        internal bool Wraps { get { return barMultiline.HasValue; } }

        public Size ItemMaximumSize { get; set; } = new Size(200, 200);
        public Size ItemMinimumSize { get; set; } = new Size(20, 20);
        public TabBorderStyle TabBorderStyle { get; set; }
        public TabStyle TabStyle { get; set; }
    }

    /// <summary>
    /// The navigator's own buttons.
    /// </summary>
    public class NavigatorButton
    {
        internal NavigatorButton()
        {
            ButtonSpecs = new ButtonSpecCollection<ButtonSpecNavigator>();
        }

        public ButtonSpecCollection<ButtonSpecNavigator> ButtonSpecs { get; }

        // Kept: the stand-in shows no close or context button.
        public ButtonDisplay CloseButtonDisplay { get; set; }
        public ButtonDisplay ContextButtonDisplay { get; set; }
    }

    /// <summary>
    /// Tool tip settings of the navigator.
    /// </summary>
    public class NavigatorToolTips
    {
        public bool AllowButtonSpecToolTips { get; set; }
    }

    /// <summary>
    /// Holds pages and shows the selected one. The bar on top has a header per page (a click
    /// selects it), then the selected page's button specs and the navigator's own.
    /// </summary>
    public class KryptonNavigator : Control, ISupportInitialize
    {
        private readonly Panel bar = new Panel { Dock = DockStyle.Top, Height = 26 };
        private readonly FlowLayoutPanel headers = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
        private readonly FlowLayoutPanel specs = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false };
        private readonly Panel content = new Panel { Dock = DockStyle.Fill };
        private readonly ToolTip toolTip = new ToolTip();
        private KryptonPage selectedPage;
        private bool initializing;

        public KryptonNavigator()
        {
            bar.Controls.Add(headers);
            bar.Controls.Add(specs);
            Controls.Add(content);
            Controls.Add(bar);
            Pages = new TypedCollection<KryptonPage>();
            Pages.Changed += (s, e) => PagesChanged();
            Bar = new NavigatorBar(ShowBar);
            Button = new NavigatorButton();
            Button.ButtonSpecs.Changed += (s, e) => ShowBar();
            ToolTips = new NavigatorToolTips();
        }

        public TypedCollection<KryptonPage> Pages { get; }
        public NavigatorBar Bar { get; }
        public NavigatorButton Button { get; }
        public NavigatorToolTips ToolTips { get; }

        /// <summary>
        /// Whether pages may be dragged to another place; kept.
        /// </summary>
        public bool AllowPageReorder { get; set; } = true;

        /// <summary>
        /// Index of the selected page, -1 when there is none.
        /// </summary>
        public int SelectedIndex
        {
            get { return selectedPage == null ? -1 : Pages.IndexOf(selectedPage); }
            set { SelectPage(value >= 0 && value < Pages.Count ? Pages[value] : null); }
        }

        void ISupportInitialize.BeginInit()
        {
            initializing = true;
        }

        void ISupportInitialize.EndInit()
        {
            initializing = false;
            PagesChanged();
        }

        private void PagesChanged()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(PagesChanged));
                return;
            }
            content.SuspendLayout();
            foreach (KryptonPage page in Pages)
            {
                page.ShownChanged -= OnPageShownChanged;
                page.ShownChanged += OnPageShownChanged;
                if (page.Parent != content)
                {
                    page.Visible = false;
                    page.Dock = DockStyle.Fill;
                    content.Controls.Add(page);
                }
            }
            var shown = new Control[content.Controls.Count];
            content.Controls.CopyTo(shown, 0);
            foreach (Control control in shown)
            {
                var page = control as KryptonPage;
                if (page != null && !Pages.Contains(page))
                {
                    page.ShownChanged -= OnPageShownChanged;
                    content.Controls.Remove(page);
                }
            }
            content.ResumeLayout();
            SelectPage(selectedPage != null && Pages.Contains(selectedPage) ? selectedPage : (Pages.Count > 0 ? Pages[0] : null));
        }

        private void OnPageShownChanged(object sender, EventArgs e)
        {
            ShowBar();
        }

        private void SelectPage(KryptonPage page)
        {
            selectedPage = page;
            foreach (KryptonPage p in Pages)
            {
                p.Visible = p == page;
            }
            ShowBar();
        }

        /// <summary>
        /// Makes the headers and buttons of the bar again, on the navigator's own thread.
        /// </summary>
        private void ShowBar()
        {
            if (initializing)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowBar));
                return;
            }
            bar.SuspendLayout();
            ChildViews.Clear(headers);
            headers.WrapContents = Bar.Wraps;
            foreach (KryptonPage page in Pages)
            {
                KryptonPage target = page;
                var header = new RadioButton
                {
                    Appearance = Appearance.Button,
                    AutoSize = true,
                    Text = page.Text,
                    Image = page.ImageSmall,
                    TextImageRelation = TextImageRelation.ImageBeforeText,
                    Checked = page == selectedPage,
                    MinimumSize = new Size(Bar.ItemMinimumSize.Width, 0),
                    MaximumSize = new Size(Bar.ItemMaximumSize.Width, 0),
                    Margin = new Padding(1, 1, 1, 0)
                };
                header.Click += (s, e) => SelectPage(target);
                if (page.ToolTipTitle.Length > 0)
                {
                    toolTip.SetToolTip(header, page.ToolTipTitle);
                }
                headers.Controls.Add(header);
            }
            ChildViews.Clear(specs);
            if (selectedPage != null)
            {
                foreach (ButtonSpecAny spec in selectedPage.ButtonSpecs)
                {
                    specs.Controls.Add(spec.CreateView(toolTip));
                }
            }
            foreach (ButtonSpecNavigator spec in Button.ButtonSpecs)
            {
                specs.Controls.Add(spec.CreateView(ToolTips.AllowButtonSpecToolTips ? toolTip : null));
            }
            bar.ResumeLayout(true);
            FitBar();
        }

        /// <summary>
        /// Makes the bar tall enough for its minimum height and, when the headers wrap, all their lines.
        /// </summary>
        private void FitBar()
        {
            int rows = headers.WrapContents && headers.Width > 0 ? headers.GetPreferredSize(new Size(headers.Width, 0)).Height : 0;
            bar.Height = Math.Max(Math.Max(Bar.BarMinimumHeight, 26), rows);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (Bar != null)
            {
                FitBar();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                toolTip.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
