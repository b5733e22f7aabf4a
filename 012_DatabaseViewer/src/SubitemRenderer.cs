/*
 * Lays out a row of sprites left to right inside one cell rectangle. The first pass adds up widths
 * until the running total exceeds the rectangle width minus the right padding. The second pass
 * draws each sprite after the left padding, centred vertically, and stops once it passes that
 * total. The sprites sequence is enumerated twice, so both passes must see the same items.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion

namespace DatabaseViewer
{    
	public class SubitemRenderer
	{
		public Padding Padding { get; set; }
		public Font Font { get; set; }
		public Brush ForeBrush { get; set; }

		public SubitemRenderer(Font font, Brush foreBrush)
		{
			Font = font;
			ForeBrush = foreBrush;
		}

		public void Render(Graphics g, Rectangle rect, IEnumerable<ISprite> sprites, bool isItemSelected)
		{
            var maxHeight = (int)Int16.MinValue;
            
			// Measure the width we will need to
			int sumWidth = 0;
			int maxWidth = rect.Width;
            maxWidth -= Padding.Right;
			foreach (var sprite in sprites)
            {
                sumWidth += sprite.GetWidth(g, Font);                
                if (sumWidth > maxWidth)
                {
                    maxWidth -= sprite.GetWidth(g, Font);
					break;
                }
                
				maxHeight = Math.Max(maxHeight, sprite.GetHeight(g, Font));
			}

			int x = Padding.Left + rect.X;
			int curWidth = 0;
			foreach (var sprite in sprites)
			{
                int pixW = sprite.GetWidth(g, Font);
                int pixH = sprite.GetHeight(g, Font);
                curWidth += pixW;
                
                int y = rect.Y + Padding.Top;
				// A sprite shorter than the cell is centred. Example: a cell 30 high and a sprite
				// 16 high add 15 − 8 = 7 pixels below the top padding.
				if (pixH < rect.Height)
				{
					y += rect.Height / 2 - pixH / 2;
				}
                
				// sumWidth includes the sprite that crossed the limit, so that sprite is still
				// drawn and only the ones after it are skipped.
				if (curWidth > sumWidth)
				{
					return;
				}

                sprite.render(g, x, y, rect.Width, rect.Height, Font, ForeBrush, isItemSelected);
                x += pixW;
			}
		}
	}
}
