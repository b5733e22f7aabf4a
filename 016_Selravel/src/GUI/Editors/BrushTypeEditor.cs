using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Selravel.GUI.Editors
{
    /// <summary>
    /// Property grid editor of a fill style: shows its brush and picks its colour with the
    /// AdobeColorPicker.
    /// </summary>
    public class BrushTypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            FillStyle style = value as FillStyle;
            if (style == null)
                return value;

            using (AdobeColorPicker picker = new AdobeColorPicker(style.Color))
            {
                if (picker.ShowDialog() == DialogResult.OK)
                    style.Color = picker.Color;
            }
            return style;
        }

        public override bool GetPaintValueSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override void PaintValue(PaintValueEventArgs e)
        {
            FillStyle style = e.Value as FillStyle;
            if (style != null)
                e.Graphics.FillRectangle(style.Brush, e.Bounds);
        }
    }
}
