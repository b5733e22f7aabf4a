using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using Selravel.Util;
using System.Drawing.Drawing2D;

namespace Selravel
{
    /// <summary>
    /// i like to think of this as a GIMP layer.
    /// </summary>
    public class ImageWrapper
    {
#pragma warning disable IDE0032 // Use auto property
        private Image originalImage;
#pragma warning restore IDE0032 // Use auto property
        private Image cachedAlteredImg;
        private Size size;
        private double opacity;

        private IList<IImageModifier> imageModifiers;

        public ImageWrapper(Image image)
        {
            imageModifiers = new List<IImageModifier>();
            OriginalImage = image;
        }

        /// <summary>
        /// Clearing the cache makes the next Image get rebuild from originalImage.
        /// </summary>
        protected void RecalculateFlag() { cachedAlteredImg = null; }

        public int Width
        {
            get { return size.Width; }
            set
            {
                // Setting an equal value keeps the cached image.
                if (size.Width != value)
                {
                    size.Width = value; RecalculateFlag();
                }
            }
        }

        public int Height
        {
            get { return size.Height; }
            set
            {
                if (size.Height != value)
                {
                    size.Height = value; RecalculateFlag();
                }
            }
        }

        public double Opacity
        {
            get { return opacity; }
            set
            {
                if (opacity != value)
                {
                    opacity = value; RecalculateFlag();
                }
            }
        }

        /// <summary>
        /// Scale is applied to the original image size, not the current size, and the result is
        /// truncated. For example, 100x50 at 0.333 gives 33x16.
        /// </summary>
        public double Scale
        {
            set
            {
                var newsize = originalImage.Size;
                newsize.Width = (int)(newsize.Width * value);
                newsize.Height = (int)(newsize.Height * value);
                if (!(size.Width == newsize.Width && size.Height == newsize.Height))
                {
                    size = newsize; RecalculateFlag();
                }

            }
        }

        public Image OriginalImage
        {
            get { return originalImage; }
            set
            {
                // Replacing the image resets the size to the new image and opacity to 1.0, which
                // discards earlier Width, Height or Scale.
                originalImage = value;
                size = originalImage.Size;
                opacity = 1.0;
                RecalculateFlag();
            }
        }


        /// <summary>
        /// Applies all of our transformations (modifications)  to the image and returns the altered
        /// version.
        /// 
        /// You should NOT BE ALTERING the image directly after it is returned.
        /// Terrible stuff may happen.
        /// </summary>
        public Image Image
        {
            get
            {
                if (cachedAlteredImg == null) {
			        //Original image is never, ever touched.

			        //Copy the original image
			        cachedAlteredImg = GUIPaint.CopyImage(originalImage);

			        //Transform it according to all of our transformation rules.
			        foreach(IImageModifier im in imageModifiers){
				        // Passing true is allowed because cachedAlteredImg is this wrapper's own
				        // copy. A null return means the modifier changed it in place.
				        Image neue = im.ModifyImage(cachedAlteredImg, true);
				        if(neue != null){
					        cachedAlteredImg = neue;
				        }
			        }

			        //Finally apply an overall opacity change
			        if(opacity != 1.0){
                        cachedAlteredImg = GUIPaint.ApplyOpacity(cachedAlteredImg, opacity);
			        }

			        // The stored Width and Height win over whatever the modifiers produced. A
			        // 90-degree rotation of a non-square image is stretched back to them here.
			        if(Width != cachedAlteredImg.Width || Height != cachedAlteredImg.Height){
                        //Finally, if our dimensions differ from the image's, apply the new dimensions.
			
				        Bitmap adjusted = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
                        Graphics gp = Graphics.FromImage(adjusted);
				        gp.DrawImage(cachedAlteredImg, 0, 0, adjusted.Width, adjusted.Height);
				        gp.Dispose();

				        cachedAlteredImg = adjusted;
                    }
		        }

		        return cachedAlteredImg;
	        }
        }
    }


    public class FlipImageModifier : IImageModifier
    {
        public RotateFlipType RotateFlipType { get; set; }

        public Image ModifyImage(Image img, bool canCopyInplace)
        {
            Image trans = img;
            // Copy only when asked, so the caller's image stays untouched.
            if (!canCopyInplace){trans = Selravel.Util.GUIPaint.CopyImage(img);}

            trans.RotateFlip (RotateFlipType);

            // Return null after an in-place change, as IImageModifier requires.
            if(canCopyInplace){return null;}else{return trans;}
        }
    }
}  //end namespace
