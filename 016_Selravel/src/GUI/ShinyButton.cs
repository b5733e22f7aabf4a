/*
 * Draws a rounded, glossy push button that can also work as a toggle. The mouse handlers set the
 * hover, pressed and toggled flags and call Refresh. OnPaint then runs DrawButton, which picks one
 * of three ButtonStyle objects through GetCurrentButtonStyle, fills a rounded path, layers
 * gradients, shifts the contents when pressed, draws text and image through DrawButtonContent,
 * adds a hover tint and finally the border. Each style object, whether set in the constructor or
 * through a property, is handed this button through SetShinyButton when assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Selravel.Util;
using Selravel.GUI.Designers;

namespace Selravel.GUI
{
  public class ShinyButton : System.Windows.Forms.UserControl
  {
    Image image = null;
    string text = "";

    /// <summary>
    /// Hover and left-press flags, set only by the mouse handlers below and read while painting.
    /// </summary>
    bool isMouseOver = false;
    bool isMouseDown = false;
    float cornerRadius = 10;
    bool animateOnClick = true;
    Point imageOffset = new Point();
    bool enableToggle = false;
    bool toggled = false;

    /// <summary>
    /// Pixel distance that the contents and gloss shift right and down while the button looks
    /// pressed.
    /// </summary>
    int translatePx = 2;

    /// <summary>
    /// Semi-transparent white laid over the whole control while the mouse is over it.
    /// </summary>
    Color highlightColor = Color.FromArgb(100, 255, 255, 255);

    /// <summary>
    /// The constructor replaces these initial instances, so these values are overwritten before any
    /// painting.
    /// </summary>
    ButtonStyle buttonStyleNormal = new ButtonStyle();
    ButtonStyle buttonStyleDown = new ButtonStyle();
    ButtonStyle buttonStyleDisabled = new ButtonStyle();

    Color BorderColor = Color.FromArgb(70, 0, 0, 0);

    /// <summary>
    /// Sets white bold serif text and black, navy and light gray styles for the normal, down and
    /// disabled states; the disabled style is flat and has no text shadow.
    /// </summary>
    public ShinyButton()
    {
      this.ForeColor = Color.White;
      this.Font = new System.Drawing.Font(FontFamily.GenericSerif, 10.0F, FontStyle.Bold);
      buttonStyleNormal = new ButtonStyle { BackColor = Color.Black, BorderColor = Color.Black, BorderWidth = 1, Flat = false, TextShadow = true, TextShadowColor = Color.Black };
      buttonStyleNormal.SetShinyButton(this);
      buttonStyleDown = new ButtonStyle { BackColor = Color.Navy, BorderColor = Color.Black, BorderWidth = 1, Flat = false, TextShadow = true, TextShadowColor = Color.Black };
      buttonStyleDown.SetShinyButton(this);
      buttonStyleDisabled = new ButtonStyle { BackColor = Color.LightGray, BorderColor = Color.DarkGray, BorderWidth = 1, Flat = true, TextShadow = false, TextShadowColor = Color.Black };
      buttonStyleDisabled.SetShinyButton(this);
      InitializeComponent();
      this.BackColor = Color.Transparent;
      // With UserPaint, AllPaintingInWmPaint and DoubleBuffer, OnPaint does all the drawing into a
      // buffer, and ResizeRedraw repaints on every resize.
      this.SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint | ControlStyles.DoubleBuffer, true);
    }

    #region Designer generated code

    // Required designer variable.
    private System.ComponentModel.IContainer components = null;

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ShinyButton
      // 
      this.Name = "ShinyButton";
      this.MouseLeave += new System.EventHandler(this.RoundButton2_MouseLeave);
      this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.RoundButton2_MouseDown);
      this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.RoundButton2_MouseUp);
      this.EnabledChanged += new System.EventHandler(this.ShinyButton_EnabledChanged);
      this.MouseEnter += new System.EventHandler(this.RoundButton2_MouseEnter);
      this.ResumeLayout(false);

    }

    #endregion

    /// <summary>
    /// The attributes expose the overridden Text in the designer and property grid; the value is
    /// stored in the text field, and each change repaints at once.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Bindable(true)]
    public override string Text
    {
      get
      {
        return text;
      }
      set
      {
        text = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// When false, a left press still selects the down style but skips the sunken shift and the
    /// reversed gradients; this flag is ignored while toggling is enabled.
    /// </summary>
    public bool AnimateOnClick
    {
      get { return animateOnClick; }
      set { animateOnClick = value; }
    }
    public Image Image
    {
      get { return image; }
      set
      {
        image = value;
        this.Refresh();
      }
    }

    public Point ImageOffset
    {
      get { return imageOffset; }
      set
      {
        imageOffset = value;
        this.Refresh();
      }
    }
    public float CornerRadius
    {
      get { return cornerRadius; }
      set
      {
        cornerRadius = value;
        this.Refresh();
      }
    }

    /// <summary>
    /// Only affects the area outside the rounded face, which itself uses the current style's
    /// BackColor; the attributes attach the color editor and converter.
    /// </summary>
    [
    Editor(typeof(AdobeColorTypeEditor), typeof(System.Drawing.Design.UITypeEditor)),
    TypeConverter(typeof(AdobeColorConverter))
    ]
    public new Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
      }
    }

    /// <summary>
    /// Turning toggling off also clears Toggled through its setter, which repaints.
    /// </summary>
    public bool EnableToggle
    {
      get { return enableToggle; }
      set
      {
        enableToggle = value;
        if (!enableToggle)
          Toggled = false;
      }
    }
    /// <summary>
    /// Setting this repaints; while EnableToggle is false it has no effect on how the button is
    /// drawn.
    /// </summary>
    public bool Toggled
    {
      get { return toggled; }
      set
      {
        toggled = value;
        this.Refresh();
      }
    }
    /// <summary>
    /// Each style setter hands the new style to this button through SetShinyButton before
    /// repainting.
    /// </summary>
    public ButtonStyle ButtonStyleNormal
    {
      get { return buttonStyleNormal; }
      set
      {
        buttonStyleNormal = value;
        buttonStyleNormal.SetShinyButton(this);
        this.Refresh();
      }
    }
    public ButtonStyle ButtonStyleDown
    {
      get { return buttonStyleDown; }
      set
      {
        buttonStyleDown = value;
        buttonStyleDown.SetShinyButton(this);
        this.Refresh();
      }
    }
    /// <summary>
    /// This setter does not repaint, so a new color shows at the next paint.
    /// </summary>
    public Color HighlightColor
    {
      get { return highlightColor; }
      set { highlightColor = value; }
    }

    public ButtonStyle ButtonStyleDisabled
    {
      get { return buttonStyleDisabled; }
      set
      {
        buttonStyleDisabled = value;
        buttonStyleDisabled.SetShinyButton(this);
        this.Refresh();
      }
    }
    /// <summary>
    /// True between a left MouseDown and the matching MouseUp, whether or not toggling is on.
    /// </summary>
    public bool IsPressed
    {
      get { return isMouseDown; }
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      base.OnPaintBackground(e);
    }
    /// <summary>
    /// Skips drawing while the control is hidden.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      if (this.Visible)
        DrawButton(e.Graphics);

    }

    /// <summary>
    /// Layers the face in a fixed order: fill, clip to the rounded path, dark top gradient,
    /// optional sunken shift, gloss, content, hover tint, and then the border after the clip is
    /// reset. The pressed look applies to an animated left press without toggling, or when toggling
    /// is on and Toggled is set.
    /// </summary>
    void DrawButton(Graphics g)
    {
      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.TextRenderingHint =
      System.Drawing.Text.TextRenderingHint.AntiAlias;

      ButtonStyle currentStyle = this.GetCurrentButtonStyle();

      // The radius is capped at half the shorter side minus the border width; e.g. Height 16,
      // Width 100, border 1 and CornerRadius 10 give min(8 - 1, 10) = 7.
      float currentRadius = 0;
      if (Height < Width)
        currentRadius = ((this.Height / 2.0f - currentStyle.BorderWidth) < cornerRadius) ? (this.Height / 2.0f - currentStyle.BorderWidth) : cornerRadius;
      else
        currentRadius = ((this.Width / 2.0f - currentStyle.BorderWidth) < cornerRadius) ? (this.Width / 2.0f - currentStyle.BorderWidth) : cornerRadius;

      g.SmoothingMode = SmoothingMode.AntiAlias;
      // Insets the path by half the border width, truncated: a border of 1 gives 0, and a border
      // of 3 gives 1.
      int pixelOffset = (int)(currentStyle.BorderWidth / 2.0f);
      GraphicsPath path = RoundedRectangle.Create(pixelOffset, pixelOffset, Width - (pixelOffset * 2) - 1, Height - (pixelOffset * 2) - 1, currentRadius, RoundedRectangle.RectangleCorners.All);
      g.FillPath(new SolidBrush(currentStyle.BackColor), path);
      // Later fills are clipped to the rounded shape, so the square gradient and the hover
      // rectangle stay inside the corners.
      g.SetClip(path);

      if (!currentStyle.Flat)
      {
        Color topGradientColorTop = Color.FromArgb(120, 0, 0, 0);
        Color topGradientColorBottom = Color.FromArgb(0, 255, 255, 255);
        LinearGradientBrush topGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), topGradientColorTop, topGradientColorBottom);
        // When pressed, the gradient runs the other way, darker at the bottom, with alpha 130.
        if ((animateOnClick && !enableToggle && isMouseDown) || (enableToggle && toggled))
        {
          topGradientColorTop = Color.FromArgb(130, 0, 0, 0);
          topGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height), topGradientColorBottom, topGradientColorTop);
        }
        g.FillRectangle(topGradientBrush, 1, 1, this.Width - 2, this.Height - 2);
      }

      // Offsets all following drawing by translatePx and intersects the clip with a copy of the
      // path moved translatePx to the right.
      if ((animateOnClick && !enableToggle && isMouseDown) || (enableToggle && toggled))
      {
        g.TranslateTransform(translatePx, translatePx);

        Matrix intersectMatrix = new Matrix();
        intersectMatrix.Translate(translatePx, 0);
        GraphicsPath intersectPath = (GraphicsPath)path.Clone();
        intersectPath.Transform(intersectMatrix);

        g.SetClip(intersectPath, CombineMode.Intersect);
      }

      if (!currentStyle.Flat)
      {
        Color bottomGradientColorTop = Color.FromArgb(150, 255, 255, 255);
        Color bottomGradientColorBottom = Color.FromArgb(50, 255, 255, 255);
        LinearGradientBrush bottomGradientBrush = new LinearGradientBrush(new Point(0, 0), new Point(0, this.Height / 2 + 1), bottomGradientColorTop, bottomGradientColorBottom);

        // The gloss is a rounded shape over the upper half, inset one pixel, fading from alpha 150
        // to 50 white.
        GraphicsPath ovalPath = RoundedRectangle.Create(pixelOffset + 1, pixelOffset + 1, Width - (pixelOffset * 2) - 3, Height / 2 - (pixelOffset * 2), currentRadius, RoundedRectangle.RectangleCorners.All);
        // While pressed, the gloss moves to the lower half and fades upward; it widens by a
        // quarter of the width, so for Width 80 it starts 10 px further left and is 20 px wider.
        if ((animateOnClick && !enableToggle && isMouseDown) || (enableToggle && toggled))
        {
          bottomGradientColorTop = Color.FromArgb(100, 255, 255, 255);
          bottomGradientBrush = new LinearGradientBrush(new Point(0, this.Height + 1), new Point(0, 0), bottomGradientColorTop, bottomGradientColorBottom);
          g.TranslateTransform(0, this.Height / 2);
          ovalPath = RoundedRectangle.Create(-(this.Width / 8) + pixelOffset + 1, pixelOffset + 1, Width - (pixelOffset * 2) - 3 + Width / 4, Height / 2 - (pixelOffset * 2), currentRadius, RoundedRectangle.RectangleCorners.All);
        }

        g.FillPath(bottomGradientBrush, ovalPath);
        // Undoes only the half-height shift, so the content is drawn with just the sunken offset.
        if ((animateOnClick && !enableToggle && isMouseDown) || (enableToggle && toggled))
          g.TranslateTransform(0, -this.Height / 2);
      }

      DrawButtonContent(g, currentStyle);

      // Removes the sunken offset before the hover tint, so the tint covers the face unshifted.
      if ((animateOnClick && !enableToggle && isMouseDown) || (enableToggle && toggled))
      {
        g.TranslateTransform(-translatePx, -translatePx);
      }


      if (isMouseOver)
      {
        System.Drawing.Brush pressedHightlight = new System.Drawing.SolidBrush(highlightColor);
        g.FillRectangle(pressedHightlight, 0, 0, this.Width, this.Height);
      }

      g.ResetClip();

      if (currentStyle.BorderWidth > 0)
        g.DrawPath(new Pen(currentStyle.BorderColor, currentStyle.BorderWidth), path);
    }

    /// <summary>
    /// Centers the text and the optional image as one group, with the image 5 px left of the text.
    /// E.g. Width 100, image 16 wide, text 40 wide: the total is 61, x = 50 - 30.5 = 19.5, the text
    /// box starts at 40.5, and the image at 40.5 - 5 - 16 = 19.5 plus ImageOffset.X.
    /// </summary>
    private void DrawButtonContent(Graphics g, ButtonStyle currentStyle)
    {
      int iconSpace = 5;
      //Text and image
      int space_for_text = image == null ? this.Width : this.Width - image.Width - iconSpace;
      SizeF textSize = g.MeasureString(Text, Font, space_for_text);

      SizeF totalSize = textSize;
      if (image != null)
        totalSize.Width += image.Width + iconSpace;

      // Width / 2 and Height / 2 are integer divisions, so an odd size moves the center down by
      // half a pixel.
      float x = this.Width / 2 - totalSize.Width / 2;
      float y = this.Height / 2 - textSize.Height / 2;

      RectangleF textAndImageRect = new RectangleF(x, y, textSize.Width, textSize.Height);
      if (image != null)
        textAndImageRect.X += image.Width + iconSpace;

      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Center;
      format.LineAlignment = StringAlignment.Center;


      //Draw shadow
      if (currentStyle.TextShadow)
      {
        // The shadow is the same text drawn first, one pixel right and down, so the main text
        // covers it.
        RectangleF shadowRect = textAndImageRect;
        shadowRect.X += 1;
        shadowRect.Y += 1;
        g.DrawString(text, Font, new System.Drawing.SolidBrush(currentStyle.TextShadowColor), shadowRect, format);
      }
      //Draw text
      g.DrawString(text, Font, new System.Drawing.SolidBrush(ForeColor), textAndImageRect, format);
      //Draw Image
      if (image != null)
      {
        // The image is centered vertically on the control, not on the text, and then moved by
        // ImageOffset.
        float iy = this.Height / 2 - image.Height / 2 + imageOffset.Y;
        float ix = textAndImageRect.X - iconSpace - image.Width + imageOffset.X;
        g.DrawImage(image, ix, iy, image.Width, image.Height);
      }
    }

    private void RoundButton2_MouseEnter(object sender, System.EventArgs e)
    {
      isMouseOver = true;
      this.Refresh();
    }

    /// <summary>
    /// Disabled wins over everything else; the down style applies to any left press when not
    /// toggling, even with AnimateOnClick off, and otherwise only while toggled.
    /// </summary>
    private ButtonStyle GetCurrentButtonStyle()
    {
      if (!this.Enabled)
        return buttonStyleDisabled;

      if ((!enableToggle && isMouseDown) || (enableToggle && toggled))
        return buttonStyleDown;

      return buttonStyleNormal;
    }
    private void RoundButton2_MouseLeave(object sender, System.EventArgs e)
    {
      isMouseOver = false;
      this.Refresh();
    }

    /// <summary>
    /// Only the left button counts; with toggling on, each press flips Toggled, so the state
    /// changes on press rather than on release.
    /// </summary>
    private void RoundButton2_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        isMouseDown = true;
        if (enableToggle)
        {
          toggled = !toggled;
        }
        this.Refresh();
      }
    }

    /// <summary>
    /// Release clears only the pressed flag, so a toggled state lasts until the next press.
    /// </summary>
    private void RoundButton2_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      if (e.Button == MouseButtons.Left)
      {
        isMouseDown = false;
        this.Refresh();
      }
    }

    /// <summary>
    /// Repaints so the disabled style appears; the EnabledChanged handler wired in
    /// InitializeComponent repaints a second time.
    /// </summary>
    protected override void OnEnabledChanged(EventArgs e)
    {
      this.Refresh();
      base.OnEnabledChanged(e);
    }


    private void ShinyButton_EnabledChanged(object sender, EventArgs e)
    {
      this.Refresh();
    }


    protected override void Dispose(bool disposing)
    {
      if (disposing)
        if (components != null)
          components.Dispose();

      base.Dispose(disposing);
    }
  }
}
