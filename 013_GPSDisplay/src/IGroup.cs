using System.Collections.Generic;
using GPSDisplay.MapGUI;

namespace GPSDisplay
{
    /// <summary>
    /// Used for a basic group.
    /// </summary>
    public interface IGroup
    {
        /// <summary>
        /// Checks a group for the specified member.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool Contains(IRenderable obj);

        /// <summary>
        /// Removes the member from the group.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        bool Remove(IRenderable obj);
    }

    /// <summary>
    /// Defines a hit test group, which is used for 
    /// retrieving the interactive objects that have already
    /// been rendered to the screen.  IRenderables must have been
    /// rendered to be tested.  To test if something is 
    /// interactable without rendering, use AbstractRenderable.Contains.
    /// </summary>
    public interface IHitTestGroup
    {
        /// <summary>
        /// Gets a list of all renderables (which will then
        /// include groups as IHitTestLists) whose InvadateBounds
        /// contain the x and y parameters specified.  Order is not
        /// guaranteed.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        List<IRenderable> HitTest(int x, int y);
    }

    /// <summary>
    /// Specifies a group of map IRenderables.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRenderableGroup<T> : IRenderable, IGroup where T : IRenderable
    {
        /// <summary>
        /// Adds the object to the group of render objects.
        /// </summary>
        /// <param name="t"></param>
        void Add(T t);

        /// <summary>
        /// Add all objects in the specified range (if not null) 
        /// to the current render set.
        /// </summary>
        /// <param name="ary"></param>
        void AddRange(IEnumerable<T> ary);

        /// <summary>
        /// Removes the object from the group of render objects.
        /// </summary>
        /// <param name="t"></param>
        /// <returns></returns>
        bool Remove(T t);

        /// <summary>
        /// Clears all objects from the group list.
        /// </summary>
        void Clear();

        /// <summary>
        /// Gets or sets the render sorter.  The default is usually
        /// no sort at all, but implementations may use this to 
        /// set up something custom.
        /// </summary>
        IComparer<T> RenderSorter { get; set; }
    }
}
