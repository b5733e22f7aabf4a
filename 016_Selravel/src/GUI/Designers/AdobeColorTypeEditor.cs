using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Selravel.GUI.Designers
{
    /// <summary>
    /// Property grid editor of a colour: shows a swatch and opens the AdobeColorPicker.
    /// </summary>
    public class AdobeColorTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            using (AdobeColorPicker picker = new AdobeColorPicker(value is Color ? (Color)value : Color.Empty))
            {
                return picker.ShowDialog() == DialogResult.OK ? picker.Color : value;
            }
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            if (e.Value is Color)
            {
                using (SolidBrush brush = new SolidBrush((Color)e.Value))
                {
                    e.Graphics.FillRectangle(brush, e.Bounds);
                }
            }
        }
    }
}
