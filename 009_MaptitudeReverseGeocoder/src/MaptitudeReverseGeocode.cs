/*
 * Turns a latitude/longitude into street, city, state and ZIP text through a GIS connection driven
 * by a dynamic SDK object. Init must run first: it opens the connection, takes its Gisdk object,
 * then opens a map file found through the geocoding preferences, retrying each step up to three
 * times. ReverseGeocode then queries the Street and 5-Digit ZIP Code layers around the point,
 * sharing the current view and map name between calls. Errors are caught and recorded in the
 * HasException/LastException and HasErrorMessage/LastErrorMessage properties rather than thrown,
 * and Dispose closes open maps and the connection.
 */
using JaldeLio;
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Linq;
using System.IO;
using System.Threading;

namespace MaptitudeReverseGeocoder
{
	public class MaptitudeReverseGeocode : IDisposable
	{
		private MaptitudeGisdk maptitudeGisdk;

		private Connection conn;

		private dynamic dynamicGisSdk;

		/// <summary>
		/// The initializing/initialized flag pairs keep each setup step from re-entering itself and
		/// record which steps have succeeded.
		/// </summary>
		private bool initializingMap = false;

		private bool mapInitialized = false;

		private bool initializingGisdk = false;
 
		private bool gisdkInitialized = false;

		private bool mapPrepared = false;

		private bool preparingMap = false;

		public bool HasException { get; private set; }

		public Exception LastException { get; private set; }

		public bool HasErrorMessage { get; private set; }

		public string LastErrorMessage { get; private set; } = "";

		/// <summary>
		/// Name returned by OpenMap in PrepareMap; ReverseGeocode uses it to center and scale that
		/// map.
		/// </summary>
		private string map_name = "";

        /// <summary>
        /// Static, so it counts failed Init calls across every instance, one per failing call.
        /// </summary>
        public static int MaptitudeInitFailureCount = 0;

		public MaptitudeReverseGeocode()
		{
			maptitudeGisdk = new MaptitudeGisdk();
		}

		public bool ReadyToReverseGeocode
		{
			get
			{
				// True only after all three Init phases have succeeded.
				return mapInitialized && gisdkInitialized && mapPrepared;
			}
		}

		public MaptitudeAddress ReverseGeocode(double lat, double lng)
		{
			// On failure this empty address is returned unchanged, so callers must check
			// HasException, which is reset at the start of each call.
			MaptitudeAddress maptitudeAddress = new MaptitudeAddress();
			this.HasException = false;
			try
			{
				// Coord takes longitude first, in millionths of a degree truncated to int; for
				// example, lat 40.7128 becomes 40712800.
				dynamic coords = this.dynamicGisSdk.Coord((int)(lng * 1000000), (int)(lat * 1000000));
				// Centering and scaling happen only on the first successful call; later points
				// reuse that view.
				if (!mapCenteredScaled)
				{
					this.dynamicGisSdk.CenterMap(map_name, coords);
					this.dynamicGisSdk.SetScale(map_name, 10000);
					mapCenteredScaled = true;
				}
				string streetValue = GetStreetLocationValue(
					"Street", "Street.Name", coords, 0.002);
				// City and state use a search distance of 25, while the ZIP lookup below uses
				// 0.0002.
				string cityValue = GetNearestRecordTag(
					"5-Digit ZIP Code", "Name", coords, 25);
				string stateValue = GetNearestRecordTag(
					"5-Digit ZIP Code", "State Abbrev", coords, 25);
				string zipValue = GetNearestRecordTag(
					"5-Digit ZIP Code", "ZIP", coords, 0.0002);

				streetValue = streetValue.Trim();
				// remove the state tag from the end if there
				if (streetValue.Length > 2)
				{
					// If the street ends with the state abbreviation, compared case-insensitively,
					// it is cut off; "MAIN ST NY" with state "NY" becomes "MAIN ST ". An empty
					// state never matches, because a two-character suffix cannot equal "".
					if (streetValue.Substring(streetValue.Length - 2).ToUpper() == stateValue.ToUpper())
					{
						streetValue = streetValue.Substring(0, streetValue.Length - 2);
					}
				}

				maptitudeAddress.Address = streetValue;
				maptitudeAddress.City = cityValue;
				maptitudeAddress.State = stateValue;
				maptitudeAddress.PostCode = zipValue;
			}
			catch (Exception ex)
			{
				this.HasException = true;
				this.LastException = ex;
			}
			return maptitudeAddress;
		}

		private string GetStreetLocationValue(string layer_name, string street_field_spec, dynamic dynamicCoords, double threshold)
		{
			// Switches the active layer first so the street query runs against the named layer.
			setLayer(layer_name);
			return (string)this.dynamicGisSdk.GetStreetLocation(street_field_spec, dynamicCoords, threshold);
		}

		private string GetNearestRecordTag(string layer_name, string fieldName, dynamic dynamicCoords, double search_distance)
		{
			string result = "";
			setLayer(layer_name);
			dynamic loc = this.dynamicGisSdk.LocateNearestRecord(dynamicCoords, search_distance);
			// The field name is wrapped in brackets to form the field spec passed to
			// GetRecordValues.
			dynamic vals = this.dynamicGisSdk.GetRecordValues(this.currentView, loc, new string[]
			{
				"[" + fieldName + "]"
			});
			// Expects one row; a single-element row yields element 0, a longer row yields element
			// 1, and any other shape leaves the result "".
			if (vals.Length == 1)
			{
				if (vals[0].Length != 0)
				{
					if (vals[0].Length == 1)
					{
						result = vals[0][0].ToString();
					}
					else
					{
						result = vals[0][1].ToString();
					}
				}
			}
			return result;
		}

