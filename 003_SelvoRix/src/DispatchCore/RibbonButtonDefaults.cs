/*
 * Holds shared static palette objects describing a ribbon-style button's back and border for the
 * normal, tracking, pressed and override-default states; KryptonUtil copies from them onto each
 * button. Backs are built with null inheritance and borders inherit from NullPaletteBorder, so all
 * the values that matter are set directly in the static constructor.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Drawing;

namespace DispatchCore
{
    public static class RibbonButtonDefaults
    {
        public static readonly PaletteBack normalBack = new PaletteBack(null, null);
        public static readonly PaletteBorder normalBorder = new PaletteBorder(new NullPaletteBorder(), null);
        public static readonly PaletteBack trackBack = new PaletteBack(null, null);
        public static readonly PaletteBorder trackBorder = new PaletteBorder(new NullPaletteBorder(), null);
        public static readonly PaletteBack pressedBack = new PaletteBack(null, null);
        public static readonly PaletteBorder pressedBorder = new PaletteBorder(new NullPaletteBorder(), null);
        public static readonly PaletteTripleRedirect overrideDefault = new PaletteTripleRedirect((PaletteBackStyle)13, (PaletteBorderStyle)13, (PaletteContentStyle)13);
        /// <summary>
        /// Runs once before the first access to any member, so the values are in place before
        /// KryptonUtil first reads them.
        /// </summary>
        static RibbonButtonDefaults()
        {
            // Normal and override-default states are fully transparent, leaving the button with no
            // visible back or border until it is tracked or pressed.
            RibbonButtonDefaults.overrideDefault.Back.Color1 = Color.Transparent;
            RibbonButtonDefaults.overrideDefault.Back.Color2 = Color.Transparent;
            RibbonButtonDefaults.overrideDefault.Border.Color1 = Color.Transparent;
            RibbonButtonDefaults.overrideDefault.Border.Color2 = Color.Transparent;

            RibbonButtonDefaults.normalBack.Color1 = Color.Transparent;
            RibbonButtonDefaults.normalBack.Color2 = Color.Transparent;
            RibbonButtonDefaults.normalBorder.Color1 = Color.Transparent;
            RibbonButtonDefaults.normalBorder.Color2 = Color.Transparent;

            // Two-color gradient drawn at 90 degrees from Color1 to Color2.
            RibbonButtonDefaults.pressedBack.Color1 = Color.FromArgb(255, 255, 228, 138);
            RibbonButtonDefaults.pressedBack.Color2 = Color.FromArgb(255, 194, 118, 43);
            RibbonButtonDefaults.pressedBack.ColorAngle = 90f;
            RibbonButtonDefaults.pressedBack.ColorStyle = (PaletteColorStyle)51;

            // Border Color1 (255,194,118,43) is the same as pressedBack.Color2, so the edge
            // matches the end color of the pressed gradient.
            RibbonButtonDefaults.pressedBorder.Color1 = Color.FromArgb(255, 194, 118, 43);
            RibbonButtonDefaults.pressedBorder.Color2 = Color.FromArgb(255, 194, 158, 71);
            RibbonButtonDefaults.pressedBorder.ColorStyle = (PaletteColorStyle)13;
            RibbonButtonDefaults.pressedBorder.ColorAngle = 90f;
            RibbonButtonDefaults.pressedBorder.Width = 1;

            // Tracking uses a different color style value from pressed, with its own pair of
            // gradient colors at the same 90 degree angle.
            RibbonButtonDefaults.trackBack.Color1 = Color.FromArgb(255, 248, 225, 135);
            RibbonButtonDefaults.trackBack.Color2 = Color.FromArgb(255, 251, 248, 224);
            RibbonButtonDefaults.trackBack.ColorAngle = 90f;
            RibbonButtonDefaults.trackBack.ColorStyle = (PaletteColorStyle)50;

            // Only the tracking and pressed borders get a width of 1; normalBorder keeps its unset
            // width, which copyPaletteBorder still copies onto the button.
            RibbonButtonDefaults.trackBorder.Width = 1;
            RibbonButtonDefaults.trackBorder.ColorStyle = (PaletteColorStyle)13;
            RibbonButtonDefaults.trackBorder.Color1 = Color.FromArgb(255, 237, 201, 88);
            RibbonButtonDefaults.trackBorder.Color2 = Color.FromArgb(255, 243, 213, 73); ;
            RibbonButtonDefaults.trackBorder.ColorAngle = 90f;
        }
    }

}
