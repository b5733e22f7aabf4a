/*
 * Declares loading-related callback delegates and a flag for whether progress is measured or
 * indeterminate.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelvoRix {
	 public delegate void FinishedLoading(Selravel.GUI.LoadingCircle sender);
	 public delegate void EventHandler2(object sender, EventArgs e);
	 public delegate void LoadStart(LoadArgs loadArgs);
	 public enum ProgressType {
		  Determinite,
		  Indeterminite
	 }
}
