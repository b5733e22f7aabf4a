using System;
using System.Collections.Generic;
using System.Drawing;
using TurboVUi;

namespace SelvoRix.UserListDockingPanel
{
    /// <summary>
    /// An icon of a subscriber's row: what it shows, a tag that tells what it stands for, and
    /// where it goes among the row's icons (lower first).
    /// </summary>
    public interface IStatusIndicatorUI
    {
        object Tag { get; set; }

        int RenderOrder { get; set; }

        Image Image { get; }
    }

    public abstract class AbstractStatusIcon : IStatusIndicatorUI
    {
        public object Tag { get; set; }

        public int RenderOrder { get; set; }

        public abstract Image Image { get; }
    }

    /// <summary>
    /// An icon that shows one image.
    /// </summary>
    public class StatusIndicatorImage : AbstractStatusIcon
    {
        private readonly Image image;

        public StatusIndicatorImage(Image image)
        {
            this.image = image;
        }

        public override Image Image
        {
            get { return image; }
        }
    }

    /// <summary>
    /// An icon that is checked or not, and shows the image of its state.
    /// </summary>
    public class CheckStatusIndicatorUI : AbstractStatusIcon
    {
        private readonly Image checkedImage;
        private readonly Image uncheckedImage;

        public CheckStatusIndicatorUI(Image checkedImage, Image uncheckedImage, bool isChecked)
        {
            this.checkedImage = checkedImage;
            this.uncheckedImage = uncheckedImage;
            Checked = isChecked;
        }

        public bool Checked { get; set; }

        public override Image Image
        {
            get { return Checked ? checkedImage : uncheckedImage; }
        }
    }

    /// <summary>
    /// The subscribers whose map visibility was set, and to what.
    /// </summary>
    public class GPSVisibilityChanged : EventArgs
    {
        public GPSVisibilityChanged(List<User> users, bool isVisible)
        {
            Users = users;
            IsVisible = isVisible;
        }

        public List<User> Users { get; private set; }

        public bool IsVisible { get; private set; }
    }
}
