/*
 * Holds empty space in a row of sprites: it reports the fixed height and width it was built with
 * and draws nothing.
 */
#region Using Directives

using System.Drawing;

#endregion

namespace DatabaseViewer
{
	public class NullSprite : ISprite
	{
		int height, width;

		/// <summary>
		/// The arguments are height first, then width.
		/// </summary>
		public NullSprite(int height, int width)
		{
			this.width = width;
			this.height = height;
		}

		public int GetHeight(Graphics g, Font font) 
		{
			return height;
		}

		public int GetWidth(Graphics g, Font font)
		{
			return width;
		}

        public void render(Graphics g, int x, int y, int width, int height, Font font, Brush forebrush, bool isItemSelected)
        {            
		}
	}
}
