/*
 * Defines the contract for things drawn inside a cell and a text implementation. Callers ask a
 * sprite for its width and height with a given Graphics and Font, lay it out, then call render
 * with the target area. TextSprite reports a width snapped to a 20-pixel grid, never less than
 * 140, and at draw time shortens its text with "..." until it fits.
 */
using System;
using System.Drawing;

namespace DatabaseViewer
{
	public interface ISprite
	{                 
        void render(Graphics g, int x, int y, int width, int height, Font font, Brush forebrush, bool isItemSelected);
		int GetHeight(Graphics g, Font font);
		int GetWidth(Graphics g, Font font); 
    }

	public class TextSprite : ISprite
	{
		string text;
		Brush brush, highlightedBrush;

		public TextSprite(string text)
		{
			this.text = text;
			this.brush = new SolidBrush(Color.Black);
			this.highlightedBrush = new SolidBrush(Color.White);
		}

		/// <summary>
		/// Example: a measured width of 151 gives ceil(151 / 20) * 20 = 160, while a measured 90 is
		/// raised to 140, which is already on the grid.
		/// </summary>
		public int GetWidth(Graphics g, Font font)
		{
			int width = (int)g.MeasureString(text, font).Width;
            
			if (width < 140)
			{
				width = 140;
			}
            return (int)Math.Ceiling(width / 20.0f) * 20;
        }

		public int GetHeight(Graphics g, Font font)
		{
			int height = (int)g.MeasureString(text, font).Height;

			return height;
		}

		public void render(Graphics g, int x, int y, int w, int h, Font font, Brush forebrush, bool isSelected)
		{
			string stringToRender = text;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
			int strlen = (int)g.MeasureString(stringToRender, font).Width;
			int shiftLength = 1;
            // Each pass drops four more characters and appends "...". For a 20-character text that
            // is still too wide, the tries are 16, 12, 8 and 4 characters, then "..." alone.
            while (x + strlen > (x + w))
			{
				if (text.Length - 4 * shiftLength <= 3)
				{
					stringToRender = "...";
					break;
				}
				stringToRender = text.Substring(0, text.Length - 4 * shiftLength) + "...";
				strlen = (int)g.MeasureString(stringToRender, font).Width;
				shiftLength++;
			}
			// Draws with the sprite's own brushes: black normally, white for a selected item.
			if (!isSelected)
			{
				g.DrawString(stringToRender, font, this.brush, x, y);
			}
			else
			{
				g.DrawString(stringToRender, font, this.highlightedBrush, x, y);
			}
		}
     
		public override string ToString()
		{
			return text;
		}
	}
}
