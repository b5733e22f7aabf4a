using System.Windows.Forms;

namespace SelvoRix
{
    public class SettingsTreeNode : TreeNode
    {
        public bool IsLabelEditable { get; set; }

        public SettingsTreeNode(string name)
        {
            Text = name;
        }

        /// <summary>
        /// When the node is selected
        /// </summary>
        public virtual void OnSelect()
        {

        }

        /// <summary>
        /// When the node is unselected (another is selected via node or tabbing)
        /// </summary>
        public virtual void OnUnselect()
        {

        }

        /// <summary>
        /// Base returns null, meaning the node shows no settings panel; overrides supply one.
        /// </summary>
        public virtual Control GetSettingsControl() 
        {
            return null;
        }

        /// <summary>
        /// Called when node has focus and key is pressed
        /// </summary>
        public virtual void OnKeyDown(KeyEventArgs args)
        {
        }

        /// <summary>
        /// Returning true accepts the new label; overrides return false to reject the edit.
        /// </summary>
        public virtual bool OnLabelEdit(string newLabel)
        {
            return true;
        }
    }
}
