/*
 * Turns stored fence and condition settings into a working condition checker. CreateFenceFor
 * chooses the fence shape from the runtime type of the fence data. GetFenceLogicFor builds one
 * fence and wraps a hit check, plus a stop or speed check where needed, in a CompositeFenceCheck.
 * The composite's events are what callers subscribe to.
 */
using System;
using SelvoRix;
using GPSHandler;

namespace GPSHandler
{
    /// <summary>
    /// This class creates the geofence and condition checks for geofences. Once a geofence is built,
    /// a call to GetFenceLogicFor will return the AbstractFenceConditionLogic implementation
    /// that will check if Users are hitting or doing some condition using the geofence.
    /// </summary>
    public class FenceConditionLogicBuilder
    {
        public AbstractFenceConditionLogic GetFenceLogicFor(GeoFenceData fenceData, FenceConditionFileSettings data)
        {
            if (data == null)
                throw new ArgumentNullException("Fence condition data cannot be null.");

            // One fence instance is shared by the composite and all of its child checks.
            IGeoFence fence = CreateFenceFor(fenceData);

            AbstractFenceConditionLogic fenceCheck = null;
            // STOP pairs a hit check with a stop check. SPEED and CONGEST both pair a hit check
            // with a speed check. HIT_TEST uses the hit check alone. Any other type throws
            // ArgumentException.
            if(data.fenceType == FenceType.STOP)
            {
                var hitCheck = new FenceHitCheck(fence, data);
                var stopCheck = new FenceStopCheck(fence, data);
                fenceCheck = new CompositeFenceCheck(fence, data, new AbstractFenceConditionLogic[] { hitCheck, stopCheck });
            }
            else if(data.fenceType == FenceType.SPEED || data.fenceType == FenceType.CONGEST)
            {
                var hitCheck = new FenceHitCheck(fence, data);
                var speedCheck = new FenceSpeedCheck(fence, data);
                fenceCheck = new CompositeFenceCheck(fence, data, new AbstractFenceConditionLogic[] { hitCheck, speedCheck });
            }
            else if(data.fenceType == FenceType.HIT_TEST)
            {
                var hitCheck = new FenceHitCheck(fence, data);
                fenceCheck = new CompositeFenceCheck(fence, data, new[] { hitCheck });
            }
            else
                throw new ArgumentException("Unhandled Fence Data type : " + data);
            return fenceCheck;
        }

        public IGeoFence CreateFenceFor(GeoFenceData fenceData)
        {
            if (fenceData == null)
                throw new ArgumentNullException("Fence data cannot be null");

            IGeoFence fence = null;
            // The derived data types are tested first. Every argument is already a GeoFenceData,
            // so testing that type earlier would send route and global data to the polygon branch.
            if(fenceData is GlobalGeoFenceData)
            {
                fence = new GlobalGeoFence(fenceData.name);
            }
            else if(fenceData is GeoFenceRouteData)
            {
                GeoFenceRouteData routeData = (GeoFenceRouteData)fenceData;
                // The route width is passed in kilometers; RouteGeoFence treats half of it as the
                // hit distance on each side.
                fence = new RouteGeoFence(fenceData.name, routeData.RouteSegmentsCopy, routeData.SizeInKilometers);
            }
            else if(fenceData is GeoFenceData)
            {
                // PolygonGeoFence copies these vertices into its own array.
                fence = new PolygonGeoFence(fenceData.Name, fenceData.pointAry);
            }
            else
                throw new Exception("Unhandled fence data type.");

            return fence;
        }

        
    }
}
