/*
 * Implements a modal dialog for choosing an inclusive range of subscriber IDs and how subscribers
 * in that range are drawn on the map: either the "Default" marker or a named vehicle image with
 * highlight colour, underlay colour, size percent and an optional bearing arrow. Callers can
 * prefill the controls with SetRange, show the dialog, and after OK read the result with GetRange,
 * which returns null when From exceeds To. All state lives in the controls themselves. Every input
 * handler only invalidates pictureBox1, whose Paint handler redraws three sample markers
 * (available, stopped, unavailable) from the current control values. Combo box index 0 ("Default")
 * is the switch that the getter, the setter, the visibility toggle and every paint routine test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using GPSDisplay.MapGUI;
using GPSDisplay;
namespace SelvoRix.GPSSubscriberControls
{
  /// <summary>
  /// Dialog form with no fields beyond its controls, so GetRange, SetRange and the paint routines
  /// all read and write the controls directly and stay consistent with what the user sees.
  /// </summary>
  public class SubscriberRangeEditorForm : Form
  {

    #region Constructor
    /// <summary>
    /// Puts "Default" before the image names, so index 0 always means the default marker and
    /// indices 1 and up are image base names. Selecting index 0 leaves a new dialog in the default
    /// state with the underlay and size controls hidden.
    /// </summary>
    public SubscriberRangeEditorForm ()
    {
      // Must run first, because every control used below, including cboSubscriberDisplay, is
      // created there.
      InitializeComponent ();
      string [] sa = GPSVehicleDisplay.GetAllImageBaseNames ();
      cboSubscriberDisplay.Items.Add ("Default");
      cboSubscriberDisplay.Items.AddRange (sa);
      cboSubscriberDisplay.SelectedIndex = 0;
    }
    #endregion

    #region Public functions
    /// <summary>
    /// Builds the result from the current control values and returns null when From is greater than
    /// To. Example: From 5, To 3 gives null; From 5, To 5 gives a range holding one subscriber. The
    /// OK handler uses the null result to keep the dialog open, so any caller that reads the range
    /// should also be ready for null.
    /// </summary>
    public Range GetRange ()
    {
      Range ret = null;
      // The spinners' Minimum of 1 keeps both values positive before the decimal-to-ulong
      // conversion.
      ulong min = (ulong) spnFromID.Value;
      ulong max = (ulong) spnToID.Value;

      if (min <= max)
      {
        ret = new Range (min, max);
        // Index 0 is the "Default" entry added first in the constructor.
        if (this.cboSubscriberDisplay.SelectedIndex == 0)
        {
          // In default mode the pickers and the size spinner are ignored. Fixed values are stored
          // instead, so a default range holds the same data whatever the hidden controls still
          // contain.
          ret.VehicleType = UserDisplayVehicleType.Default;
          ret.ImageFileName = "";
          ret.UnderlayColor = Color.Transparent;
          ret.HighlightColor = Color.Transparent;
          ret.ResizePercent = 1;
        }
        else
        {
          ret.VehicleType = UserDisplayVehicleType.Custom_Image;
          // The combo text is one of the base names from GPSVehicleDisplay.GetAllImageBaseNames,
          // and the same name is passed back to GetImage when drawing.
          ret.ImageFileName = this.cboSubscriberDisplay.Text;
          ret.UnderlayColor = this.underlayColorPicker.SelectedColor;
          ret.HighlightColor = this.highlightColorPicker.SelectedColor; ;
          // Converts the spinner's percent into a factor. For example, 150 becomes 1.5, and the
          // allowed range 50–250 gives factors from 0.5 to 2.5.
          ret.ResizePercent = (float) sizeUpDown.Value / 100f;
        }
        // Set outside the branch because the bearing arrow applies to both the default marker and
        // custom images.
        ret.ShowBearingArrow = this.chkShowBearing.Checked;
      }
      return ret;
    }

    /// <summary>
    /// Does the reverse of GetRange, loading a stored range into the controls before the dialog is
    /// shown. The values must fall within the spinners' bounds: IDs from 1 to 16776415, and a
    /// resizePercent between 0.5 and 2.5 so that it maps to 50–250. Nothing here checks min against
    /// max; that check happens only when OK is pressed.
    /// </summary>
    public void SetRange (ulong min, ulong max, UserDisplayVehicleType vehicleType, string ImageFileName ,
          Color highlightColor, Color underlayColor, float resizePercent, bool showBearing)
    {
      spnFromID.Value = min;
      spnToID.Value = max;
      // For a custom type the image is chosen by its name through the combo's Text rather than by
      // index, so ImageFileName should match one of the listed base names.
      if (vehicleType == UserDisplayVehicleType.Default)
      {
        this.cboSubscriberDisplay.SelectedIndex = 0;
      }
      else
      {
        this.cboSubscriberDisplay.Text = ImageFileName;
      }

      // Colours are loaded even for the Default type. The highlight colour still affects the
      // preview, because it fills the bearing arrow.
      highlightColorPicker.SelectedColor = highlightColor;
      underlayColorPicker.SelectedColor = underlayColor;
      // Turns the factor back into a percent. For example, 1.25 becomes 125, and the stored
      // default of 1 becomes 100.
      sizeUpDown.Value = (decimal) (100f * resizePercent);
      chkShowBearing.Checked = showBearing;
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Calls GetRange only to validate and then discards the result. A caller that wants the range
    /// must call GetRange again after the dialog closes. When validation fails, the message is
    /// shown and DialogResult is left unset, so a modal dialog stays open for correction.
    /// </summary>
    private void btnOK_Click (object sender, EventArgs e)
    {
      if (GetRange () == null)
      {
        ComponentFactory.Krypton.Toolkit.KryptonMessageBox.Show (this, "Subscriber 'From' ID may not exceed 'To' ID.", "", MessageBoxButtons.OK, MessageBoxIcon.Hand);
      }
      else
      {
        // Setting DialogResult closes a dialog shown with ShowDialog and returns OK to the caller.
        DialogResult = DialogResult.OK;
      }
    }

    private void btnCancel_Click (object sender, EventArgs e)
    {
      // Closes a modal dialog with Cancel. The control values are left as they are, but the caller
      // has no reason to read them.
      DialogResult = DialogResult.Cancel;
    }
    /// <summary>
    /// Each change handler below only schedules a repaint. Drawing is left to pictureBox1_Paint,
    /// which reads all controls again.
    /// </summary>
    private void sizeUpDown_ValueChanged (object sender, EventArgs e)
    {
      repaintVehicle ();
    }

    /// <summary>
    /// Matches the picker's parameterless MethodInvoker event signature wired in
    /// InitializeComponent.
    /// </summary>
    private void underlayColorPicker_OnSelectedColorChange ()
    {
      repaintVehicle ();
    }
 
    /// <summary>
    /// Transparent acts as "no colour". For the highlight, paintAvailable then falls back to light
    /// green. The repaint is called here explicitly, so the preview updates whether or not the
    /// picker raises its change event for a programmatic change.
    /// </summary>
    private void btnUnderlayColorClear_Click (object sender, EventArgs e)
    {
      this.underlayColorPicker.SelectedColor = Color.Transparent;
      repaintVehicle ();
    }

    private void highlightColorPicker_OnSelectedColorChange ()
    {
      repaintVehicle ();
    }

    private void btnHighlightColorClear_Click (object sender, EventArgs e)
    {
      this.highlightColorPicker.SelectedColor = Color.Transparent;
      repaintVehicle ();
    }

    /// <summary>
    /// Underlay colour and size only matter for custom images, so their controls are shown only
    /// when an image is selected. The highlight picker stays visible in both modes because it also
    /// colours the bearing arrow.
    /// </summary>
    private void cboSubscriberDisplay_SelectedIndexChanged (object sender, EventArgs e)
    {
      if (this.cboSubscriberDisplay.SelectedIndex != 0)
      {
        this.underlayColorPicker.Visible = true;
        this.btnUnderlayColorClear.Visible = true;
        this.lblUnderlayColor.Visible = true;
        this.sizeUpDown.Visible = true;
        this.lblPercent.Visible = true;
        this.lblSize.Visible = true;
      }
      else
      {
        this.underlayColorPicker.Visible = false;
        this.btnUnderlayColorClear.Visible = false;
        this.lblUnderlayColor.Visible = false;
        this.sizeUpDown.Visible = false;
        this.lblPercent.Visible = false;
        this.lblSize.Visible = false;
      }
      repaintVehicle ();
    }

    private void chkShowBearing_CheckedChanged (object sender, EventArgs e)
    {
      repaintVehicle ();
    }
    #endregion

    #region Private functions
    /// <summary>
    /// Only invalidates the preview box. Repeated changes before the next paint result in a single
    /// redraw by pictureBox1_Paint.
    /// </summary>
    private void repaintVehicle ()
    {
      pictureBox1.Invalidate ();
    }

    /// <summary>
    /// Clears the box to white, then picks the marker size. The default marker is a fixed 28×28; a
    /// custom image uses 43×43 scaled by the size percent, with fractions truncated. For example,
    /// 150% gives 64×64 and 50% gives 21×21. Three samples are centred horizontally at 1/6, 3/6 and
    /// 5/6 of the height. For the 346×340 box that means x 173 and y 56, 170 and 283. The clip
    /// bounds cover the whole box after the full Invalidate in repaintVehicle.
    /// </summary>
    private void pictureBox1_Paint (object sender, PaintEventArgs e)
    {
      Graphics g = e.Graphics;
      RectangleF rect = g.ClipBounds;
      using (SolidBrush br = new SolidBrush (Color.White))
      {
        g.FillRectangle (br, rect);
      }

      int NormalWidth = 43;
      int NormalHeight = 43;
      int Width = NormalWidth;
      int Height = NormalHeight;
      if (cboSubscriberDisplay.SelectedIndex == 0)
      {
        Width = 28;
        Height = 28;
      }
      else
      {
        Width = (int) ((float) NormalWidth * ((float) sizeUpDown.Value / 100.0f));
        Height = (int) ((float) NormalHeight * ((float) sizeUpDown.Value / 100.0f));
      }
      // Fixed sample distance and bearing, used only so the preview arrow has something to show.
      int distanceValue = 45;
      float bearingAngle = 45f;
      int x0 = (int) ((float) rect.Width / 2f);
      int y0 = (int) ((float) rect.Height * 1f / 6f);
      paintAvailable (g, Width, Height, x0, y0, distanceValue, bearingAngle);


      int x1 = (int) ((float) rect.Width / 2f);
      int y1 = (int) ((float) rect.Height * 3f / 6f);
      paintStopped (g, Width, Height, x1, y1);

      int x2 = (int) ((float) rect.Width / 2f);
      int y2 = (int) ((float) rect.Height * 5f / 6f);
      paintUnavailable (g, Width, Height, x2, y2);
    }

    /// <summary>
    /// Draws the "available" sample. When Show Bearing is checked, the arrow is drawn in three
    /// passes: under the marker first, then a faint wide version and a thin version over it, so the
    /// arrow stays visible whether the marker is a circle or an image.
    /// </summary>
    private void paintAvailable (Graphics g, int width, int height, int x0, int y0, int distanceVal, float BearingAngle)
    {
      // Converts the centre point into a top-left corner. For example, centre (173, 56) with a
      // 28-pixel marker gives (159, 42).
      int x1 = x0 - width / 2;
      int y1 = y0 - height / 2;
      Color fillcolor = Color.LightGreen;
      Color arrowColor = Color.Black;

      if (this.chkShowBearing.Checked)
      {
        // Compares ARGB values rather than Color objects, because Color equality also compares
        // named-colour identity, while transparency is meant here by value. With the pickers'
        // initial White, the arrow fill is white until Clear is pressed, after which it becomes
        // light green.
        if (this.highlightColorPicker.SelectedColor.ToArgb () != Color.Transparent.ToArgb ())
        {
          fillcolor = this.highlightColorPicker.SelectedColor;
        }
        // Drawn before the marker, so the marker paints over the arrow where the two overlap.
        GPSVehicleDisplay.DrawArrow (g, fillcolor, arrowColor, x0, y0, distanceVal, distanceVal, 6, 2, BearingAngle, 3);
      }

      if (cboSubscriberDisplay.SelectedIndex == 0)
      {
        paintCircle (g, Color.LightGreen, 2, width, height, x1, y1);
      }
      else
      {
        DrawVehicleImage (g, width, height, x1, y1, true, false);
      }

      if (this.chkShowBearing.Checked)
      {
        // Alpha 32 out of 255 makes a mostly transparent copy of the arrow colour, which is black
        // here, for the wide pass.
        GPSVehicleDisplay.DrawArrow (g, Color.FromArgb (32, (int) (arrowColor.R), (int) (arrowColor.G), (int) (arrowColor.B)),
                                                   Color.Black, x0, y0, distanceVal, distanceVal, 6, 2, BearingAngle, 8);
        GPSVehicleDisplay.DrawArrow (g, fillcolor, arrowColor, x0, y0, distanceVal, distanceVal, 6, 2, BearingAngle, 1);
      }
    }

    /// <summary>
    /// Draws the "unavailable" sample: a light grey circle by default, or the image requested with
    /// isAvailable false.
    /// </summary>
    private void paintUnavailable (Graphics g, int width, int height, int x0, int y0)
    {
      int x1 = x0 - width / 2;
      int y1 = y0 - height / 2;
      if (cboSubscriberDisplay.SelectedIndex == 0)
      {
        paintCircle (g, Color.LightGray, 2, width, height, x1, y1);
      }
      else
      {
        DrawVehicleImage (g, width, height, x1, y1, false, false);
      }
    }

    /// <summary>
    /// Draws the "stopped" sample: a stop sign by default, or the image requested as available and
    /// stopped.
    /// </summary>
    private void paintStopped (Graphics g, int width, int height, int x0, int y0)
    {
      int x1 = x0 - width / 2;
      int y1 = y0 - height / 2;
      if (cboSubscriberDisplay.SelectedIndex == 0)
      {
        paintStopSign (g, width, height, x1, y1);
      }
      else
      {
        DrawVehicleImage (g, width, height, x1, y1, true, true);
      }
    }

    /// <summary>
    /// Gets the image for the selected base name, the picker colours and the given state from
    /// GPSVehicleDisplay.GetImage. It draws nothing when that returns null. The image is scaled to
    /// fit inside width×height with its aspect ratio kept, then centred. Example: a 64×32 image in
    /// a 43×43 box gives scale 0.671875 and a 43×21 image at (x1, y1 + 11).
    /// </summary>
    public void DrawVehicleImage (Graphics g, int width, int height, int x1, int y1, bool isAvailable, bool isStopped)
    {
      Image tempImage = GPSVehicleDisplay.GetImage (
              this.cboSubscriberDisplay.Text,
              underlayColorPicker.SelectedColor,
              highlightColorPicker.SelectedColor,
              isAvailable, isStopped);
      if (tempImage != null)
      {
        float scale = Math.Min ((float) width / (float) tempImage.Width, (float) height / (float) tempImage.Height);
        int newWidth = (int) (tempImage.Width * scale);
        int newHeight = (int) (tempImage.Height * scale);

        int newX = x1 + (width - newWidth) / 2;
        int newY = y1 + (height - newHeight) / 2;
        g.DrawImage (tempImage, new Rectangle (newX, newY, newWidth, newHeight));
      }
    }

    /// <summary>
    /// Insets the ellipse by half the pen width on each side, so the stroke centred on the edge
    /// stays inside the width×height box. Example: pen 2 in a 28 box gives offset 1 and a 26×26
    /// ellipse. The outline uses a darker shade of the fill colour.
    /// </summary>
    private void paintCircle (Graphics g, System.Drawing.Color color, int PenWidth, int width, int height, int x1, int y1)
    {
      using (Pen extPen = new Pen (ControlPaint.Dark (color)))
      {
        extPen.Width = PenWidth;
        using (SolidBrush br = new SolidBrush (color))
        {
          float offset = extPen.Width / 2;
          float doubleoffset = extPen.Width;
          g.FillEllipse (br, x1 + offset, y1 + offset, width - doubleoffset, height - doubleoffset);
          g.DrawEllipse (extPen, x1 + offset, y1 + offset, width - doubleoffset, height - doubleoffset);
        }
      }
    }

    /// <summary>
    /// Builds the polygon path inside a box inset by ceil(3/2) = 2 pixels on each side, so the
    /// 3-pixel border fits; a 28 box gives a 24×24 path at (x+2, y+2). Painting order matters. The
    /// black border comes first, then the dark red fill covers its inner half, then a 2-pixel light
    /// grey stroke on the same path is narrower than the black one, so a sliver of black stays
    /// outside the grey line.
    /// </summary>
    private void paintStopSign (Graphics g, int width, int height, int x, int y)
    {
      float borderWidth = 3;
      int offSetHalf = (int) Math.Ceiling (borderWidth / 2);

      using (System.Drawing.Drawing2D.GraphicsPath path =
                     GPSDisplay.GraphicsUtil.
                        CreatePolygonPath (g, 22.5f, 8, x + offSetHalf, y + offSetHalf, width - (offSetHalf * 2), height - (offSetHalf * 2)))
      {
        Pen p = new Pen (Color.Black, borderWidth);
        p.Alignment = PenAlignment.Center;
        g.DrawPath (p, path);
        p.Dispose ();

        Color backgroundColor = Color.FromArgb (220, 220, 220);
        g.FillPath (new SolidBrush (Color.FromArgb (170, 0, 0)), path);
        Pen p2 = new Pen (backgroundColor);
        p2.Width = (borderWidth - 1);
        g.DrawPath (p2, path);
        p2.Dispose ();

        // Starts from the form's own Font and asks the helper for the largest size at which "S"
        // fits the marker box. The text is then measured and centred, with a half-pixel horizontal
        // nudge.
        float newFontSize = Shared.AutoScaleText.GetLargestFontSizeToFitRect (g, Font, new Size (width, height), "S");
        using (Font new_font = new Font (Font.FontFamily, newFontSize, Font.Style))
        {
          SizeF neededSize = g.MeasureString ("S", new_font);
          g.DrawString ("S", new_font, new SolidBrush (backgroundColor),
                               (float) ((x + width / 2.0 - neededSize.Width / 2.0) + 0.5),
                               (float) (y + height / 2.0 - neededSize.Height / 2.0));
        }
      }
    }
    #endregion

    #region InitializeComponent related stuff
    /// <summary>
    /// InitializeComponent never assigns components, so it stays null here. The controls are
    /// disposed as children of the form through base.Dispose.
    /// </summary>
    protected override void Dispose (bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose ();
      }
      base.Dispose (disposing);
    }

    /// <summary>
    /// The controls below are created and wired in InitializeComponent. The rest of the class reads
    /// state from them rather than keeping copies.
    /// </summary>
    private System.ComponentModel.IContainer components = null;
    private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;
    private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnFromID;
    private ComponentFactory.Krypton.Toolkit.KryptonWrapLabel kryptonWrapLabel1;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnCancel;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnOK;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel1;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel lblFrom;
    private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown spnToID;
    private ComponentFactory.Krypton.Toolkit.KryptonCheckBox chkShowBearing;
    private ComponentFactory.Krypton.Toolkit.KryptonComboBox cboSubscriberDisplay;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel2;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel lblUnderlayColor;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel kryptonLabel3;
    private PictureBox pictureBox1;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel lblPercent;
    private ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown sizeUpDown;
    private ComponentFactory.Krypton.Toolkit.KryptonLabel lblSize;
    private ColorPicker highlightColorPicker;
    private ColorPicker underlayColorPicker;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnHighlightColorClear;
    private ComponentFactory.Krypton.Toolkit.KryptonButton btnUnderlayColorClear;
    /// <summary>
    /// Creates every control, sets its layout and bounds, and attaches the event handlers.
    /// BeginInit/SuspendLayout at the start are paired with EndInit/ResumeLayout at the end, so
    /// property changes are applied as one batch.
    /// </summary>
    private void InitializeComponent ()
    {
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            this.underlayColorPicker = new ColorPicker();
            this.highlightColorPicker = new ColorPicker();
            this.lblPercent = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.sizeUpDown = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.lblSize = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblUnderlayColor = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonLabel3 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.chkShowBearing = new ComponentFactory.Krypton.Toolkit.KryptonCheckBox();
            this.cboSubscriberDisplay = new ComponentFactory.Krypton.Toolkit.KryptonComboBox();
            this.kryptonLabel2 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.kryptonWrapLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonWrapLabel();
            this.btnCancel = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnOK = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnHighlightColorClear = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.btnUnderlayColorClear = new ComponentFactory.Krypton.Toolkit.KryptonButton();
            this.kryptonLabel1 = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.lblFrom = new ComponentFactory.Krypton.Toolkit.KryptonLabel();
            this.spnToID = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            this.spnFromID = new ComponentFactory.Krypton.Toolkit.KryptonNumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.underlayColorPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.underlayColorPicker.Panel)).BeginInit();
            this.underlayColorPicker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.highlightColorPicker)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.highlightColorPicker.Panel)).BeginInit();
            this.highlightColorPicker.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSubscriberDisplay)).BeginInit();
            this.SuspendLayout();
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Controls.Add(this.underlayColorPicker);
            this.kryptonPanel1.Controls.Add(this.highlightColorPicker);
            this.kryptonPanel1.Controls.Add(this.lblPercent);
            this.kryptonPanel1.Controls.Add(this.sizeUpDown);
            this.kryptonPanel1.Controls.Add(this.lblSize);
            this.kryptonPanel1.Controls.Add(this.lblUnderlayColor);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel3);
            this.kryptonPanel1.Controls.Add(this.pictureBox1);
            this.kryptonPanel1.Controls.Add(this.chkShowBearing);
            this.kryptonPanel1.Controls.Add(this.cboSubscriberDisplay);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel2);
            this.kryptonPanel1.Controls.Add(this.kryptonWrapLabel1);
            this.kryptonPanel1.Controls.Add(this.btnCancel);
            this.kryptonPanel1.Controls.Add(this.btnOK);
            this.kryptonPanel1.Controls.Add(this.btnHighlightColorClear);
            this.kryptonPanel1.Controls.Add(this.btnUnderlayColorClear);
            this.kryptonPanel1.Controls.Add(this.kryptonLabel1);
            this.kryptonPanel1.Controls.Add(this.lblFrom);
            this.kryptonPanel1.Controls.Add(this.spnToID);
            this.kryptonPanel1.Controls.Add(this.spnFromID);
            this.kryptonPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.kryptonPanel1.Location = new System.Drawing.Point(0, 0);
            this.kryptonPanel1.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(751, 517);
            this.kryptonPanel1.TabIndex = 0;
            // 
            // underlayColorPicker
            // 
            this.underlayColorPicker.Location = new System.Drawing.Point(159, 291);
            this.underlayColorPicker.Margin = new System.Windows.Forms.Padding(4);
            this.underlayColorPicker.Name = "underlayColorPicker";
            // Both pickers start at White rather than Transparent, so a new custom image gets a
            // white underlay and the bearing arrow a white fill until the Clear buttons are used.
            this.underlayColorPicker.SelectedColor = System.Drawing.Color.White;
            this.underlayColorPicker.Size = new System.Drawing.Size(62, 40);
            this.underlayColorPicker.TabIndex = 7;
            this.underlayColorPicker.OnSelectedColorChange += new System.Windows.Forms.MethodInvoker(this.underlayColorPicker_OnSelectedColorChange);
            // 
            // highlightColorPicker
            // 
            this.highlightColorPicker.Location = new System.Drawing.Point(159, 224);
            this.highlightColorPicker.Margin = new System.Windows.Forms.Padding(4);
            this.highlightColorPicker.Name = "highlightColorPicker";
            this.highlightColorPicker.SelectedColor = System.Drawing.Color.White;
            this.highlightColorPicker.Size = new System.Drawing.Size(62, 40);
            this.highlightColorPicker.TabIndex = 5;
            this.highlightColorPicker.OnSelectedColorChange += new System.Windows.Forms.MethodInvoker(this.highlightColorPicker_OnSelectedColorChange);
            // 
            // btnHighlightColorClear
            // 
            this.btnHighlightColorClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnHighlightColorClear.Location = new System.Drawing.Point(250, 224);
            this.btnHighlightColorClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnHighlightColorClear.Name = "btnHighlightColorClear";
            this.btnHighlightColorClear.OverrideDefault.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.OverrideFocus.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.Size = new System.Drawing.Size(100, 31);
            this.btnHighlightColorClear.StateCommon.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.StateDisabled.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.StateNormal.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.StatePressed.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.StateTracking.Content.Image.Transparency = ((float)(-1));
            this.btnHighlightColorClear.TabIndex = 6;
            this.btnHighlightColorClear.Values.Text = "Clear";
            this.btnHighlightColorClear.Click += new System.EventHandler(this.btnHighlightColorClear_Click);
            // 
            // btnUnderlayColorClear
            // 
            this.btnUnderlayColorClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUnderlayColorClear.Location = new System.Drawing.Point(250, 291);
            this.btnUnderlayColorClear.Margin = new System.Windows.Forms.Padding(4);
            this.btnUnderlayColorClear.Name = "btnHighlightColorClear";
            this.btnUnderlayColorClear.OverrideDefault.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.OverrideFocus.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.Size = new System.Drawing.Size(100, 31);
            this.btnUnderlayColorClear.StateCommon.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.StateDisabled.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.StateNormal.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.StatePressed.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.StateTracking.Content.Image.Transparency = ((float)(-1));
            this.btnUnderlayColorClear.TabIndex = 8;
            this.btnUnderlayColorClear.Values.Text = "Clear";
            this.btnUnderlayColorClear.Click += new System.EventHandler(this.btnUnderlayColorClear_Click);
            // 
            // kryptonLabel1
            // 
            this.kryptonLabel1.Location = new System.Drawing.Point(16, 108);
            this.kryptonLabel1.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonLabel1.Name = "kryptonLabel1";
            this.kryptonLabel1.Size = new System.Drawing.Size(51, 24);
            this.kryptonLabel1.StateCommon.Image.Transparency = ((float)(-1));
            this.kryptonLabel1.StateDisabled.Image.Transparency = ((float)(-1));
            this.kryptonLabel1.StateNormal.Image.Transparency = ((float)(-1));
            this.kryptonLabel1.TabIndex = 2;
            this.kryptonLabel1.Values.Text = "To ID:";
            // 
            // lblSize
            // 
            this.lblSize.Location = new System.Drawing.Point(16, 364);
            this.lblSize.Margin = new System.Windows.Forms.Padding(4);
            this.lblSize.Name = "lblSize";
            this.lblSize.Size = new System.Drawing.Size(42, 24);
            this.lblSize.StateCommon.Image.Transparency = ((float)(-1));
            this.lblSize.StateDisabled.Image.Transparency = ((float)(-1));
            this.lblSize.StateNormal.Image.Transparency = ((float)(-1));
            this.lblSize.TabIndex = 9;
            this.lblSize.Values.Text = "Size:";
            // 
            // lblFrom
            // 
            this.lblFrom.Location = new System.Drawing.Point(16, 71);
            this.lblFrom.Margin = new System.Windows.Forms.Padding(4);
            this.lblFrom.Name = "lblFrom";
            this.lblFrom.Size = new System.Drawing.Size(69, 24);
            this.lblFrom.StateCommon.Image.Transparency = ((float)(-1));
            this.lblFrom.StateDisabled.Image.Transparency = ((float)(-1));
            this.lblFrom.StateNormal.Image.Transparency = ((float)(-1));
            this.lblFrom.TabIndex = 1;
            this.lblFrom.Values.Text = "From ID:";
            // 
            // spnToID
            // 
            this.spnToID.Location = new System.Drawing.Point(159, 107);
            this.spnToID.Margin = new System.Windows.Forms.Padding(4);
            // Both ID spinners share the same bounds, from 1 to 16776415, so GetRange's From ≤ To
            // test is the only rule linking the two fields.
            this.spnToID.Maximum = new decimal(new int[] {
            16776415,
            0,
            0,
            0});
            this.spnToID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnToID.Name = "spnToID";
            this.spnToID.Size = new System.Drawing.Size(124, 28);
            this.spnToID.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnToID.StateCommon.Border.Rounding = 3;
            this.spnToID.TabIndex = 1;
            this.spnToID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // Both spinners start at 1, so an untouched dialog yields the single-ID range 1–1.
            this.spnToID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // spnFromID
            // 
            this.spnFromID.Location = new System.Drawing.Point(159, 65);
            this.spnFromID.Margin = new System.Windows.Forms.Padding(4);
            this.spnFromID.Maximum = new decimal(new int[] {
            16776415,
            0,
            0,
            0});
            this.spnFromID.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spnFromID.Name = "spnFromID";
            this.spnFromID.Size = new System.Drawing.Size(124, 28);
            this.spnFromID.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.spnFromID.StateCommon.Border.Rounding = 3;
            this.spnFromID.TabIndex = 0;
            this.spnFromID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.spnFromID.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // sizeUpDown
            // 
            this.sizeUpDown.Increment = new decimal(new int[] {
            25,
            0,
            0,
            0});
            this.sizeUpDown.Location = new System.Drawing.Point(159, 364);
            this.sizeUpDown.Margin = new System.Windows.Forms.Padding(4);
            this.sizeUpDown.Maximum = new decimal(new int[] {
            250,
            0,
            0,
            0});
            this.sizeUpDown.Minimum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.sizeUpDown.Name = "sizeUpDown";
            this.sizeUpDown.Size = new System.Drawing.Size(124, 28);
            this.sizeUpDown.StateCommon.Border.DrawBorders = ((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders)((((ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Top | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Bottom) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Left) 
            | ComponentFactory.Krypton.Toolkit.PaletteDrawBorders.Right)));
            this.sizeUpDown.StateCommon.Border.Rounding = 3;
            this.sizeUpDown.TabIndex = 12;
            this.sizeUpDown.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.sizeUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // Wired after the initial Value is set, so setting up the spinner does not trigger a
            // repaint before the form exists.
            this.sizeUpDown.ValueChanged += new System.EventHandler(this.sizeUpDown_ValueChanged);
            // 
            // lblPercent
            // 
            this.lblPercent.Location = new System.Drawing.Point(291, 367);
            this.lblPercent.Margin = new System.Windows.Forms.Padding(4);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(24, 24);
            this.lblPercent.StateCommon.Image.Transparency = ((float)(-1));
            this.lblPercent.StateDisabled.Image.Transparency = ((float)(-1));
            this.lblPercent.StateNormal.Image.Transparency = ((float)(-1));
            this.lblPercent.TabIndex = 13;
            this.lblPercent.Values.Text = "%";
            // 
            // lblUnderlayColor
            // 
            this.lblUnderlayColor.Location = new System.Drawing.Point(13, 298);
            this.lblUnderlayColor.Margin = new System.Windows.Forms.Padding(4);
            this.lblUnderlayColor.Name = "lblUnderlayColor";
            this.lblUnderlayColor.Size = new System.Drawing.Size(117, 24);
            this.lblUnderlayColor.StateCommon.Image.Transparency = ((float)(-1));
            this.lblUnderlayColor.StateDisabled.Image.Transparency = ((float)(-1));
            this.lblUnderlayColor.StateNormal.Image.Transparency = ((float)(-1));
            this.lblUnderlayColor.TabIndex = 9;
            this.lblUnderlayColor.Values.Text = "Underlay Color:";
            // 
            // kryptonLabel3
            // 
            this.kryptonLabel3.Location = new System.Drawing.Point(16, 234);
            this.kryptonLabel3.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonLabel3.Name = "kryptonLabel3";
            this.kryptonLabel3.Size = new System.Drawing.Size(119, 24);
            this.kryptonLabel3.StateCommon.Image.Transparency = ((float)(-1));
            this.kryptonLabel3.StateDisabled.Image.Transparency = ((float)(-1));
            this.kryptonLabel3.StateNormal.Image.Transparency = ((float)(-1));
            this.kryptonLabel3.TabIndex = 8;
            this.kryptonLabel3.Values.Text = "Highlight Color:";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(381, 119);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(346, 340);
            this.pictureBox1.TabIndex = 7;
            this.pictureBox1.TabStop = false;
            // The only place the preview drawing is hooked up; every repaintVehicle call ends up
            // here.
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // chkShowBearing
            // 
            this.chkShowBearing.Location = new System.Drawing.Point(381, 89);
            this.chkShowBearing.Name = "chkShowBearing";
            this.chkShowBearing.OverrideFocus.Image.Transparency = ((float)(-1));
            this.chkShowBearing.Size = new System.Drawing.Size(118, 24);
            this.chkShowBearing.StateCommon.Image.Transparency = ((float)(-1));
            this.chkShowBearing.StateDisabled.Image.Transparency = ((float)(-1));
            this.chkShowBearing.StateNormal.Image.Transparency = ((float)(-1));
            this.chkShowBearing.TabIndex = 3;
            this.chkShowBearing.Values.Text = "Show Bearing";
            this.chkShowBearing.CheckedChanged += new System.EventHandler(this.chkShowBearing_CheckedChanged);
            // 
            // cboSubscriberDisplay
            // 
            this.cboSubscriberDisplay.DropDownWidth = 192;
            this.cboSubscriberDisplay.Location = new System.Drawing.Point(159, 167);
            this.cboSubscriberDisplay.Name = "cboSubscriberDisplay";
            this.cboSubscriberDisplay.Size = new System.Drawing.Size(192, 25);
            this.cboSubscriberDisplay.StateCommon.Item.Content.Image.Transparency = ((float)(-1));
            this.cboSubscriberDisplay.StateDisabled.Item.Content.Image.Transparency = ((float)(-1));
            this.cboSubscriberDisplay.StateNormal.Item.Content.Image.Transparency = ((float)(-1));
            this.cboSubscriberDisplay.StateTracking.Item.Content.Image.Transparency = ((float)(-1));
            this.cboSubscriberDisplay.TabIndex = 4;
            // Wired during setup, so the constructor's later SelectedIndex = 0 already runs
            // through the visibility toggle.
            this.cboSubscriberDisplay.SelectedIndexChanged += new System.EventHandler(this.cboSubscriberDisplay_SelectedIndexChanged);
            // 
            // kryptonLabel2
            // 
            this.kryptonLabel2.Location = new System.Drawing.Point(16, 167);
            this.kryptonLabel2.Margin = new System.Windows.Forms.Padding(4);
            this.kryptonLabel2.Name = "kryptonLabel2";
            this.kryptonLabel2.Size = new System.Drawing.Size(140, 24);
            this.kryptonLabel2.StateCommon.Image.Transparency = ((float)(-1));
            this.kryptonLabel2.StateDisabled.Image.Transparency = ((float)(-1));
            this.kryptonLabel2.StateNormal.Image.Transparency = ((float)(-1));
            this.kryptonLabel2.TabIndex = 4;
            this.kryptonLabel2.Values.Text = "Subscriber Display:";
            // 
            // kryptonWrapLabel1
            // 
            this.kryptonWrapLabel1.AutoSize = false;
            this.kryptonWrapLabel1.Font = new System.Drawing.Font("Segoe UI", 9F);
            this.kryptonWrapLabel1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(30)))), ((int)(((byte)(57)))), ((int)(((byte)(91)))));
            this.kryptonWrapLabel1.Location = new System.Drawing.Point(16, 11);
            this.kryptonWrapLabel1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.kryptonWrapLabel1.Name = "kryptonWrapLabel1";
            this.kryptonWrapLabel1.Size = new System.Drawing.Size(267, 50);
            this.kryptonWrapLabel1.Text = "Track a single subscriber by entering his ID in both \'from\' and \'to\'.";
            this.kryptonWrapLabel1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(603, 468);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.OverrideDefault.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.OverrideFocus.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.Size = new System.Drawing.Size(124, 31);
            this.btnCancel.StateCommon.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.StateDisabled.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.StateNormal.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.StatePressed.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.StateTracking.Content.Image.Transparency = ((float)(-1));
            this.btnCancel.TabIndex = 11;
            this.btnCancel.Values.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.Location = new System.Drawing.Point(460, 468);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4);
            this.btnOK.Name = "btnOK";
            this.btnOK.OverrideDefault.Content.Image.Transparency = ((float)(-1));
            this.btnOK.OverrideFocus.Content.Image.Transparency = ((float)(-1));
            this.btnOK.Size = new System.Drawing.Size(124, 31);
            this.btnOK.StateCommon.Content.Image.Transparency = ((float)(-1));
            this.btnOK.StateDisabled.Content.Image.Transparency = ((float)(-1));
            this.btnOK.StateNormal.Content.Image.Transparency = ((float)(-1));
            this.btnOK.StatePressed.Content.Image.Transparency = ((float)(-1));
            this.btnOK.StateTracking.Content.Image.Transparency = ((float)(-1));
            this.btnOK.TabIndex = 10;
            this.btnOK.Values.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // SubscriberRangeEditorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(751, 517);
            this.Controls.Add(this.kryptonPanel1);
            // Fixed border with no minimize or maximize box and parent-centred start, which suits
            // display through ShowDialog, where OK and Cancel close the form by setting
            // DialogResult.
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SubscriberRangeEditorForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Subscriber ID";
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.kryptonPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.underlayColorPicker.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.underlayColorPicker)).EndInit();
            this.underlayColorPicker.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.highlightColorPicker.Panel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.highlightColorPicker)).EndInit();
            this.highlightColorPicker.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cboSubscriberDisplay)).EndInit();
            this.ResumeLayout(false);

    }
    #endregion
  }
}
