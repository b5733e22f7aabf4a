/*
 * Draws a bar filled to a fraction of the control's width in a given color, with white text
 * vertically centered at the left edge. SetParams stores the values and invalidates, so the Paint
 * handler redraws using them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix.RadioControllerPanel.New
{
    public partial class RssiCtrl : UserControl
    {
        String text;
        Color color;
        /// <summary>
        /// Fill fraction of the width; 0.5 on a 200-pixel control fills 100 pixels.
        /// </summary>
        float per;
        public RssiCtrl()
        {
            text = "";
            color = Color.Black;

            InitializeComponent();
        }

        public void SetParams(String text, Color color, float per)
        {
            this.text = text;
            this.color = color;
            this.per = per;
            this.Invalidate();
        }

        private void RssiCtrl_Paint(object sender, PaintEventArgs e)
        {
            Graphics graphics = e.Graphics;

            graphics.FillRectangle(new SolidBrush(color), 0, 0, Width * per, Height);

            SizeF strSize = graphics.MeasureString(text, Font);  //计算显示字符串的大小

            // Height / 2 is integer division, so Height 25 with text height 13 gives y = 12 - 6.5
            // = 5.5.
            float y = this.Height / 2 - strSize.Height / 2;
            graphics.DrawString(text, Font, Brushes.White, 0, y);
        }
    }
}
