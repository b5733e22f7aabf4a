/*
 * Implements IPaletteBorder with every getter throwing NotImplementedException, and is passed as
 * the inherit source when RibbonButtonDefaults builds its PaletteBorder objects. The values those
 * borders hand on come from properties assigned directly in RibbonButtonDefaults and are read back
 * by KryptonUtil.copyPaletteBorder, not from this class. Any code path that asks this object for a
 * border value, for any PaletteState, gets an exception instead of a value.
 */
using ComponentFactory.Krypton.Toolkit;
using System;
using System.Drawing;

namespace DispatchCore
{
    public class NullPaletteBorder : IPaletteBorder
    {

        /// <summary>
        /// Each getter takes the PaletteState (such as normal, tracking or pressed) that the value
        /// would be looked up for.
        /// </summary>
        public InheritBool GetBorderDraw(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteDrawBorders GetBorderDrawBorders(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteGraphicsHint GetBorderGraphicsHint(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public Color GetBorderColor1(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public Color GetBorderColor2(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteColorStyle GetBorderColorStyle(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteRectangleAlign GetBorderColorAlign(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public float GetBorderColorAngle(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public int GetBorderWidth(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public int GetBorderRounding(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public Image GetBorderImage(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteImageStyle GetBorderImageStyle(PaletteState state)
        {
            throw new NotImplementedException();
        }

        public PaletteRectangleAlign GetBorderImageAlign(PaletteState state)
        {
            throw new NotImplementedException();
        }
    }
}
