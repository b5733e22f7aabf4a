/*
 * Parent node labelled "Overlays" that builds one ImageOverlayNode per entry in
 * GPSFileSettings.ImageOverlayData and passes its own image key down to each child. Its "Add Image
 * Overlay" menu item creates default overlay data, registers it in the settings, then adds and
 * selects a node for it.
 */
using System.Windows.Forms;
using SettingsEditor.UserControls;
using SelvoRix;

namespace SettingsEditor.TreeNodes {
	public class MasterImageOverlayNode: SimpleSettingsTreeNode<object> {
		const string ADD_IMAGE_OVERLAY = "Add Image Overlay";
		GPSFileSettings settings;
		
		
		public MasterImageOverlayNode(GPSFileSettings settings, string imageKey): base("Overlays", new LicensePanel(), null) {
			this.settings = settings;
			ImageKey = imageKey;
			foreach(ImageOverlayData datum in settings.ImageOverlayData) {
				ImageOverlayNode oNode = createOverlayNode(datum);
				AddNode(oNode);
			}
			
			AddMenuItem(ADD_IMAGE_OVERLAY);
			OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(MasterImageOverlayNode_OnTreeNodeMenuItemClicked);
		}
		
		void MasterImageOverlayNode_OnTreeNodeMenuItemClicked(string item) {
			if (item == ADD_IMAGE_OVERLAY) {
				addImageOverlay();
			}
		}
		
		/// <summary>
		/// The default box spans one degree each way around that point: NW corner (40.5, -99.35)
		/// and SE corner (38.5, -97.35), with no image yet.
		/// </summary>
		ImageOverlayData createImageOverlayData() {
			// center of the US.
			double lat = 39.5;
			double lon = -98.35;
			
			PointDoubleData nw = new PointDoubleData(lat+1, lon-1);
			PointDoubleData se = new PointDoubleData(lat-1, lon+1);
			
			return new ImageOverlayData("<No Image>", nw, se);
		}
		
		ImageOverlayNode createOverlayNode(ImageOverlayData data) {
			return new ImageOverlayNode(settings, data, ImageKey);
		}
		
		/// <summary>
		/// The data goes into settings before its node is built, so the tree never shows an
		/// unregistered overlay; selecting the new node needs this node to be in a TreeView
		/// already.
		/// </summary>
		void addImageOverlay() {
			ImageOverlayData data = createImageOverlayData();
			settings.AddImageOverlay(data);
			ImageOverlayNode oNode = createOverlayNode(data);
			AddNode(oNode);
			Expand();
			TreeView.SelectedNode = oNode;
		}
	}
}
