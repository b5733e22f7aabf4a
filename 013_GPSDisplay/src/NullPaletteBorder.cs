/*
 * Krypton IPaletteBorder whose getters answer "no border" for every state: drawing off, no edges,
 * zero width and rounding, empty colors and no image. RibbonButtonDefaults gives it to its border
 * palettes as the inheritance source, so any border value those palettes leave unset falls back to
 * these answers.
 */
using ComponentFactory.Krypton.Toolkit;
using System.Drawing;
using System.Windows.Forms;

namespace GPSDisplay
{
    public class NullPaletteBorder : IPaletteBorder
    {
        public InheritBool GetBorderDraw(PaletteState state)
        {
            return InheritBool.False;
        }

        public PaletteDrawBorders GetBorderDrawBorders(PaletteState state)
        {
            return PaletteDrawBorders.None;
        }

        public PaletteGraphicsHint GetBorderGraphicsHint(PaletteState state)
        {
            return PaletteGraphicsHint.None;
        }

        public Color GetBorderColor1(PaletteState state)
        {
            return Color.Empty;
        }

        public Color GetBorderColor2(PaletteState state)
        {
            return Color.Empty;
        }

        public PaletteColorStyle GetBorderColorStyle(PaletteState state)
        {
            // Style and alignment getters still return concrete values (Solid, Local, Stretch), so
            // a caller asking for them never gets an inherit marker even though the colors are
            // empty.
            return PaletteColorStyle.Solid;
        }

        public PaletteRectangleAlign GetBorderColorAlign(PaletteState state)
        {
            return PaletteRectangleAlign.Local;
        }

        public float GetBorderColorAngle(PaletteState state)
        {
            return 0f;
        }

        public int GetBorderWidth(PaletteState state)
        {
            return 0;
        }

        public int GetBorderRounding(PaletteState state)
        {
            return 0;
        }

        public Image GetBorderImage(PaletteState state)
        {
            return null;
        }

        public PaletteImageStyle GetBorderImageStyle(PaletteState state)
        {
            return PaletteImageStyle.Stretch;
        }

        public PaletteRectangleAlign GetBorderImageAlign(PaletteState state)
        {
            return PaletteRectangleAlign.Local;
        }
    }
}
