using System;

namespace TelemetryBackend
{
    public interface IWriteablePin<T>
    {
        void WriteValue(T value);
    }

    /// <summary>
    /// A digital output: set, toggled, or pulsed to a level for a while and back.
    /// </summary>
    public interface IWriteableDigitalPin : IWriteablePin<bool>
    {
        void Toggle();
        void Pulse(bool high, TimeSpan length);
    }

    /// <summary>
    /// A telemetry device: whether it answers, its digital outputs, and the changes of its digital
    /// inputs (pin, new level) and of its availability as its polls see them.
    /// </summary>
    public interface ITelemetryDevice : IDisposable
    {
        bool IsAvailable { get; }
        IWriteableDigitalPin GetDigitalOutputPin(int pin);
        event Action<int, bool> OnDigitalInputChanged;
        event Action<bool> OnAvailabilityChanged;
    }

    /// <summary>
    /// One device of the settings, by its unique id.
    /// </summary>
    public interface ITelemetryDeviceManager
    {
        string DeviceId { get; }
        ITelemetryDevice TelemetryDevice { get; }
    }
}
