/*
 * Models one thumb of a track bar: a decimal Value, a drawing Size, a name and a ThumbType with
 * two directions. CalculateBoundaries maps Value onto a track center line to place the thumb's
 * rectangle. paintThumb draws a visual-style track bar thumb into a given rectangle, such as the
 * one CalculateBoundaries returns. It picks the arrow direction from the orientation and
 * ThumbType.
 */
using System;

using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Selravel.GUI
{
    [
    Serializable()
    ]
    public class MultiHandleThumb
    {
        #region Enums	

        public enum Type
        {
            ONE,
            TWO
        }
        #endregion

        #region Private Fields

        private decimal value;
        private Size size;
        /// <summary>
        /// The constructor leaves dir unset, so a new thumb starts as Type.ONE.
        /// </summary>
        private Type dir;
        private string name;

        #endregion

        #region Constructors

        public MultiHandleThumb()
        {
            value = 0;
            size = new Size(20,20);
            name = "DEFAULT";
        }

        #endregion

        #region Methods

        /// <summary>
        /// Value is taken as a fraction of the center line length, and min and max are not read, so
        /// only a Value in 0..1 keeps the thumb on the line. Example, horizontal, line at X=10 with
        /// width 200, Value 0.5, size 20x20: X = 0.5*200 - 10 + 10 = 100, Y = line Y - 10 + offset.
        /// Half sizes use integer division, and the cast truncates.
        /// </summary>
        public System.Drawing.Rectangle CalculateBoundaries(decimal min, decimal max,
            System.Drawing.Rectangle centerLine, int trackThumbOffset, Orientation orientation)
        {
            System.Drawing.Rectangle knobRect = new Rectangle(0, 0, size.Width, size.Height);

            if (orientation == Orientation.Horizontal)
            {
                // compute x-coordinate of thumbRect:
                knobRect.X = (int)(Value * centerLine.Width - size.Width / 2 + centerLine.X);
                knobRect.Y = (centerLine.Y - size.Height / 2) + trackThumbOffset;
            }
            else
            {
                knobRect.Y = (int)(Value * centerLine.Height - size.Height / 2 + centerLine.Y);
                knobRect.X = (centerLine.X - size.Width / 2) + trackThumbOffset;
            }
            return knobRect;
        }


        public virtual void paintThumb(Graphics g, Rectangle knobRect, Orientation orientation, 
            System.Windows.Forms.VisualStyles.TrackBarThumbState state)
        {
            // TrackBarRenderer throws when visual styles are not supported. Horizontally, ONE
            // points down and TWO points up; vertically, ONE points left and TWO points right.
            if (orientation == Orientation.Horizontal)
            {
                if (dir == Type.ONE)
                {
                    TrackBarRenderer.DrawBottomPointingThumb(g, knobRect,  state);
                }
                else if (dir == Type.TWO)
                {
                    TrackBarRenderer.DrawTopPointingThumb(g, knobRect, state);
                }
            }
            else
            {
                if (dir == Type.ONE)
                {
                    TrackBarRenderer.DrawLeftPointingThumb(g, knobRect, state);
                }
                else if (dir == Type.TWO)
                {
                    TrackBarRenderer.DrawRightPointingThumb(g, knobRect, state);
                }
            }
        }

        #endregion

        #region Public Properties

        public Size Size
        {
            get { return size; }
            set { size = value; }
        }

        public Type ThumbType
        {
            get { return dir; }
            set { dir = value; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public virtual decimal Value
        {
            get { return value; }
            set { this.value = value; }
        }

        #endregion
    }
}
