/*
 * Keeps an ordered collection of map renderables that can be drawn, hit-tested and searched as one
 * unit, and it can hold other groups as items. A List holds the draw order and a HashSet gives
 * fast membership and rejects duplicates. Both collections change together under a lock on the
 * list. Contains(IRenderable) and Remove check direct members first and then go into items that
 * are themselves IGroup; those items are gathered under the lock and searched after it is
 * released. HitTest also works on a copied array, so item code runs without the lock held.
 */
using GMap.NET;
using GMap.NET.WindowsForms;
using GMap.NET.WindowsForms.Markers;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using GPSDisplay.MapGUI;

namespace GPSDisplay
{
    //a group that contains a list of renderable items
    public class RenderableGroup<T> : IRenderableGroup<T>, IHitTestGroup where T : IRenderable
    {
        /// <summary>
        /// Always holds the same items as renderableList; Add, AddRange, Remove and Clear update
        /// the two together.
        /// </summary>
        readonly HashSet<T> hashset;
        readonly List<T> renderableList;

        public IComparer<IRenderable> Sorter { get; set; }

        public RenderableGroup(GMapControl map) : this(map, -1)
        {
        }

        /// <summary>
        /// New groups are visible; the one-argument constructor passes a zorder of -1.
        /// </summary>
        public RenderableGroup(GMapControl map, int zorder)
        {
            Map = map;
            ZOrder = zorder;
            IsVisible = true;
            renderableList = new List<T>();
            hashset = new HashSet<T>();
        }

        /// <summary>
        /// Tests only direct items against the point and, unlike HitTest, ignores IsVisible.
        /// </summary>
        public bool Contains(int x, int y)
        {
            lock (renderableList)
            {
                foreach (T item in renderableList)
                {
                    if (item.Contains(x, y))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public bool Contains(IRenderable obj)
        {

            if(obj is null)
            {
                return false;
            }

            // Only an object of type T can be a direct member, so other types go straight to the
            // nested search.
            if (obj is T tObj)
            {
                lock (renderableList)
                {
                    if (hashset.Contains(tObj))
                    {
                        return true;
                    }
                }
            }

            List<IGroup> subGroups = new List<IGroup>();
            lock (renderableList)
            {
                foreach (T item in renderableList)
                {
                    IGroup possibleZone = item as IGroup;
                    if (possibleZone != null)
                    {
                        subGroups.Add(possibleZone);
                    }
                }
            }

            // Nested groups are searched after the lock is released, so their own locking never
            // runs while this group's lock is held.
            foreach (IGroup possibleZone in subGroups)
            {
                if (possibleZone.Contains(obj))
                {
                    return true;
                }
            }
            return false;
        }

        public String Name { get; set; }
        public bool IsVisible { get; set; }

        public void Add(T item)
        {
            lock (renderableList)
            {
                // An item already present is ignored and keeps its original place in the draw
                // order.
                if (!hashset.Contains(item))
                {
                    this.renderableList.Add(item);
                    this.hashset.Add(item);
                }
            }
        }

        public void AddRange(IEnumerable<T> collection)
        {
            lock (renderableList)
            {
                foreach (T item in collection)
                {
                    if (!hashset.Contains(item))
                    {
                        this.renderableList.Add(item);
                        this.hashset.Add(item);
                    }
                }
            }
        }

        public bool Remove(T item)
        {
            // Goes through the IRenderable overload so that a T not held directly is also looked
            // for in nested groups.
            IRenderable obj = (IRenderable)item;
            return Remove(obj);
        }

        public bool Remove(IRenderable obj)
        {
            List<IGroup> subGroups = new List<IGroup>();
            lock (renderableList)
            {
                if (obj is T tObj)
                {
                    if (hashset.Contains(tObj))
                    {
                        this.renderableList.Remove(tObj);
                        this.hashset.Remove(tObj);
                        // A direct member is removed here and the method returns without visiting
                        // nested groups.
                        return true;
                    }
                }

                foreach (T item in renderableList)
                {
                    IGroup possibleZone = item as IGroup;
                    if (possibleZone != null)
                    {
                        subGroups.Add(possibleZone);
                    }
                }
            }

            foreach (IGroup possibleZone in subGroups)
            {
                // Stops at the first nested group that removed the object, so a copy held in
                // another nested group stays.
                if (possibleZone.Remove(obj))
                {
                    return true;
                }
            }
            return false;
        }
        public void Clear()
        {
            lock (renderableList)
            {
                this.renderableList.Clear();
                this.hashset.Clear();
            }
        }

        public T[] ToArray()
        {
            lock (renderableList)
            {
                return this.renderableList.ToArray();
            }
        }

        public List<IRenderable> HitTest(int x, int y)
        {
            List<IRenderable> results = new List<IRenderable>();
            if (IsVisible)
            {
                T[] renderables = null;
                lock (renderableList)
                {
                    renderables = renderableList.ToArray();
                }

                foreach (T renderable in renderables)
                {
                    // A nested hit-test group contributes its own results and is not itself tested
                    // with Contains; a hidden group returns an empty list.
                    if (renderable is IHitTestGroup)
                    {
                        IHitTestGroup zone = (IHitTestGroup)renderable;
                        results.AddRange(zone.HitTest(x, y));
                    }
                    else if (renderable.Contains(x, y))
                    {
                        results.Add(renderable);
                    }
                }
            }
            return results;
        }

        public void Render(Graphics g)
        {
            if (IsVisible)
            {
                lock (renderableList)
                {
                    // Sorts in place on each render, so the list keeps the sorted order
                    // afterwards; with no RenderSorter items draw in insertion order.
                    // SortForRender takes the same lock again on the same thread, which Monitor
                    // allows.
                    SortForRender();
                    foreach (T item in renderableList)
                    {
                        item.Render(g);
                    }
                }
            }
        }

        private void SortForRender()
        {
            if (RenderSorter != null)
            {
                lock (renderableList)
                {
                    renderableList.Sort(RenderSorter);
                }
            }
        }

        public IComparer<T> RenderSorter { get; set; }

        public GMap.NET.WindowsForms.GMapControl Map { get; private set; }
        public int ZOrder { get; set; }
        public Rectangle InvadateBounds
        {
            get {
                // The first item's bounds seed the result as they are; later items with empty
                // bounds are skipped and the rest are unioned in. A hidden or empty group reports
                // Rectangle.Empty.
                Rectangle? result = null;
                lock (renderableList)
                {
                    if (IsVisible)
                    {
                        foreach (IRenderable item in renderableList)
                        {
                            if (result == null)
                            {
                                result = item.InvadateBounds;
                            }
                            else
                            {
                                Rectangle itemRec = item.InvadateBounds;
                                if (!itemRec.IsEmpty)
                                {
                                    result = Rectangle.Union(result.Value, itemRec);
                                }
                            }
                        }
                    }
                }
                if (result != null)
                {
                    return result.Value;
                }
                return Rectangle.Empty;
            }
        }

        /// <summary>
        /// Disposes every item but leaves the items in the list.
        /// </summary>
        public void Dispose()
        {
            lock (renderableList)
            {
                foreach (var item in renderableList)
                {
                    item.Dispose();
                }
            }
        }
    }
}