		private void setLayer(string layerName)
		{
			if (this._lastLayer != layerName)
			{
				this.dynamicGisSdk.SetLayer(layerName);
				// The view is re-read after SetLayer so GetRecordValues queries the layer that was
				// just made active.
				this.currentView = this.dynamicGisSdk.GetView();
			}
		}

		private string _lastLayer = "";

		private dynamic currentView;

		private bool mapCenteredScaled = false;

		public void Init()
		{
			// try to initialize the map up to 3 times
			// so I don't have to retry later 
			// if the very first time fails
			// seems it may take more than one try sometimes
			int tries = 0;
			// Each phase runs only after the previous one succeeded. Because the counter is
			// checked after incrementing, a 500 ms pause follows the second and third attempts,
			// including the final failed one.
			while (!this.mapInitialized && tries < 3)
			{
				this.InitializeMaptitude();
				tries++;
				if (tries > 1)
				{
					Thread.Sleep(500);
				}
			}
			if (!this.mapInitialized)
			{
				this.HasErrorMessage = true;
				// Only the message from the last failing phase is kept.
				this.LastErrorMessage = string.Format("Failed to Initialize Maptitude after {0} attempts.", tries);
			}
			if (this.mapInitialized)
			{
				tries = 0;
				while (!this.gisdkInitialized && tries < 3)
				{
					this.InitializeGisdk();
					tries++;
					if (tries > 1)
					{
						Thread.Sleep(500);
					}
				}
				if (!this.gisdkInitialized)
				{
					this.HasErrorMessage = true;
					this.LastErrorMessage = string.Format("Failed to Initialize Maptitude Gisdk after {0} attempts.", tries);
				}
				if (this.gisdkInitialized)
				{
					tries = 0;
					while (!this.mapPrepared && tries < 3)
					{
						this.PrepareMap();
						tries++;
						if (tries > 1)
						{
							Thread.Sleep(500);
						}
					}
					if (!this.mapPrepared)
					{
						this.HasErrorMessage = true;
						this.LastErrorMessage = string.Format("Failed to Prepare the Maptitude Map after {0} attempts.", tries);
					}
				}
			}
			if (!this.ReadyToReverseGeocode)
			{
				MaptitudeInitFailureCount++;
			}
		}

		private void InitializeMaptitude()
		{
			if (!this.initializingMap)
			{
				this.initializingMap = true;
				try
				{
					if (this.conn == null)
					{
						// An existing connection is reused, so a retry only reopens when the
						// previous Open_Map returned null or threw.
						this.conn = this.maptitudeGisdk.Open_Map();
					}
					if (this.conn != null)
					{
						this.mapInitialized = true;
					}
				}
				catch (Exception ex)
				{
					this.HasException = true;
					this.LastException = ex;
				}
				this.initializingMap = false;
			}
		}

		private void InitializeGisdk()
		{
			if (this.mapInitialized && this.conn != null && !this.initializingGisdk)
			{
				this.initializingGisdk = true;
				try
				{
					if (this.dynamicGisSdk == null)
					{
						// The Gisdk object stays cached once obtained, and later retries just
						// re-check it.
						this.dynamicGisSdk = this.conn.Gisdk;
					}
					if (this.dynamicGisSdk != null)
					{
						this.gisdkInitialized = true;
					}
				}
				catch (Exception ex)
				{
					this.HasException = true;
					this.LastException = ex;
				}
				this.initializingGisdk = false;
			}
		}

		private void PrepareMap()
		{
			if (!this.mapPrepared && !this.preparingMap)
			{
				this.preparingMap = true;
				try
				{
					dynamic dynamicOptions = Cast.ToDictionary(
						this.dynamicGisSdk.Macro("Get Geocoding Preferences"));
					if (dynamicOptions == null)
					{
						this.HasErrorMessage = true;
						this.LastErrorMessage = 
							"Macro 'Get Geocoding Preferences' returned null";
					}
					else
					{
						// If region_file is missing or not a string, no error message is set and
						// mapPrepared stays false, so Init reports the failure after three tries.
						string region_file = dynamicOptions["region_file"] as string;
						if (region_file != null)
						{
							string regionPath = Path.GetDirectoryName(region_file);
							// The map file is expected in a "Map Wizard Maps" folder beside the
							// region file.
							string mwMapFile = regionPath + "\\Map Wizard Maps" 
								+ "\\MapWizardUSMap.map";

							var options = new OptionsArray();
							options["Auto Project"] = "true";
							// Force Directory points the map at the region folder.
							options["Force Directory"] = regionPath;
							this.map_name = this.dynamicGisSdk.OpenMap(
								mwMapFile, options);
							this.dynamicGisSdk.GetMapOptions(map_name);
							if (this.map_name == null)
							{	
								this.HasErrorMessage = true;
								this.LastErrorMessage = "Cannot open map wizard map file " 
									+ mwMapFile + ". Perhaps some layers are missing?";
							}
							else
							{
								this.mapPrepared = true;
							}
						}
					}
				}
				catch (Exception ex)
				{
					this.HasException = true;
					this.LastException = ex;
				}
				this.preparingMap = false;
			}
		}
		public void Dispose()
		{
			// Nothing is closed unless the connection was opened during Init.
			if (this.mapInitialized && this.conn != null)
			{
				this.closeAllMaps();
				this.conn.Close();
			}
		}

		private void closeAllMaps()
		{
			// Each open map, not just the one opened here, is closed before the connection.
			if (this.dynamicGisSdk != null && this.gisdkInitialized)
			{
				dynamic mapnames = this.dynamicGisSdk.GetMapNames();
				for (int i = 0; i < mapnames.Length; i++)
				{
					this.dynamicGisSdk.CloseMap(mapnames[i]);
				}
			}
		}
	}
}
