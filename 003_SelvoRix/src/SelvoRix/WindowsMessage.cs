/*
 * Named numeric window message codes for touch, pointer, gesture and mouse button messages; each
 * trailing comment gives the decimal form of its hex value.
 */
namespace SelvoRix
{
	public enum WindowsMessage
	{
		WM_TOUCHDOWN = 0x0241,                // 577
		WM_TOUCHUP = 0x0242,                // 578
		/// <summary>
		/// Member order does not matter here because every value is assigned explicitly.
		/// </summary>
		WM_TOUCH = 0x0240,                // 576
		WM_POINTERDOWN = 0x0246,                // 582
		WM_POINTERUP = 0x0247,                // 583
		WM_POINTERACTIVATE = 0x024B,                // 587
		WM_GESTURE = 0x0119,                // 281
		WM_LBUTTONDOWN = 0x201,                // 513
		WM_LBUTTONUP = 0x202,                // 514
		WM_RBUTTONDOWN = 0x204,                // 516
		WM_RBUTTONUP = 0x205,                // 517
		WM_MBUTTONDOWN = 0x207,                // 519
		WM_MBUTTONUP = 0x208,                // 520
	}
}
