using System;
using System.Drawing;

namespace GPSDisplay.MapGUI
{
    /// <summary>
    /// Used as part of the cached style key, so each state can have its own rendered image.
    /// </summary>
    public enum UserMarkerState
    {
        Hovered,
        Selected,
        Normal
    }

    /// <summary>
    /// Defines a marker rendering class used when rendering
    /// UserMarker's.
    /// </summary>
    public interface IMarkerRenderer
    {
        /// <summary>
        /// Renders the vehicle.  
        /// </summary>
        /// <param name="g"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        void Render(Graphics g, int x, int y, int width, int height);

        /// <summary>
        /// The display style the renderer uses, such as the vehicle type and highlight colour.
        /// </summary>
        GpsUserDisplayStyle GpsUserDisplayStyle { get; set; }
    }

    /// <summary>
    /// Defines an object that can be rendered on the map space.
    /// </summary>
    public interface IRenderable : IDisposable
    {
        /// <summary>
        /// Used to order rendering; UserMarker uses 0 by default.
        /// </summary>
        int ZOrder { get; }

        /// <summary>
        /// Checks whether the location contains the vehicle GUI.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        bool Contains(int x, int y);

        /// <summary>
        /// Gets the view space containing the renderable.
        /// </summary>
        Rectangle InvadateBounds { get; }

        /// <summary>
        /// Renders self to the map control.
        /// </summary>
        /// <param name="g"></param>
        void Render(Graphics g);
    }
}
