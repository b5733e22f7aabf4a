/*
 * Roots the geofence tree. The constructor adds a global fence node built from the settings first,
 * then one node per fence in the GPS settings, choosing a global, route or polygon node from the
 * data. Menu items add a polygon or route fence with default values and the first free name. The
 * new fence goes into the settings, its node is appended, the root expands and the node is
 * selected. The root has no settings object of its own and shows a license panel.
 */
using ComponentFactory.Krypton.Toolkit;
using DispatchCore.UserManager;
using System;
using System.Drawing;
using SelvoRix;
namespace SettingsEditor.TreeNodes
{
    public class MasterGeoFenceNode : SimpleSettingsTreeNode<object>
    {
        GPSFileSettings settings;
        DispatchSubscriberList subscriberList;
        ContactSettings contactSettings;
        const string ADD_POLY = "Add Polygon";
        const string ADD_ROUTE = "Add Route";

        public MasterGeoFenceNode(GPSFileSettings settings, ContactSettings contactSettings, DispatchSubscriberList subscriberList, string imageKey) : base("Geo-fences", new LicensePanel(), null)
        {
            this.settings = settings;
            this.contactSettings = contactSettings;
            this.subscriberList = subscriberList;
            this.ImageKey = imageKey;
            AddMenuItem(ADD_POLY);
            AddMenuItem(ADD_ROUTE);
            OnTreeNodeMenuItemClicked += new OnTreeNodeMenuItemClickedDel(MasterGeoFenceNode_OnTreeNodeMenuItemClicked);

            // Built from settings.GlobalFence before the fence list is walked.
            GlobalGeofenceNode globalFenceNode = new GlobalGeofenceNode(this.settings, contactSettings, subscriberList, this.settings.GlobalFence, ImageKey);
            AddNode(globalFenceNode);

            foreach (GeoFenceData data in this.settings.GeoFenceData)
            {
                SettingsTreeNode dataNode = createNode(data);
                // Fences that count as global are inserted at the top; all others are appended in
                // settings order.
                if (!GPSFileSettings.isGlobalFence(data))
                {
                    AddNode(dataNode);
                }
                else
                {
                    InsertNode(0, dataNode);
                }
            }
        }
        private void MasterGeoFenceNode_OnTreeNodeMenuItemClicked(string item)
        {

            if (item == ADD_POLY)
            {
                GeoFenceData newData = createGeoFencePoly();
                addFence(newData);
            }
            else if (item == ADD_ROUTE)
            {
                GeoFenceData newData = createGeoFenceRoute();
                addFence(newData);
            }
        }
        void addFence(GeoFenceData data)
        {
            var node = createNode(data);
            // Stored in the settings after the node is built and before it is attached.
            settings.AddGeofence(data);
            AddNode(node);
            Expand();
            TreeView.SelectedNode = node;
        }

        GeoFenceData createGeoFencePoly()
        {
            // Polygon defaults are semi-transparent red with no points, and the placeholder name
            // is replaced at once.
            GeoFenceData data = new GeoFenceData("NO NAME", Color.FromArgb(150, Color.Red), new PointDoubleData[0]);
            data.Name = NextNameFor(data);
            return data;
        }

        GeoFenceRouteData createGeoFenceRoute()
        {
            // Route defaults are blue with alpha 127, no routes, and 0.402336 as the last
            // constructor value.
            GeoFenceRouteData data = new GeoFenceRouteData("NO NAME", Color.FromArgb(127, Color.Blue), new RouteData[0], 0.402336);
            data.Name = NextNameFor(data);
            return data;
        }



        SettingsTreeNode createNode(GeoFenceData data)
        {
            // Global is checked before route, and route before plain polygon, because
            // GeoFenceRouteData is also GeoFenceData; this order decides which node type a fence
            // gets.
            if (GPSFileSettings.isGlobalFence(data))
            {
                return new GlobalGeofenceNode(settings, contactSettings, subscriberList, (GlobalGeoFenceData)data, ImageKey);
            }
            if (data is SelvoRix.GeoFenceRouteData)
            {
                return new GeoFenceRouteNode((SelvoRix.GeoFenceRouteData)data, contactSettings, subscriberList, settings);
            }

            return new GeoFenceNode(data, contactSettings, settings, subscriberList);
        }

        private string NextNameFor(GeoFenceData data)
        {
            // Counts from 1 and restarts the scan after each clash, comparing labels without case;
            // with Polygon 1 and polygon 2 present, a new polygon is named Polygon 3. Routes and
            // polygons number apart because their prefixes differ, though both check every child.
            int count = 1;
            string baseName = "";
            if (data is GeoFenceRouteData)
            {
                baseName = "Route ";
            }
            else
            {
                baseName = "Polygon ";
            }

            string candidateName = "";
            while (string.IsNullOrEmpty(candidateName))
            {
                candidateName = baseName + count.ToString();
                foreach (SettingsTreeNode node in Nodes)
                {
                    if (candidateName.ToLower().Equals(node.Text.ToLower()))
                    {
                        candidateName = "";
                        count++;
                        break;
                    }
                }
            }
            return candidateName;
        }
    }
}
