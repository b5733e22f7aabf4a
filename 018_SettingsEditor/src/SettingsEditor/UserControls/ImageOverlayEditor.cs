/*
 * Edits one image overlay on a map. The constructor loads an ImageOverlayData into an
 * ImageOverlayEdit renderable drawn over the map, and the toolbar, opacity spinner, name box and
 * Browse button change that renderable and the data in place. SettingsToForm reloads the data and
 * fits the map to the overlay's corners. FormToSettings copies the renderable's bounds, the
 * spinner's opacity, and the stored path and name back out. Latitude travels in the x of each
 * PointDoubleData and longitude in y.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using SelvoRix;
using GPSDisplay.MapGUI;
using GMap.NET;
using GPSDisplay;
using GPSHandler;
using ComponentFactory.Krypton.Toolkit;

namespace SettingsEditor.UserControls
{
    public partial class ImageOverlayEditor : UserControl, ISettingsControl<ImageOverlayData>
    {
        /// <summary>
        /// The renderable that shows the overlay's image, opacity, name and geographic bounds;
        /// FormToSettings reads the bounds from it, not from the data object.
        /// </summary>
        private ImageOverlayEdit imageEdit;

        private IDispatchControl dispatchControl;
        private GPSFileSettings settings;
        /// <summary>
        /// Re-entrancy flag so that a nested call into UpdateSettings returns at once.
        /// </summary>
        private bool updatingSettings = false;
        private ImageOverlayData imageOverlayData;
        /// <summary>
        /// Raised by LoadImage with the file name of each path it is given, whether or not the
        /// image then loads.
        /// </summary>
        public event Rename OnRenamed;

        public ImageOverlayEditor(GPSFileSettings settings, ImageOverlayData data)
        {
            InitializeComponent();
            // The designer size, 658 by 442, becomes the minimum.
            this.MinimumSize = this.Size;
            this.settings = settings;
            imageEdit = new ImageOverlayEdit(map.Map, null, 0,0, 1,1);
            imageEdit.ZOrder = 1000;
            
            // Must follow the creation of imageEdit, since the setter writes image, opacity,
            // bounds and name into it; the map is then centred on those bounds.
            this.ImageOverlayData = data;
            this.map.Zoom = 10;
            this.map.Position = imageEdit.GlobalBounds.LocationMiddle;
            
            btnBrowse.Click += new EventHandler(btnBrowse_Click);

            {
                NullDispatchControl dispatchControl = new NullDispatchControl();
                DefaultGPSControl defaultGPS = new DefaultGPSControl();
                dispatchControl.GPSController = defaultGPS;
                this.dispatchControl = dispatchControl;
            }

            // The overlay is taken out of settings only while LoadOverlays runs and is put back
            // only if removal succeeded, so settings end as they began while the map loads its
            // overlays without this one; imageEdit, added next, draws it instead.
            bool removedSuccess = this.settings.RemoveImageOverlay(imageOverlayData);
            map.LoadOverlays();
            if (removedSuccess)
            {
                this.settings.AddImageOverlay(imageOverlayData);
            }
            map.AddRenderable(imageEdit);
            btnMapType.MapTypes = settings.AllowedMapTypesCopy.ToArray();
            btnMapType.SelectedMapType = settings.SelectedMapType;
            btnMapType.OnMapTypeSelected += new MapTypeSelected(btnMapType_OnMapTypeSelected);
            
            btnViewPreset.Presets = settings.PresetsCopy.ToArray();
            btnViewPreset.OnPresetSelected += new PresetSelected(btnViewPreset_OnPresetSelected);
            this.map.ShowStatusToolbar = false;

            map.MapType = settings.SelectedMapType;
        }

        void UpdateSettings()
        {
            // Skipped while hidden, before the handle exists or after disposal.
            if (!this.Visible || !this.IsHandleCreated || this.IsDisposed) return;
            if (updatingSettings) return;
            updatingSettings = true;

            // Always set by the constructor, so the remove, load and re-add steps repeat on every
            // call that passes the guards.
            if (this.dispatchControl != null)
            {
                bool removedSuccess = this.settings.RemoveImageOverlay(this.imageOverlayData);
                map.LoadOverlays();
                if (removedSuccess)
                {
                    this.settings.AddImageOverlay(this.imageOverlayData);
                }
                map.AddRenderable(imageEdit);
            }
            btnMapType.MapTypes = settings.AllowedMapTypesCopy.ToArray();

            btnMapType.SelectedMapType = settings.SelectedMapType;
            map.MapType = settings.SelectedMapType;
            
            btnViewPreset.Presets = settings.PresetsCopy.ToArray();
            updatingSettings = false;
        }

        public ImageOverlayData ImageOverlayData
        {
            set
            {
                imageOverlayData = value;
                // Opacity is a fraction, scaled to percent and clamped, e.g. 0.75 gives 75 and 1.3
                // gives 100. Setting the spinner raises spnOpacity_ValueChanged, which changes the
                // old image, if any, before it is replaced below.
                this.spnOpacity.Value = (int)Math.Max(0, Math.Min(100, imageOverlayData.Opacity * 100));
                Image image = LoadImage(imageOverlayData.ImagePath);
                if (image == null)
                {
                    // A failed or skipped load shows the bundled placeholder image.
                    image = Properties.Resources.image_missing;
                }
                imageEdit.Image = new ImageWrapper(image);
                imageEdit.Image.Opacity = (float)imageOverlayData.Opacity;

                // Left and right take y (longitude), top and bottom take x (latitude).
                RectLatLng globalBounds = RectLatLng.FromLTRB(imageOverlayData.TopLeft.y, imageOverlayData.TopLeft.x, imageOverlayData.BottomRight.y, imageOverlayData.BottomRight.x);
                imageEdit.GlobalBounds = globalBounds;
                // Setting the text raises txtName_TextChanged, which writes the same name back
                // into the data.
                txtName.Text = imageOverlayData.name;
                imageEdit.Name = imageOverlayData.name;
            }
        }


        #region Toolbar Presets & Views
        void btnViewPreset_OnPresetSelected(ViewItem preset)
        {
            this.map.GoToPreset(preset);
        }

        void btnMapType_OnMapTypeSelected(MapType mapType)
        {
            this.map.MapType = mapType;
        }
        #endregion

        #region Buttons & Controls

        private Image LoadImage(string path)
        {
            string fileName = path;
            try
            {
                // Falls back to the full path if the file name can't be extracted.
                fileName = System.IO.Path.GetFileName(path);
            }
            catch { }
            if (OnRenamed != null)
            {
                OnRenamed(fileName);
            }
            Image toReturn = null;

            // This sentinel path skips loading and returns null.
            if (!path.Equals("<No Image>"))
            {
                try
                {
                    toReturn = Image.FromFile(path);
                    // Image.FromFile keeps the file open until the image is disposed; copying into
                    // a new bitmap and disposing the original releases the file but keeps the
                    // pixels.
                    Bitmap bitmap = new Bitmap(toReturn.Width, toReturn.Height);
                    using (Graphics g = Graphics.FromImage(bitmap))
                    {
                        g.DrawImage(toReturn, 0, 0, toReturn.Width, toReturn.Height);
                    }
                    toReturn.Dispose();
                    toReturn = bitmap;
                }
                catch (Exception e)
                {
                    // Failures are only logged; the caller gets null and substitutes the
                    // placeholder.
                    Console.WriteLine("While loading '" + path + "' " + e);
                }
            }
            return toReturn;
        }

        private void btnBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog fileDialog = new OpenFileDialog();
            // Start the dialog on the current image when that file still exists.
            if (imageOverlayData != null && System.IO.File.Exists(imageOverlayData.ImagePath))
            {
                fileDialog.FileName = imageOverlayData.ImagePath;
            }

            if (fileDialog.ShowDialog(this) == DialogResult.OK)
            {
                Image toSet = LoadImage(fileDialog.FileName);
                Image set = toSet;
                if (set == null)
                {
                    set = Properties.Resources.image_missing;
                }
                // The new wrapper takes the spinner's current opacity rather than the data's.
                float opacity = getOpacity();
                ImageWrapper newWrapper = new ImageWrapper(set, opacity);
                if (imageEdit.Image != null)
                {
                    // The old wrapper is disposed before it is replaced.
                    imageEdit.Image.Dispose();
                }
                imageEdit.Image = newWrapper;
                map.Map.Invalidate();
                // The path is stored only when the load worked, so after a failure the data keeps
                // the old path while the placeholder is shown.
                if (toSet == null)
                {
                    KryptonMessageBox.Show(this, "Unable to load image.", "IO Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                else
                {
                    imageOverlayData.imagePath = (fileDialog.FileName);
                }
            }
        }

        private float getOpacity()
        {
            // Spinner value over its maximum, e.g. 75 of 100 gives 0.75.
            float opacity = (float)(this.spnOpacity.Value / spnOpacity.Maximum);
            return opacity;
        }
        #endregion

        #region ISettingsControl<ImageOverlayData> Members

        public void SettingsToForm(ImageOverlayData settingsObject)
        {
            this.ImageOverlayData = settingsObject;
            UpdateSettings();
            PointDoubleData topLeft = imageOverlayData.TopLeft;
            PointDoubleData botRight = imageOverlayData.BottomRight;
            // Min and max order the corners whatever their stored orientation: latitudes 12 and 10
            // with longitudes 5 and 3 give left 3, top 12, right 5, bottom 10.
            double latMin = Math.Min(topLeft.x, botRight.x);
            double latMax = Math.Max(topLeft.x, botRight.x);
            double lngMin = Math.Min(topLeft.y, botRight.y);
            double lngMax = Math.Max(topLeft.y, botRight.y);
            RectLatLng toFit = RectLatLng.FromLTRB(lngMin, latMax,lngMax,latMin);
            this.map.Map.SetZoomToFitRect(toFit);
        }

        public void FormToSettings(ImageOverlayData settingsObject)
        {
            // Bounds are written back with latitude in x and longitude in y, matching how the
            // setter reads them.
            RectLatLng bounds = imageEdit.GlobalBounds;
            settingsObject.TopLeft = new PointDoubleData(bounds.LocationTopLeft.Lat, bounds.LocationTopLeft.Lng);
            settingsObject.BottomRight = new PointDoubleData(bounds.LocationRightBottom.Lat, bounds.LocationRightBottom.Lng);
            // Same scaling as getOpacity, widened to double.
            settingsObject.Opacity = (double)(float)(spnOpacity.Value / spnOpacity.Maximum);
            // Path and name come from the edited data, which Browse and the name box update.
            settingsObject.imagePath = imageOverlayData.imagePath;
            settingsObject.name = imageOverlayData.name;
        }
        #endregion

        private void spnOpacity_ValueChanged(object sender, EventArgs e)
        {
            // Null until the first ImageOverlayData assignment in the constructor sets an image,
            // and that setter changes the spinner before it does so.
            if (imageEdit.Image != null)
            {
                float opacity = (float)(this.spnOpacity.Value / spnOpacity.Maximum);
                imageEdit.Image.Opacity = opacity;
                map.Invalidate();
            }
        }

        private void txtName_TextChanged(object sender, EventArgs e)
        {
            // The name goes both to the renderable and straight into the data object.
            imageEdit.Name = txtName.Text;
            this.imageOverlayData.name = txtName.Text;
            map.Invalidate();
        }
    }
}
