/*
 * Copies the colors, gradient angle, color style and (for borders) width from one Krypton palette
 * object to another, and uses those copies to give buttons a ribbon-like look taken from the
 * shared RibbonButtonDefaults instances. Both StyleAsRibbonButton overloads run the same four
 * back/border copies, for the normal, tracking, pressed and override-default states. Because
 * values are copied, later edits to RibbonButtonDefaults do not reach buttons that were already
 * styled.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Linq;

namespace DispatchCore
{
    public static class KryptonUtil
    {
        /// <summary>
        /// Only Color1, Color2, Width, ColorStyle and ColorAngle are copied; rounding, draw flags
        /// and image settings on the target keep whatever they had.
        /// </summary>
        public static void copyPaletteBorder(PaletteBorder from, PaletteBorder to)
        {
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.Width = from.Width;
            to.ColorStyle = from.ColorStyle;
            to.ColorAngle = from.ColorAngle;
        }

        /// <summary>
        /// Same as the border copy but without Width, which a back has no counterpart for.
        /// </summary>
        public static void copyPaletteBack(PaletteBack from, PaletteBack to)
        {
            to.Color1 = from.Color1;
            to.Color2 = from.Color2;
            to.ColorAngle = from.ColorAngle;
            to.ColorStyle = from.ColorStyle;
        }
        //Handiness functions
        public static void StyleAsRibbonButton(KryptonDropButton button)
        {
            copyPaletteBack(RibbonButtonDefaults.normalBack, button.StateCommon.Back);
            copyPaletteBorder(RibbonButtonDefaults.normalBorder, button.StateCommon.Border);

            copyPaletteBack(RibbonButtonDefaults.trackBack, button.StateTracking.Back);
            copyPaletteBorder(RibbonButtonDefaults.trackBorder, button.StateTracking.Border);

            copyPaletteBack(RibbonButtonDefaults.pressedBack, button.StatePressed.Back);
            copyPaletteBorder(RibbonButtonDefaults.pressedBorder, button.StatePressed.Border);

            // The override-default palettes hold fully transparent colors, so any default-button
            // override on the button ends up with no visible back or border color.
            copyPaletteBack(RibbonButtonDefaults.overrideDefault.Back, button.OverrideDefault.Back);
            copyPaletteBorder(RibbonButtonDefaults.overrideDefault.Border, button.OverrideDefault.Border);
        }
        /// <summary>
        /// Same steps as the KryptonDropButton overload; keep the two in step when a state is added
        /// or changed.
        /// </summary>
        public static void StyleAsRibbonButton(KryptonButton button)
        {
            copyPaletteBack(RibbonButtonDefaults.normalBack, button.StateCommon.Back);
            copyPaletteBorder(RibbonButtonDefaults.normalBorder, button.StateCommon.Border);

            copyPaletteBack(RibbonButtonDefaults.trackBack, button.StateTracking.Back);
            copyPaletteBorder(RibbonButtonDefaults.trackBorder, button.StateTracking.Border);

            copyPaletteBack(RibbonButtonDefaults.pressedBack, button.StatePressed.Back);
            copyPaletteBorder(RibbonButtonDefaults.pressedBorder, button.StatePressed.Border);

            copyPaletteBack(RibbonButtonDefaults.overrideDefault.Back, button.OverrideDefault.Back);
            copyPaletteBorder(RibbonButtonDefaults.overrideDefault.Border, button.OverrideDefault.Border);
        }


    }
}
