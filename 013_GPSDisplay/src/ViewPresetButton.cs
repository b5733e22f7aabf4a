/*
 * Drop-down button whose menu lists view presets, then placemarkers after a separator. Picking a
 * menu item makes it the selection and raises OnPresetSelected with it. Clicking the button face
 * raises the event again with the current selection. ReloadMenu rebuilds the menu whenever the
 * presets or the placemarker list change, and clears the selection if its item is gone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using TurboVUi;
using SelvoRix;
using ComponentFactory.Krypton.Toolkit;


namespace GPSDisplay
{
    public class ViewPresetButton : UserControl
    {
        /// <summary>
        /// Null, or an element of Presets found by the SelectedPreset setter.
        /// </summary>
        private ViewItem selectedPreset;
        
        private GPSViewPreset[] presets;
        /// <summary>
        /// Holds placemarkers as ViewItem, so preset items and placemarker items go through the
        /// same menu and selection code.
        /// </summary>
        private List<ViewItem> placemarkers;
        
        public event PresetSelected OnPresetSelected;
        
        /// <summary>
        /// Starts with no items, so the Presets setter leaves the control disabled.
        /// </summary>
        public ViewPresetButton()
            : this(new GPSViewPreset[]{},new PlacemarkerData[]{})
        {
        }

        public ViewPresetButton(GPSViewPreset[] presets, PlacemarkerData[] placemarkers)
        {
            InitializeComponent();
            // Must be filled before Presets is set, because the Presets setter calls ReloadMenu,
            // which reads placemarkers.
            this.placemarkers = new List<ViewItem>(placemarkers);
            this.Presets = presets;
            KryptonUtil.StyleAsRibbonButton(this.btnViewPreset);
        }

        /// <summary>
        /// Copies colors, width, style and angle from one border palette to another.
        /// </summary>
        private void copyPaletteBorder(PaletteBorder from, PaletteBorder to)
        {
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.Width = from.Width;
            to.ColorStyle = from.ColorStyle;
            to.ColorAngle = from.ColorAngle;
        }

        /// <summary>
        /// Copies colors, angle and style from one background palette to another.
        /// </summary>
        private void copyPaletteBack(PaletteBack from, PaletteBack to)
        {
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.ColorAngle = from.ColorAngle;
            to.ColorStyle = from.ColorStyle;
        }


        public void RemovePlacemarker(PlacemarkerData data)
        {
            // Remove returns false when the item is not in the list, and then the menu is left as
            // it is.
            bool removed = placemarkers.Remove(data);
            if (removed)
            {
                ReloadMenu();
            }
        }
        public void AddPlacemarker(PlacemarkerData data)
        {
            // Duplicates are allowed, and each one adds its own menu entry.
            placemarkers.Add(data);
            ReloadMenu();
        }
        public void ClearPlacemarkerData()
        {
            placemarkers.Clear();
            ReloadMenu();
        }

        public ViewItem SelectedPreset
        {
            get
            {
                return selectedPreset;
            }
            set
            {
                // The value is matched against Presets with Equals. A value not found there,
                // including null, leaves the selection null and the button text empty.
                selectedPreset = Presets.FirstOrDefault(p => p.Equals(value));

                
                if( selectedPreset == null)
                {

                    this.btnViewPreset.Text = "";
                    return;
                }
                this.btnViewPreset.Text = selectedPreset.ViewName;
            }
        }
        public GPSViewPreset[] Presets
        {
            get
            {
                return presets;
            }

            set
            {
                // A null array is kept as an empty one, so the menu needs no null checks.
                presets = value ?? new GPSViewPreset[0];
                ReloadMenu();
                if (presets != null && presets.Length > 0)
                {
                    this.SelectedPreset = presets[0];
                    this.Enabled = true;
                }
                else
                {
                    this.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Enables the drop-down only when there is at least one preset or placemarker. It then
        /// rebuilds the whole menu from scratch.
        /// </summary>
        private void ReloadMenu()
        {
            if( (Presets == null || Presets.Length == 0) && (placemarkers == null || placemarkers.Count == 0) )
            {
                this.btnViewPreset.Enabled = false;
            }
            else
            {
                this.btnViewPreset.Enabled = true;
            }

            this.mapContextMenu.Items.Clear();
            var itms = new KryptonContextMenuItems();

            foreach (var preset in presets)
            {
                var itm = new GPSViewItem(preset);
                itms.Items.Add(itm);
                itm.Click += itm_Click;
            }

            // The separator appears only when both groups have items.
            if (placemarkers.Count > 0 && presets.Length > 0 ) //Split Presets by placemarkers
            {
                itms.Items.Add(new KryptonContextMenuSeparator());
            }

            foreach (PlacemarkerData placemarker in placemarkers)
            {
                var itm = new GPSViewItem(placemarker);
                // Placemarker entries carry their map-bubble image, while preset entries do not.
                itm.Image = CommonImages.GetMapBubble(placemarker.MapBubble);
                itms.Items.Add(itm);
                itm.Click += itm_Click;
            }

            // Enables the control when items exist. This method never disables it.
            if(itms.Items.Count > 0 )
            {
                this.Enabled = true;
            }

            // Clears the selection once its item is in neither list.
            if(!placemarkers.Contains(selectedPreset) && !presets.Contains(selectedPreset) )
            {
                this.SelectedPreset = null;
            }

            
            this.mapContextMenu.Items.Add(itms);
            
        }

        /// <summary>
        /// The event carries the clicked item's Preset rather than the SelectedPreset result.
        /// </summary>
        private void itm_Click(object sender, EventArgs e)
        {
            var itm = ((GPSViewItem)sender);
            var preset = itm.Preset;
            this.SelectedPreset = preset;

            if (this.OnPresetSelected != null)
            {
                this.OnPresetSelected(preset);
            }


        }

        /// <summary>
        /// A click on the surrounding control opens the drop-down menu.
        /// </summary>
        private void ViewPresetButton_Click(object sender, EventArgs e)
        {
            this.btnViewPreset.PerformDropDown();
        }

        /// <summary>
        /// Raises the event with the current selection, which may be null.
        /// </summary>
        private void btnViewPreset_Click(object sender, EventArgs e)
        {
            if(this.OnPresetSelected != null)
            {
                this.OnPresetSelected(this.SelectedPreset);
            }
        }


        #region Component Designer generated code
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnViewPreset = new ComponentFactory.Krypton.Toolkit.KryptonDropButton();
            this.mapContextMenu = new ComponentFactory.Krypton.Toolkit.KryptonContextMenu();
            this.SuspendLayout();
            //
            // btnViewPreset
            //
            this.btnViewPreset.Dock = DockStyle.Fill;
            this.btnViewPreset.DropDownPosition = ComponentFactory.Krypton.Toolkit.VisualOrientation.Bottom;
            this.btnViewPreset.KryptonContextMenu = mapContextMenu;
            this.btnViewPreset.Location = new System.Drawing.Point(0, 0);
            this.btnViewPreset.Name = "btnViewPreset";
            this.btnViewPreset.Size = new System.Drawing.Size(136, 71);
            this.btnViewPreset.StateCommon.Content.ShortText.ImageStyle = ComponentFactory.Krypton.Toolkit.PaletteImageStyle.Stretch;
            this.btnViewPreset.StateCommon.Content.ShortText.TextV = ComponentFactory.Krypton.Toolkit.PaletteRelativeAlign.Far;
            this.btnViewPreset.StateCommon.Content.ShortText.Trim = ComponentFactory.Krypton.Toolkit.PaletteTextTrim.Inherit;
            this.btnViewPreset.TabIndex = 0;
            this.btnViewPreset.Values.Image = global::GPSDisplay.Properties.Resources.home;
            this.btnViewPreset.Values.Text = "[NONE]";
            this.btnViewPreset.Click += new System.EventHandler(this.btnViewPreset_Click);

            //
            // ViewPresetButton
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.btnViewPreset);
            this.Name = "ViewPresetButton";
            this.Size = new System.Drawing.Size(136, 71);
            this.Click += new EventHandler(this.ViewPresetButton_Click);
            this.ResumeLayout(false);

        }

        #endregion
        #endregion

        #region Component Designer generated code

        private KryptonDropButton btnViewPreset;

        /// <summary>
        /// Drop-down of btnViewPreset. ReloadMenu replaces its contents each time it runs.
        /// </summary>
        private KryptonContextMenu mapContextMenu;
        #endregion
    }
}
