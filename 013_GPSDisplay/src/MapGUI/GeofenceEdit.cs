/*
 * Editable geofence polygon: on top of the fill and outline from GeoFenceRenderable, it keeps a
 * 10×10 handle per fence point and renders those handles. AddVertex, RemovePoint and
 * UpdateVertices change handles and points together to keep the two lists index-aligned.
 * ShiftVertex depends on that alignment to map a dragged handle to the point it replaces. HitTest
 * lets a caller pick either one handle or the whole fence, and moving the whole fence goes through
 * SetFencePosition.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using GMap.NET.WindowsForms;

using GPSHandler;
using Shared;
using SelvoRix;

namespace GPSDisplay.MapGUI {
    public class GeoFenceEdit : GeoFenceRenderable, IHitTestGroup {
        public GeoFenceEdit(GMapControl map, GeoFenceData data)
            : this(map, data, false) {
        }

        public GeoFenceEdit(GMapControl map, GeoFenceData data, bool editMode): base(map, data, editMode) {
            this.vertexHandles = new List<VertexHandle>();
            // Handles are built once here from the points the data already holds.
            this.UpdateVertices();
        }

        /// <summary>
        /// Kept in the same order as the fence points: handle i stands for point i.
        /// </summary>
        private List<VertexHandle> vertexHandles;

        public override void Render(Graphics g) {
            base.Render(g);
            foreach (var vertex in vertexHandles) {
                vertex.Render(g);
            }
        }

        /// <summary>
        /// Rebuilds every handle from the current points, discarding handle positions not written
        /// back into the data.
        /// </summary>
        public void UpdateVertices() {
            this.vertexHandles.Clear();

            foreach (var point in this.GeoFenceData.Points) {
                var m = new VertexHandle(this.Map, new GMap.NET.PointLatLng(point.x, point.y));
                m.Size = new Size(10,10);
                this.vertexHandles.Add(m);
            }
        }

        public void AddVertex(GMap.NET.PointLatLng point) {
            var m = new VertexHandle(this.Map, point);
            m.Size = new Size(10, 10);
            this.vertexHandles.Add(m);

            // Reads the point list, appends to it, then assigns it back through the Points setter.
            var copy = this.GeoFenceData.Points;
            copy.Add(new PointDoubleData(point.Lat, point.Lng));
            this.GeoFenceData.Points = copy;
        }

        /// <summary>
        /// Method is used from null island movement, be sure not to add a renderable to the list
        /// </summary>
        public void AddPoint(GMap.NET.PointLatLng point) {
            // Unlike AddVertex, no handle is created, so after this call the fence has one more
            // point than handles.
            this.GeoFenceData.Points.Add(new PointDoubleData(point.Lat, point.Lng));
        }

        public void RemovePoint(IRenderable point) {
            if (point is VertexHandle vertexHandle) {
                // The point is removed only when the handle belonged to this fence. The point
                // removed is the one equal to the handle's current coordinates as PointDoubleData
                // compares them.
                if (this.vertexHandles.Remove(vertexHandle)) {
                    var copy = this.GeoFenceData.Points;
                    copy.Remove(new PointDoubleData(vertexHandle.Position.Lat, vertexHandle.Position.Lng));
                    this.GeoFenceData.Points = copy;
                }
            }
        }

        /// <summary>
        /// Moves the whole fence so its centroid lands on point. Each point is made relative to the
        /// current Center, then passed to Translate with the new location, and handle i is moved to
        /// the result.
        /// </summary>
        private void SetFencePosition(GMap.NET.PointLatLng point) {
            var copy = this.GeoFenceData.Points;
            var currentPos = this.Center;
            for (int i = 0; i < copy.Count; i++) {
                var geoPoint = copy[i];
                geoPoint.x -= currentPos.Lat;
                geoPoint.y -= currentPos.Lng;
                geoPoint.Translate(point.Lat, point.Lng);
                this.vertexHandles[i].Position = new GMap.NET.PointLatLng(geoPoint.x, geoPoint.y);
            }
        }

        /// <summary>
        /// A handle match replaces entry i of pointAry and moves that handle. Anything else,
        /// including the fence itself as returned by HitTest, moves the whole fence instead.
        /// </summary>
        public void ShiftVertex(IRenderable renderable, GMap.NET.PointLatLng point) {
            bool isVertex = false;
            for (int i = 0; i < this.vertexHandles.Count; i++) {
                var vertex = vertexHandles[i];
                if (vertex == renderable) {
                    this.GeoFenceData.pointAry[i] = new PointDoubleData(point.Lat, point.Lng);
                    vertex.Position = point;
                    isVertex = true;
                    break;
                }
            }
            if (!isVertex) {
                this.SetFencePosition(point);
            }
        }

        public List<IRenderable> HitTest(int x, int y) {
            var renderable = new List<IRenderable>();
            // Handles are tested first, in screen pixels, and only the first match is kept, so a
            // handle wins over the polygon beneath it.
            foreach (var vertex in this.vertexHandles) {
                if (vertex.InvadateBounds.Contains(x, y)) {
                    renderable.Add(vertex);
                    break;
                }
            }
            if (renderable.Count == 0) {
                // With no handle hit, the pixel is converted to latitude/longitude and tested
                // against the polygon; the fence itself is returned when the point is inside.
                var lLatLng = this.Map.FromLocalToLatLng(x, y);
                if (IntersectorUtil.PolygonContains(this.GeoFenceData.pointAry, lLatLng.Lat, lLatLng.Lng)) {
                    renderable.Add(this);
                }
            }
            return renderable;
        }

        /// <summary>
        /// Rectangle selection returns an empty list for a fence.
        /// </summary>
        public List<IRenderable> HitTest(Rectangle rect) => new List<IRenderable>();
    }
}
