/*
 * User control that only builds its designer-defined image selection layout.
 */
using System.Windows.Forms;

namespace SettingsEditor.UserControls
{
    public partial class ImageSelection : UserControl
    {
        public ImageSelection()
        {
            InitializeComponent();
        }
    }
}
