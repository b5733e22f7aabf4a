/*
 * Declares how a device list selects items and which list changes an update applies.
 */
using System;
using System.Windows.Forms;
using TurboVUi;

namespace SelvoRix {
	 public enum DeviceListSelectionMode {
		  SelectSingleLine,
		  SelectCheckboxes
	 }

	 [Flags]
	 public enum DeviceListUpdateMode {
		  Nothing = 0,
		  AddNewItems = 1 << 0,
		  RemoveOldItems = 1 << 1
	 }
}
