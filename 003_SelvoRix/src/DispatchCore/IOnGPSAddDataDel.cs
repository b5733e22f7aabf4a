/*
 * Declares a callback type that receives a single GPSDataMsg value.
 */
using TurboVUi;

namespace DispatchCore
{
	public delegate void OnGPSAddDataDel(GPSDataMsg data);
}
