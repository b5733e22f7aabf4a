using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace SelvoRix
{
    /// <summary>
    /// How a tab page stands in the window.
    /// </summary>
    public enum TabLayoutState
    {
    }

    /// <summary>
    /// Whether the console works the radios itself or only listens.
    /// </summary>
    public enum RADIO_CONTROLLER_MODE
    {
    }

    /// <summary>
    /// The content of one tab page of the console.
    /// </summary>
    public abstract class AbstractDispatchTab : UserControl
    {
        /// <summary>
        /// Raised when the tab wants its page to show another image.
        /// </summary>
        public abstract event Action<AbstractDispatchTab, Image> OnRequestImage;

        public abstract void SetTabState(TabLayoutState tabState);

        /// <summary>
        /// The buttons the tab adds to the console's toolbar.
        /// </summary>
        public abstract IEnumerable<Control> GetToolbarButtons();

        public abstract void SetMode(RADIO_CONTROLLER_MODE mode);

        public abstract void SetDispatchController(DispatchController controller);

        /// <summary>
        /// The room the tab needs for icons on its page's tab.
        /// </summary>
        public abstract int RequiredTabIconSpace { get; }
    }
}
