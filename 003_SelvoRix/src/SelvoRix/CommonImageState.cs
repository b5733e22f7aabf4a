/*
 * A plain value type that bundles how an image is drawn, plus a byte-backed color target whose
 * zero value is Empty.
 */
using System.Drawing;

namespace SelvoRix
{
    /// <summary>
    /// Stored as a byte; a default CommonImageState has colorTarget Empty because Empty is 0.
    /// </summary>
    public enum ColorTarget: byte
    {
        Empty   = 0,
        Black   = 1,
        White   = 2,
        Transparent = 3
    }
    public struct CommonImageState
    {
		public CommonImageEnum Image;
		public int SizeInPixels;
		public Color ColorOverride;
		public float Transparency;

        public ColorTarget colorTarget;
	}
}
