// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): typed collections with their events, button specs and content values.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Tells which item was added to a typed collection, and where.
    /// </summary>
    public class TypedCollectionEventArgs<T> : EventArgs
    {
        internal TypedCollectionEventArgs(T item)
        {
            Item = item;
        }

        public T Item { get; }
    }

    public delegate void TypedHandler<T>(object sender, TypedCollectionEventArgs<T> e);

    /// <summary>
    /// Collection that raises <see cref="Inserted"/> for each added item.
    /// </summary>
    public class TypedCollection<T> : Collection<T>
    {
        /// <summary>
        /// Told of every change (add, remove, clear), for the owner to update what it shows.
        /// </summary>
        internal event EventHandler Changed;

        public event TypedHandler<T> Inserted;

        public void AddRange(T[] items)
        {
            foreach (T item in items)
            {
                Add(item);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Inserted?.Invoke(this, new TypedCollectionEventArgs<T>(item));
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, T item)
        {
            base.SetItem(index, item);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Tells which button spec an event is about.
    /// </summary>
    public class ButtonSpecEventArgs : EventArgs
    {
        internal ButtonSpecEventArgs(ButtonSpec spec)
        {
            ButtonSpec = spec;
        }

        public ButtonSpec ButtonSpec { get; }
    }

    /// <summary>
    /// Collection of button specs that raises <see cref="Inserted"/> for each added spec.
    /// </summary>
    public class ButtonSpecCollection<T> : Collection<T> where T : ButtonSpec
    {
        internal event EventHandler Changed;

        public event EventHandler<ButtonSpecEventArgs> Inserted;

        public void AddRange(T[] specs)
        {
            foreach (T spec in specs)
            {
                Add(spec);
            }
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            item.Changed += OnSpecChanged;
            Inserted?.Invoke(this, new ButtonSpecEventArgs(item));
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            this[index].Changed -= OnSpecChanged;
            base.RemoveItem(index);
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void ClearItems()
        {
            foreach (T spec in this)
            {
                spec.Changed -= OnSpecChanged;
            }
            base.ClearItems();
            Changed?.Invoke(this, EventArgs.Empty);
        }

        private void OnSpecChanged(object sender, EventArgs e)
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A small button shown in a header (of a page, navigator or header group). A check button
    /// (Checked not NotCheckButton) flips its state before Click is raised.
    /// </summary>
    public abstract class ButtonSpec : Component
    {
        private Image image;
        private string text = string.Empty;
        private string toolTipTitle = string.Empty;
        private bool visible = true;
        private ButtonCheckState checkState;
        private ButtonEnabled enabled;

        /// <summary>
        /// Told when anything shown changes.
        /// </summary>
        internal event EventHandler Changed;

        public event EventHandler Click;

        public Image Image { get { return image; } set { image = value; OnChanged(); } }
        public string Text { get { return text; } set { text = value ?? string.Empty; OnChanged(); } }
        public string ToolTipTitle { get { return toolTipTitle; } set { toolTipTitle = value ?? string.Empty; OnChanged(); } }
        public string UniqueName { get; set; } = Guid.NewGuid().ToString("N").ToUpperInvariant();
        public PaletteRelativeEdgeAlign Edge { get; set; }
        public object Tag { get; set; }
        public bool Visible { get { return visible; } set { visible = value; OnChanged(); } }
        public ButtonCheckState Checked { get { return checkState; } set { checkState = value; OnChanged(); } }
        public ButtonEnabled Enabled { get { return enabled; } set { enabled = value; OnChanged(); } }

        /// <summary>
        /// Does what a click on the button does: flips a check button, then raises Click.
        /// </summary>
        internal void PerformClick()
        {
            if (checkState != ButtonCheckState.NotCheckButton)
            {
                Checked = checkState == ButtonCheckState.Checked ? ButtonCheckState.Unchecked : ButtonCheckState.Checked;
            }
            Click?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// A flat button showing the spec, wired to it.
        /// </summary>
        internal Button CreateView(ToolTip toolTip)
        {
            var button = new Button
            {
                FlatStyle = FlatStyle.Flat,
                Size = new Size(24, 22),
                Margin = new Padding(1),
                Image = image,
                Text = image == null ? text : string.Empty,
                AutoSize = image == null,
                Visible = visible,
                Tag = this
            };
            button.FlatAppearance.BorderSize = checkState == ButtonCheckState.Checked ? 1 : 0;
            button.Click += (s, e) => PerformClick();
            if (toolTip != null && toolTipTitle.Length > 0)
            {
                toolTip.SetToolTip(button, toolTipTitle);
            }
            return button;
        }

        private void OnChanged()
        {
            Changed?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// A button spec for any header.
    /// </summary>
    public class ButtonSpecAny : ButtonSpec
    {
    }

    /// <summary>
    /// A button spec of a header group, with the texts the translation reflector reads.
    /// </summary>
    public class ButtonSpecHeaderGroup : ButtonSpecAny
    {
        public string ValuesPrimary { get; set; }
        public string ValuesSecondary { get; set; }
        public string ValuesTertiary { get; set; }
        public string ValuesQuaternary { get; set; }
    }

    /// <summary>
    /// Text and image of a button or label; the text is the owner's Text and the image is shown
    /// by the owner.
    /// </summary>
    public class ButtonValues
    {
        private readonly Control owner;
        private readonly Action<Image> showImage;
        private Image image;
        private string extraText = string.Empty;

        internal ButtonValues(Control owner, Action<Image> showImage)
        {
            this.owner = owner;
            this.showImage = showImage;
        }

        public string Text
        {
            get { return owner.Text; }
            set { owner.Text = value; }
        }

        /// <summary>
        /// Second text; kept, not shown.
        /// </summary>
        public string ExtraText
        {
            get { return extraText; }
            set { extraText = value ?? string.Empty; }
        }

        public Image Image
        {
            get { return image; }
            set
            {
                image = value;
                showImage?.Invoke(value);
            }
        }
    }
}
