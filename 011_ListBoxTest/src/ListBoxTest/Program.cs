/*
 * Builds a form filled by a conversation control holding three sample messages that share one
 * style object, then runs that form as the application's main window.
 */
using System;
using System.Windows.Forms;

namespace ListBoxTest
{
    /// <summary>
    /// The conversation control's example: a conversation of a few bubbles, the dispatcher's on
    /// the right, the subscriber's on the left.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms needs the UI thread in a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            // Called before any control is created, so that the controls get visual styles.
            Application.EnableVisualStyles();
            ConversationControl conversation = new ConversationControl { Dock = DockStyle.Fill };
            ConversationListItemStyle style = new ConversationListItemStyle();
            conversation.Items.Add(new ConversationListItem(TextMessageAlignment.Left, style, "Engine 1", "On scene at Main and 3rd.", "09:41"));
            conversation.Items.Add(new ConversationListItem(TextMessageAlignment.Right, style, "Dispatch", "Copy. Is a second unit needed?", "09:42"));
            conversation.Items.Add(new ConversationListItem(TextMessageAlignment.Left, style, "Engine 1", "No, the fire is out. Returning to station in ten minutes.", "09:44"));
            Form form = new Form { Text = "Conversation", Width = 420, Height = 360 };
            form.Controls.Add(conversation);
            // Blocks here, running the message loop, until the form is closed.
            Application.Run(form);
        }
    }
}
