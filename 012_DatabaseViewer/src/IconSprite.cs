/*
 * Draws an image as a sprite. For layout it reports a 24-pixel square plus its padding, and at
 * draw time it shrinks the image to fit the area. ToString returns the alternate text, so code
 * that turns sprites into text gets that string instead of the image.
 */
#region Using Directives

using System;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace DatabaseViewer
{
	public class IconSprite : ISprite
	{
	    Image icon;
		Padding padding;
        string altText;

        public IconSprite(Image icon, string altText) : this(icon, altText, 0, 0, 0, 0)
		{
		}

        public IconSprite(Image icon, string altText, int left, int top, int right, int bottom)
		{
		    this.icon = icon;
            this.altText = altText;
			padding = new Padding(left, top, right, bottom);
		}

        public string AlternateText
        {
            get { return altText; }
        }

		public int GetWidth(Graphics g, Font font)
		{
			return 24 + padding.Left + padding.Right;
		}

		public int GetHeight(Graphics g, Font font)
		{
			return 24 + padding.Top + padding.Bottom;
		}
        
		public void render(Graphics g, int x, int y, int width, int height, Font font, Brush forebrush, bool isSelected)
		{
			// The image is capped at 24 pixels and at the smaller side of the area, then centred
			// in a square of that side. Example: a 100x30 area and a 32x16 icon give 24x16, placed
			// 3 pixels across and 7 down from the padded corner.
			int imgBounds = Math.Min(width, height);
            int newX = x, newY = y;
            int imgWidth = Math.Min(icon.Width, 24);
            imgWidth = Math.Min(imgWidth, imgBounds);
            int imgHeight = Math.Min(icon.Height, 24);
            imgHeight = Math.Min(imgHeight, imgBounds);
			newX = x + padding.Left + (imgBounds - imgWidth) / 2;
            newY = padding.Top + y + (imgBounds - imgHeight) / 2;

            g.DrawImage(icon, newX, newY, imgWidth, imgHeight);
        }

		public override string ToString()
		{
			return altText;
		}
	}
}
