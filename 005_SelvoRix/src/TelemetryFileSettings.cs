/*
 * Serializable holder for the telemetry devices and the digital pin controls. Both are stored as
 * arrays that are replaced, never resized: each add or remove copies the array into a List,
 * changes the list, and stores a new array. PinControllerSettings also copies out on read and in
 * on write. findDevice scans the device array by unique ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelvoRix
{
    [Serializable]
    public class TelemetryFileSettings
    {
        public TelemetryFileSettings() : this(new TelemetryDeviceSettings[0], new DigitalPinControlConfig[0])
        {
        }

        public TelemetryDeviceSettings[] controllers;
        public DigitalPinControlConfig[] digitalPinConfig;

        public TelemetryDeviceSettings findDevice(string uniqueID)
        {
            foreach(var settings in this.controllers)
            {
                if(settings.uniqueID == uniqueID)
                {
                    return settings;
                }
            }

            // Returns null when no device has the ID; if several share it, the first in array
            // order wins.
            return null;
        }

        public TelemetryFileSettings(TelemetryDeviceSettings[] settings, DigitalPinControlConfig[] digitalPinConfig)
        {
            if (settings == null)
                throw new ArgumentNullException("Pin settings can't be null.");

            if (digitalPinConfig == null)
                throw new ArgumentNullException("Digital pin config cannot be null.");

            // The pin-control array is stored as given, while the device array passes through the
            // PinControllerSettings setter, which copies it. controllers is first set to an empty
            // array so that the setter has an object to lock on.
            this.digitalPinConfig = digitalPinConfig;
            this.controllers = new TelemetryDeviceSettings[0];
            PinControllerSettings = new List<TelemetryDeviceSettings>(settings);
        }

        /// <summary>
        /// Removes only the first element that Equals the value; an absent value gives back an
        /// unchanged copy.
        /// </summary>
        T[] removeFromArray<T> (T value, T[] ary)
        {
            List<T> list = new List<T>(ary);

            list.Remove(value);

            return list.ToArray();
        }

        T[] addToArray<T>(T value, T[] ary)
        {
            List<T> list = new List<T>(ary);

            list.Add(value);

            return list.ToArray();
        }

        public void RemoveDigitalPinConfig(DigitalPinControlConfig config)
        {
            lock(digitalPinConfig)
            {
                digitalPinConfig = removeFromArray(config, digitalPinConfig);
            }
        }

        public void RemoveTelemetryDeviceSettings(TelemetryDeviceSettings settings)
        {
            lock (controllers)
            {
                controllers = removeFromArray(settings, controllers);
            }
        }

        public List<TelemetryDeviceSettings> PinControllerSettings
        {
            get
            {
                return new List<TelemetryDeviceSettings>(this.controllers);
            }

            set
            {
                List<TelemetryDeviceSettings> tmp = new List<TelemetryDeviceSettings>(value);

                lock (this.controllers)
                {
                    this.controllers = tmp.ToArray();
                }
            }
        }

        public void AddTelemetryDeviceSettings(TelemetryDeviceSettings settings)
        {
            lock(controllers)
            {
                controllers = addToArray(settings, controllers);
            }
        }

        public void AddDigitialPinSettings(DigitalPinControlConfig digitalPinControl)
        {
            lock(digitalPinConfig)
            {
                digitalPinConfig = addToArray(digitalPinControl, this.digitalPinConfig);
            }
        }
    }
}
