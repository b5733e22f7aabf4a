/*
 * Chooses how each kind of history event is presented. It maps an event's exact runtime type to
 * one shared PresentationModel instance and falls back to a default model for unknown types.
 * GetModel also pushes the converter for the current SpeedUnits into models that show speed, so a
 * change of units takes effect on the next lookup.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using TurboVUi;
using SelvoRix;

#endregion

namespace DatabaseViewer
{
	public class TypeModelMap
	{
		private Dictionary<Type, PresentationModel> map;
		private PresentationModel defaultModel;

		public DistanceUnit SpeedUnits { get; set; }

		public TypeModelMap()
		{
			map = new Dictionary<Type, PresentationModel>();

			map.Add(typeof(AudioHistoryEventV2),       new AudioHistoryEventModel());
            map.Add(typeof(CallAlertHistoryEventV2),   new CallAlertHistoryEventModel());
			map.Add(typeof(EmergencyHistoryEventV2),   new EmergencyHistoryEventModel());
			map.Add(typeof(GPSHistoryEventV2),         new GPSHistoryEventModel());
			map.Add(typeof(StopHistoryEvent),          new StopHistoryEventModel());
            map.Add(typeof(UserStatusHistoryEventV2),  new UserStatusHistoryEventModel());
			map.Add(typeof(TextHistoryEventV2),        new TextHistoryEventModel());
            map.Add(typeof(GeoFenceConditionHistoryEvent), new GeoFenceConditionEventModel());
            map.Add(typeof(DBManagerLib.Note), new DBNoteModel());

			defaultModel = new DefaultPresentationModel();
		}

		public PresentationModel NullPresentationModel
		{
			get { return defaultModel; }
			// Setting this to null makes GetModel return null for unregistered types.
			set { defaultModel = value; }
		}

		/// <summary>
		/// Lookup is by exact Type, so a subclass of a registered event type gets the default
		/// model. Every call returns the same model object, so setting its speed converter also
		/// affects anyone already holding it.
		/// </summary>
		public PresentationModel GetModel(Type key)
		{
			if (ContainsKey(key))
			{
				var model = map[key];
				
				if (model is ISpeedDisplay)
				{
					((ISpeedDisplay)model).SpeedConverter = DistanceConvertUtil.GetConvertFor(SpeedUnits);
				}
				return model;
			}
			else
			{
				return this.NullPresentationModel;
			}
		}

		public bool ContainsKey(Type type)
		{
			return map.ContainsKey(type);
		}

		/// <summary>
		/// Dictionary.Add throws when the key is already present, including the built-in event
		/// types, so this cannot replace an existing model.
		/// </summary>
		public void AddModel(Type key, PresentationModel model)
		{
			map.Add(key, model);
		}
	}
}
