// Stand-in for the Krypton toolkit (ComponentFactory.Krypton.Toolkit): palette interfaces, palette value classes and the global palette.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ComponentFactory.Krypton.Toolkit
{
    /// <summary>
    /// Source of border values for a state, used as the inherit source of a <see cref="PaletteBorder"/>.
    /// </summary>
    public interface IPaletteBorder
    {
        InheritBool GetBorderDraw(PaletteState state);
        PaletteDrawBorders GetBorderDrawBorders(PaletteState state);
        PaletteGraphicsHint GetBorderGraphicsHint(PaletteState state);
        Color GetBorderColor1(PaletteState state);
        Color GetBorderColor2(PaletteState state);
        PaletteColorStyle GetBorderColorStyle(PaletteState state);
        PaletteRectangleAlign GetBorderColorAlign(PaletteState state);
        float GetBorderColorAngle(PaletteState state);
        int GetBorderWidth(PaletteState state);
        int GetBorderRounding(PaletteState state);
        Image GetBorderImage(PaletteState state);
        PaletteImageStyle GetBorderImageStyle(PaletteState state);
        PaletteRectangleAlign GetBorderImageAlign(PaletteState state);
    }

    /// <summary>
    /// A whole palette: colours and sizes by style and state.
    /// </summary>
    public interface IPalette
    {
        Color GetBackColor1(PaletteBackStyle style, PaletteState state);
        Color GetBackColor2(PaletteBackStyle style, PaletteState state);
        Color GetBorderColor1(PaletteBorderStyle style, PaletteState state);
        Color GetBorderColor2(PaletteBorderStyle style, PaletteState state);
        int GetBorderRounding(PaletteBorderStyle style, PaletteState state);
        Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state);
    }

    /// <summary>
    /// Holds the global palette of the application.
    /// </summary>
    public class KryptonManager : Component
    {
        private static readonly IPalette systemPalette = new SystemPalette();

        public KryptonManager()
        {
        }

        public KryptonManager(IContainer container)
        {
            container?.Add(this);
        }

        /// <summary>
        /// The palette in use: plain system colours.
        /// </summary>
        public static IPalette CurrentGlobalPalette
        {
            get { return systemPalette; }
        }

        /// <summary>
        /// Answers with the Windows system colours.
        /// </summary>
        private class SystemPalette : IPalette
        {
            public Color GetBackColor1(PaletteBackStyle style, PaletteState state)
            {
                if (state == PaletteState.Pressed)
                {
                    return SystemColors.ControlDark;
                }
                return style == PaletteBackStyle.GridBackgroundList ? SystemColors.Window : SystemColors.Control;
            }

            public Color GetBackColor2(PaletteBackStyle style, PaletteState state)
            {
                return state == PaletteState.Pressed ? SystemColors.ControlLight : GetBackColor1(style, state);
            }

            public Color GetBorderColor1(PaletteBorderStyle style, PaletteState state)
            {
                return state == PaletteState.Pressed ? SystemColors.ControlDarkDark : SystemColors.ControlDark;
            }

            public Color GetBorderColor2(PaletteBorderStyle style, PaletteState state)
            {
                return GetBorderColor1(style, state);
            }

            public int GetBorderRounding(PaletteBorderStyle style, PaletteState state)
            {
                return 0;
            }

            public Color GetContentShortTextColor1(PaletteContentStyle style, PaletteState state)
            {
                return state == PaletteState.Disabled ? SystemColors.GrayText : SystemColors.ControlText;
            }
        }
    }

    /// <summary>
    /// Background values. Unset colours (Color.Empty) fall back to the inherit source.
    /// </summary>
    public class PaletteBack
    {
        private readonly PaletteBack inherit;
        private readonly EventHandler needPaint;
        private Color color1 = Color.Empty;
        private Color color2 = Color.Empty;
        private float colorAngle = -1;
        private PaletteColorStyle colorStyle;
        private PaletteImageStyle imageStyle;

        /// <param name="inherit">Where unset values come from; may be null.</param>
        /// <param name="needPaint">Called after every change; may be null.</param>
        public PaletteBack(PaletteBack inherit, EventHandler needPaint)
        {
            this.inherit = inherit;
            this.needPaint = needPaint;
        }

        public Color Color1 { get { return color1; } set { color1 = value; Changed(); } }
        public Color Color2 { get { return color2; } set { color2 = value; Changed(); } }
        public float ColorAngle { get { return colorAngle; } set { colorAngle = value; Changed(); } }
        public PaletteColorStyle ColorStyle { get { return colorStyle; } set { colorStyle = value; Changed(); } }
        public PaletteImageStyle ImageStyle { get { return imageStyle; } set { imageStyle = value; Changed(); } }

        internal Color EffectiveColor1
        {
            get { return !color1.IsEmpty || inherit == null ? color1 : inherit.EffectiveColor1; }
        }

        private void Changed()
        {
            needPaint?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Border values. Unset values (Color.Empty, width -1) fall back to the inherit source.
    /// </summary>
    public class PaletteBorder
    {
        private readonly IPaletteBorder inherit;
        private readonly EventHandler needPaint;
        private Color color1 = Color.Empty;
        private Color color2 = Color.Empty;
        private float colorAngle = -1;
        private PaletteColorStyle colorStyle;
        private int width = -1;
        private float rounding = -1;
        private PaletteDrawBorders? drawBorders;
        private PaletteGraphicsHint graphicsHint;
        private PaletteImageStyle imageStyle;

        /// <param name="inherit">Where unset values come from; may be null.</param>
        /// <param name="needPaint">Called after every change; may be null.</param>
        public PaletteBorder(IPaletteBorder inherit, EventHandler needPaint)
        {
            this.inherit = inherit;
            this.needPaint = needPaint;
        }

        public Color Color1 { get { return color1; } set { color1 = value; Changed(); } }
        public Color Color2 { get { return color2; } set { color2 = value; Changed(); } }
        public float ColorAngle { get { return colorAngle; } set { colorAngle = value; Changed(); } }
        public PaletteColorStyle ColorStyle { get { return colorStyle; } set { colorStyle = value; Changed(); } }
        public int Width { get { return width; } set { width = value; Changed(); } }
        public float Rounding { get { return rounding; } set { rounding = value; Changed(); } }
        public PaletteDrawBorders DrawBorders { get { return drawBorders ?? PaletteDrawBorders.All; } set { drawBorders = value; Changed(); } }
        public PaletteGraphicsHint GraphicsHint { get { return graphicsHint; } set { graphicsHint = value; Changed(); } }
        public PaletteImageStyle ImageStyle { get { return imageStyle; } set { imageStyle = value; Changed(); } }

        internal Color EffectiveColor1
        {
            get { return !color1.IsEmpty || inherit == null ? color1 : inherit.GetBorderColor1(PaletteState.Normal); }
        }

        /// <summary>
        /// Width to draw, -1 when nothing says; 0 when the border is switched off.
        /// </summary>
        internal int EffectiveWidth
        {
            get
            {
                if (drawBorders == PaletteDrawBorders.None || (inherit != null && inherit.GetBorderDraw(PaletteState.Normal) == InheritBool.False && width < 0))
                {
                    return 0;
                }
                return width >= 0 || inherit == null ? width : inherit.GetBorderWidth(PaletteState.Normal);
            }
        }

        private void Changed()
        {
            needPaint?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Image values of a content.
    /// </summary>
    public class PaletteContentImage
    {
        private readonly EventHandler needPaint;
        private PaletteImageEffect effect;
        private PaletteRelativeAlign? imageH;
        private PaletteRelativeAlign? imageV;
        private float transparency = -1;

        internal PaletteContentImage(EventHandler needPaint)
        {
            this.needPaint = needPaint;
        }

        public PaletteImageEffect Effect { get { return effect; } set { effect = value; Changed(); } }
        public PaletteRelativeAlign ImageH { get { return imageH ?? PaletteRelativeAlign.Near; } set { imageH = value; Changed(); } }
        public PaletteRelativeAlign ImageV { get { return imageV ?? PaletteRelativeAlign.Center; } set { imageV = value; Changed(); } }

        /// <summary>
        /// Image transparency; -1 means not set.
        /// </summary>
        public float Transparency { get { return transparency; } set { transparency = value; Changed(); } }

        internal PaletteRelativeAlign? SetImageH { get { return imageH; } }
        internal PaletteRelativeAlign? SetImageV { get { return imageV; } }

        private void Changed()
        {
            needPaint?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Values of one text of a content (short or long text).
    /// </summary>
    public class PaletteContentText
    {
        private readonly EventHandler needPaint;
        private Color color1 = Color.Empty;
        private Font font;
        private PaletteRelativeAlign? textH;
        private PaletteRelativeAlign? textV;
        private PaletteTextHint hint;
        private PaletteTextTrim trim;
        private InheritBool multiLine;
        private PaletteImageStyle imageStyle;
        private Image image;

        internal PaletteContentText(EventHandler needPaint)
        {
            this.needPaint = needPaint;
        }

        public Color Color1 { get { return color1; } set { color1 = value; Changed(); } }
        public Font Font { get { return font; } set { font = value; Changed(); } }
        public PaletteRelativeAlign TextH { get { return textH ?? PaletteRelativeAlign.Near; } set { textH = value; Changed(); } }
        public PaletteRelativeAlign TextV { get { return textV ?? PaletteRelativeAlign.Center; } set { textV = value; Changed(); } }
        public PaletteTextHint Hint { get { return hint; } set { hint = value; Changed(); } }
        public PaletteTextTrim Trim { get { return trim; } set { trim = value; Changed(); } }
        public InheritBool MultiLine { get { return multiLine; } set { multiLine = value; Changed(); } }
        public PaletteImageStyle ImageStyle { get { return imageStyle; } set { imageStyle = value; Changed(); } }

        /// <summary>
        /// Background image behind the text.
        /// </summary>
        public Image Image { get { return image; } set { image = value; Changed(); } }

        internal PaletteRelativeAlign? SetTextH { get { return textH; } }
        internal PaletteRelativeAlign? SetTextV { get { return textV; } }

        private void Changed()
        {
            needPaint?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Content values: texts, image, padding and colour of what a control shows.
    /// </summary>
    public class PaletteContent
    {
        private readonly EventHandler needPaint;
        private Color color1 = Color.Empty;
        private Padding padding = new Padding(-1);
        private InheritBool drawFocus;

        internal PaletteContent(EventHandler needPaint)
        {
            this.needPaint = needPaint;
            ShortText = new PaletteContentText(needPaint);
            LongText = new PaletteContentText(needPaint);
            Image = new PaletteContentImage(needPaint);
        }

        public PaletteContentText ShortText { get; }
        public PaletteContentText LongText { get; }
        public PaletteContentImage Image { get; }

        /// <summary>
        /// Text colour of an input control.
        /// </summary>
        public Color Color1 { get { return color1; } set { color1 = value; Changed(); } }

        /// <summary>
        /// Padding around the content; -1 on a side means not set.
        /// </summary>
        public Padding Padding { get { return padding; } set { padding = value; Changed(); } }

        public InheritBool DrawFocus { get { return drawFocus; } set { drawFocus = value; Changed(); } }

        private void Changed()
        {
            needPaint?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// Back, border and content values of one state.
    /// </summary>
    public class PaletteTriple
    {
        internal PaletteTriple(EventHandler needPaint)
        {
            Back = new PaletteBack(null, needPaint);
            Border = new PaletteBorder(null, needPaint);
            Content = new PaletteContent(needPaint);
        }

        public PaletteBack Back { get; }
        public PaletteBorder Border { get; }
        public PaletteContent Content { get; }
    }

    /// <summary>
    /// A <see cref="PaletteTriple"/> that names the palette styles it stands for.
    /// </summary>
    public class PaletteTripleRedirect : PaletteTriple
    {
        public PaletteTripleRedirect(PaletteBackStyle backStyle, PaletteBorderStyle borderStyle, PaletteContentStyle contentStyle)
            : this(null)
        {
        }

        internal PaletteTripleRedirect(EventHandler needPaint)
            : base(needPaint)
        {
        }
    }

    /// <summary>
    /// State values of a combo box: the box itself and its list items.
    /// </summary>
    public class PaletteComboBoxStates
    {
        internal PaletteComboBoxStates(EventHandler needPaint)
        {
            ComboBox = new PaletteTriple(needPaint);
            Item = new PaletteTriple(needPaint);
        }

        public PaletteTriple ComboBox { get; }
        public PaletteTriple Item { get; }
    }

    /// <summary>
    /// State values of a list: its border and its items.
    /// </summary>
    public class PaletteListStates
    {
        internal PaletteListStates(EventHandler needPaint)
        {
            Border = new PaletteBorder(null, needPaint);
            Item = new PaletteTriple(needPaint);
        }

        public PaletteBorder Border { get; }
        public PaletteTriple Item { get; }
    }

    /// <summary>
    /// Puts palette values on plain Windows Forms controls.
    /// </summary>
    internal static class PaletteView
    {
        /// <summary>
        /// The first colour that is set, or Color.Empty.
        /// </summary>
        internal static Color Pick(params Color[] colors)
        {
            foreach (Color c in colors)
            {
                if (!c.IsEmpty)
                {
                    return c;
                }
            }
            return Color.Empty;
        }

        /// <summary>
        /// Sets the back colour when one is given; controls that refuse a transparent colour keep theirs.
        /// </summary>
        internal static void SetBack(Control control, Color color)
        {
            if (color.IsEmpty)
            {
                return;
            }
            try
            {
                control.BackColor = color;
            }
            catch (ArgumentException)
            {
            }
        }

        internal static void SetFore(Control control, Color color)
        {
            if (!color.IsEmpty)
            {
                control.ForeColor = color;
            }
        }

        internal static void SetFont(Control control, Font font)
        {
            if (font != null && !font.Equals(control.Font))
            {
                control.Font = font;
            }
        }

        /// <summary>
        /// Padding with unset (-1) sides made 0, or null when no side is set.
        /// </summary>
        internal static Padding? Padding(Padding p)
        {
            if (p.Left < 0 && p.Top < 0 && p.Right < 0 && p.Bottom < 0)
            {
                return null;
            }
            return new Padding(Math.Max(0, p.Left), Math.Max(0, p.Top), Math.Max(0, p.Right), Math.Max(0, p.Bottom));
        }

        /// <summary>
        /// Alignment from horizontal and vertical relative alignments; unset ones keep those of current.
        /// </summary>
        internal static ContentAlignment Align(PaletteRelativeAlign? h, PaletteRelativeAlign? v, ContentAlignment current)
        {
            int col = ((int)Math.Log((int)current, 2)) % 4;
            int row = ((int)Math.Log((int)current, 2)) / 4;
            if (h.HasValue)
            {
                col = (int)h.Value;
            }
            if (v.HasValue)
            {
                row = (int)v.Value;
            }
            return (ContentAlignment)(1 << (row * 4 + col));
        }

        /// <summary>
        /// Shows the text values of a label-like control: colour, font, alignment, padding and
        /// background image, the state's values first and then the common ones.
        /// </summary>
        internal static void ApplyContent(Control control, PaletteContent common, PaletteContent state,
            Func<ContentAlignment> getAlign, Action<ContentAlignment> setAlign)
        {
            PaletteContentText text = state != null ? state.ShortText : null;
            SetFore(control, Pick(text != null ? text.Color1 : Color.Empty, common.ShortText.Color1, common.Color1));
            SetFont(control, (text != null ? text.Font : null) ?? common.ShortText.Font);
            if (setAlign != null)
            {
                PaletteRelativeAlign? h = (text != null ? text.SetTextH : null) ?? common.ShortText.SetTextH;
                PaletteRelativeAlign? v = (text != null ? text.SetTextV : null) ?? common.ShortText.SetTextV;
                if (h.HasValue || v.HasValue)
                {
                    setAlign(Align(h, v, getAlign()));
                }
            }
            Padding? padding = Padding(common.Padding);
            if (padding.HasValue)
            {
                control.Padding = padding.Value;
            }
            Image back = common.ShortText.Image ?? common.LongText.Image;
            if (back != null && control.BackgroundImage != back)
            {
                control.BackgroundImage = back;
                control.BackgroundImageLayout = common.ShortText.ImageStyle == PaletteImageStyle.Stretch ? ImageLayout.Stretch : ImageLayout.Center;
            }
        }

        /// <summary>
        /// Shows the values of a button-like control: back, border, tracking and pressed colours
        /// through the flat appearance, and the content values.
        /// </summary>
        internal static void ApplyButton(ButtonBase button, PaletteTriple common, PaletteTriple state, PaletteTriple tracking, PaletteTriple pressed, bool flat)
        {
            Color back = Pick(state != null ? state.Back.Color1 : Color.Empty, common.Back.EffectiveColor1);
            Color border = Pick(state != null ? state.Border.Color1 : Color.Empty, common.Border.EffectiveColor1);
            int width = state != null && state.Border.EffectiveWidth >= 0 ? state.Border.EffectiveWidth : common.Border.EffectiveWidth;
            if (flat || !back.IsEmpty || !border.IsEmpty)
            {
                button.FlatStyle = FlatStyle.Flat;
                button.FlatAppearance.BorderSize = !border.IsEmpty && border.A == 0 ? 0 : (width >= 0 ? width : (flat ? 0 : 1));
                if (!border.IsEmpty && border.A == 255)
                {
                    button.FlatAppearance.BorderColor = border;
                }
                Color over = tracking != null ? tracking.Back.Color1 : Color.Empty;
                Color down = pressed != null ? pressed.Back.Color1 : Color.Empty;
                if (!over.IsEmpty)
                {
                    button.FlatAppearance.MouseOverBackColor = over;
                }
                if (!down.IsEmpty)
                {
                    button.FlatAppearance.MouseDownBackColor = down;
                }
            }
            SetBack(button, back);
            ApplyContent(button, common.Content, state != null ? state.Content : null, () => button.TextAlign, a => button.TextAlign = a);
            PaletteContentImage image = common.Content.Image;
            if (image.SetImageH.HasValue || image.SetImageV.HasValue)
            {
                button.ImageAlign = Align(image.SetImageH, image.SetImageV, button.ImageAlign);
            }
        }
    }
}
