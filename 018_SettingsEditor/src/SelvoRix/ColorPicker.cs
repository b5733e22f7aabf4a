using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// A colour swatch; a click opens the colour picker dialog on it, and OK there makes its colour
    /// the selected one.
    /// </summary>
    public class ColorPicker : ComponentFactory.Krypton.Toolkit.KryptonGroupBox
    {
        private readonly Panel swatch = new Panel { Name = "swatch", Dock = DockStyle.Fill, Cursor = Cursors.Hand };
        private Color selectedColor = Color.White;

        public event MethodInvoker OnSelectedColorChange;

        public ColorPicker()
        {
            Panel.Controls.Add(swatch);
            swatch.Paint += (sender, e) =>
            {
                using (SolidBrush brush = new SolidBrush(selectedColor))
                    e.Graphics.FillRectangle(brush, swatch.ClientRectangle);
            };
            swatch.Click += (sender, e) => PickColor();
        }

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                selectedColor = value;
                swatch.Invalidate();
            }
        }

        public void PickColor()
        {
            using (DispatchCore.Controls.SimpleAdobeColorPicker picker = new DispatchCore.Controls.SimpleAdobeColorPicker(selectedColor))
            {
                if (picker.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    SelectedColor = picker.SelectedColor;
                    OnSelectedColorChange?.Invoke();
                }
            }
        }
    }
}
