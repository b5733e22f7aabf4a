/*
 * Declares a callback type that receives a single ARSDataMsg value.
 */
using TurboVUi;

namespace DispatchCore
{
	public delegate void OnARSAddDataDel(ARSDataMsg data);
}
