/*
 * Proxy choice: no proxy, the system default, or custom settings.
 */
namespace SelvoRix
{
    public enum ProxyMode
    {
        NoProxy,
        SystemDefault,
        Custom
    }
}
