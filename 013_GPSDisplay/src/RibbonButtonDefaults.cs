/*
 * Gives Krypton buttons a ribbon look by copying a fixed set of shared palettes onto each button's
 * common, tracking and pressed states and onto its OverrideDefault. RibbonButtonDefaults builds
 * those palettes once. Field initializers create them, with NullPaletteBorder as the border
 * inheritance source, and the static constructor then sets colors, gradients and widths before any
 * button can read them. Copying assigns property values, so a later change to a default reaches
 * only buttons styled after it.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Windows.Forms;

namespace GPSDisplay
{
    public static class KryptonUtil
    {
        //copies values from one palette to the other
        public static void copyPaletteBorder(PaletteBorder from, PaletteBorder to)
        {
            // Only these five properties are copied; the target's draw flags, rounding and image
            // settings keep their own values.
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.Width = from.Width;
            to.ColorStyle = from.ColorStyle;
            to.ColorAngle = from.ColorAngle;
        }

        //copies values from one palette to the other
        public static void copyPaletteBack(PaletteBack from, PaletteBack to)
        {
            // Just the two colors, the angle and the style are copied; any image settings on the
            // target stay as they were.
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.ColorAngle = from.ColorAngle;
            to.ColorStyle = from.ColorStyle;
        }

        //formats the specified button to use the common background colors
        public static void StyleAsRibbonButton(KryptonDropButton button)
        {
            //copy default palettes to buttons
            copyPaletteBack(RibbonButtonDefaults.normalBack, button.StateCommon.Back);
            copyPaletteBorder(RibbonButtonDefaults.normalBorder, button.StateCommon.Border);
            copyPaletteBack(RibbonButtonDefaults.trackBack, button.StateTracking.Back);
            copyPaletteBorder(RibbonButtonDefaults.trackBorder, button.StateTracking.Border);
            copyPaletteBack(RibbonButtonDefaults.pressedBack, button.StatePressed.Back);
            copyPaletteBorder(RibbonButtonDefaults.pressedBorder, button.StatePressed.Border);

            //since its part of a ribbon, we override the default theme and force it to use
            //our default background colors
            copyPaletteBack(RibbonButtonDefaults.overrideDefault.Back, button.OverrideDefault.Back);
            copyPaletteBorder(RibbonButtonDefaults.overrideDefault.Border, button.OverrideDefault.Border);
        }

        /// <summary>
        /// Same copy sequence as the KryptonDropButton overload, for KryptonButton; the two
        /// overloads must be changed together.
        /// </summary>
        public static void StyleAsRibbonButton(KryptonButton button)
        {
            //copy default palettes to buttons
            copyPaletteBack(RibbonButtonDefaults.normalBack, button.StateCommon.Back);
            copyPaletteBorder(RibbonButtonDefaults.normalBorder, button.StateCommon.Border);
            copyPaletteBack(RibbonButtonDefaults.trackBack, button.StateTracking.Back);
            copyPaletteBorder(RibbonButtonDefaults.trackBorder, button.StateTracking.Border);
            copyPaletteBack(RibbonButtonDefaults.pressedBack, button.StatePressed.Back);
            copyPaletteBorder(RibbonButtonDefaults.pressedBorder, button.StatePressed.Border);

            //since its part of a ribbon, we override the default theme and force it to use
            //our default background colors
            copyPaletteBack(RibbonButtonDefaults.overrideDefault.Back, button.OverrideDefault.Back);
            copyPaletteBorder(RibbonButtonDefaults.overrideDefault.Border, button.OverrideDefault.Border);
        }
    }

    public static class RibbonButtonDefaults
    {
        /// <summary>
        /// Created with no inheritance source; the static constructor makes both its colors
        /// transparent.
        /// </summary>
        public static readonly PaletteBack normalBack = new PaletteBack(null, null);
        /// <summary>
        /// Border palettes inherit from NullPaletteBorder, so any value not set below comes from
        /// it.
        /// </summary>
        public static readonly PaletteBorder normalBorder = new PaletteBorder(new NullPaletteBorder(), null);
        public static readonly PaletteBack trackBack = new PaletteBack(null, null);
        public static readonly PaletteBorder trackBorder = new PaletteBorder(new NullPaletteBorder(), null);
        public static readonly PaletteBack pressedBack = new PaletteBack(null, null);
        public static readonly PaletteBorder pressedBorder = new PaletteBorder(new NullPaletteBorder(), null);
        /// <summary>
        /// Assigned in the static constructor because its Back and Border colors must be set after
        /// it is built.
        /// </summary>
        public static readonly PaletteTripleRedirect overrideDefault;

        static RibbonButtonDefaults()
        {
            overrideDefault = new PaletteTripleRedirect(
                    PaletteBackStyle.FormRibbon,    //appear as a ribbon
                    PaletteBorderStyle.FormRibbon,  //borders are a ribbon
                    PaletteContentStyle.FormRibbon  //text is the same as a ribbon
                  );
            ((PaletteTripleRedirect)overrideDefault).Back.Color1 = System.Drawing.Color.Transparent;
            ((PaletteTripleRedirect)overrideDefault).Back.Color2 = System.Drawing.Color.Transparent;
            ((PaletteTripleRedirect)overrideDefault).Border.Color1 = System.Drawing.Color.Transparent;
            ((PaletteTripleRedirect)overrideDefault).Border.Color2 = System.Drawing.Color.Transparent;

            // The normal state is transparent in both back and border, so only the tracking and
            // pressed states show a fill.
            normalBack.Color1 = System.Drawing.Color.Transparent;
            normalBack.Color2 = System.Drawing.Color.Transparent;

            normalBorder.Color1 = System.Drawing.Color.Transparent;
            normalBorder.Color2 = System.Drawing.Color.Transparent;

            // Pressed state: a two-color vertical gradient behind a one-pixel Solid border.
            pressedBack.Color1 = System.Drawing.Color.FromArgb(255, 255, 228, 138);
            pressedBack.Color2 = System.Drawing.Color.FromArgb(255, 194, 118, 43);
            pressedBack.ColorAngle = 90.0f;
            pressedBack.ColorStyle = PaletteColorStyle.TwoColorVertical;

            pressedBorder.Color1 = System.Drawing.Color.FromArgb(255, 194, 118, 43);
            pressedBorder.Color2 = System.Drawing.Color.FromArgb(255, 194, 158, 71);
            pressedBorder.ColorStyle = PaletteColorStyle.Solid;
            pressedBorder.ColorAngle = 90.0f;
            pressedBorder.Width = 1;

            // Tracking state: a two-color backward-diagonal gradient; every gradient palette here
            // uses ColorAngle 90.
            trackBack.Color1 = System.Drawing.Color.FromArgb(255, 248, 225, 135);
            trackBack.Color2 = System.Drawing.Color.FromArgb(255, 251, 248, 224);
            trackBack.ColorAngle = 90.0f;
            trackBack.ColorStyle = PaletteColorStyle.TwoColorBackwardDiagonal;

            // Like the pressed border, the tracking border is one pixel wide and Solid.
            trackBorder.Width = 1;
            trackBorder.ColorStyle = PaletteColorStyle.Solid;
            trackBorder.Color1 = System.Drawing.Color.FromArgb(255, 237, 201, 88);
            trackBorder.Color2 = System.Drawing.Color.FromArgb(255, 243, 213, 73);
            trackBorder.ColorAngle = 90.0f;
        }
    }
}
