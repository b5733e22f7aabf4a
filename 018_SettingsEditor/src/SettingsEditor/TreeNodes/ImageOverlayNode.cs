/*
 * Tree node for one image overlay in GPSFileSettings, with an ImageOverlayEditor for the same data
 * as its settings control. The node's label follows the editor's OnRenamed event. A context-menu
 * button, or the Delete or Backspace key, asks for confirmation and then removes the overlay from
 * the settings and the node from the tree.
 */
using System.IO;
using System.Windows.Forms;
using SelvoRix;
using ComponentFactory.Krypton.Toolkit;
using SettingsEditor.UserControls;

namespace SettingsEditor.TreeNodes {

	public class ImageOverlayNode: SimpleSettingsTreeNode<ImageOverlayData> {
		GPSFileSettings settings;
		ToolStripButton deleteItm;
		public ImageOverlayNode(GPSFileSettings settings, ImageOverlayData data, string imageKey): base(data.ImagePath, new UserControls.ImageOverlayEditor(settings, data), data) {
			string text = data.ImagePath;
			// The "<No Image>" placeholder is shown as is. A real path is cut to its file name, so
			// C:\maps\site.png shows as site.png, and if GetFileName throws, the full path stays
			// as the label.
			if (data.ImagePath!="<No Image>") {
				try {
					text = Path.GetFileName(data.ImagePath);
				}
				catch {}
			}
			Text = text;
			ImageKey = imageKey;
			((ImageOverlayEditor)this.GetSettingsControl()).OnRenamed += editor_OnRenamed;
			this.settings = settings;
			IsLabelEditable = false;
			ContextMenuStrip cms = new ContextMenuStrip();
			deleteItm = new ToolStripButton("Delete");
			deleteItm.Click += new System.EventHandler(deleteItm_Click);
			cms.Items.Add(deleteItm);
			ContextMenuStrip = cms;
		}
		

		/// <summary>
		/// Until the first rename, the context button reads just "Delete"; after it, the button
		/// names the overlay.
		/// </summary>
		void editor_OnRenamed(string newName) {
			Text = newName;
			deleteItm.Text = "Delete overlay '" + Text + "'";
		}
		
		void deleteNode() {		
			DialogResult result = KryptonMessageBox.Show(null, "Are you sure you want to delete?", "Delete Overlay?", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
			if (result == DialogResult.Yes) {
				// The data is removed from settings before the node leaves the tree, so the model
				// and the tree stay in step.
				settings.RemoveImageOverlay(SettingsObject);
				Remove();
			}
		}
		void deleteItm_Click(object sender, System.EventArgs e)
		{
			deleteNode();
		}
		
		public override void OnKeyDown(KeyEventArgs e) {
			if (e.KeyCode == Keys.Delete || e.KeyCode==Keys.Back) {
				deleteNode();
			}
			base.OnKeyDown(e);
		}
	}
	
	
	
}
