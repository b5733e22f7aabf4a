/*
 * A generic sender-and-value event delegate and three text-message directions.
 */
using TurboVUi;

namespace SelvoRix
{
    public delegate void GenericEvent<T>(object sender, T t);

    public enum DispatchTextMessageDirection
    {
        ClientToRadio,
        RadioToClient,
        ClientToClient
    }
}
