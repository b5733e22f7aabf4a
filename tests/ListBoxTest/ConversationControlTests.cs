/*
 * Builds a ConversationControl holding one short and one long message in a 300-pixel-wide form on
 * its own UI thread. It waits until both items report a valid height, then checks that the long
 * bubble is taller and that the control's AutoScrollMinSize height equals the two heights added
 * together.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using ListBoxTest;
using Xunit;

namespace Tests.ListBoxTest
{
    public class ConversationControlTests
    {
        [Fact]
        public void EachBubbleIsMeasuredToItsTextAndTheListScrollsOverAllOfThem()
        {
            // Assigned inside the create lambda on the UI thread, and afterwards read only through
            // window.Invoke.
            ConversationControl conversation = null;
            FormThread window = FormThread.Start(() =>
            {
                conversation = new ConversationControl { Dock = DockStyle.Fill };
                ConversationListItemStyle style = new ConversationListItemStyle();
                conversation.Items.Add(new ConversationListItem(TextMessageAlignment.Left, style, "Engine 1", "On scene.", "09:41"));
                // The sentence is repeated eight times so the text cannot fit on one line in a
                // 300-pixel width.
                conversation.Items.Add(new ConversationListItem(TextMessageAlignment.Right, style, "Dispatch", string.Join(" ", Enumerable.Repeat("Copy, a second unit is on its way.", 8)), "09:42"));
                Form form = new Form { Width = 300, Height = 120 };
                form.Controls.Add(conversation);
                return form;
            });
            try
            {
                window.WaitLoaded();
                // Height is only read once HeightValid holds for both items, so unmeasured values
                // are never compared.
                Assert.True(FormThread.Until(() => window.Invoke(() => conversation.Items.Info(0).HeightValid && conversation.Items.Info(1).HeightValid), TimeSpan.FromSeconds(30)));
                int[] heights = window.Invoke(() => new[] { conversation.Items.Info(0).Height, conversation.Items.Info(1).Height, conversation.AutoScrollMinSize.Height });
                // The long text wraps onto more lines than the short one.
                Assert.True(heights[1] > heights[0] && heights[0] > 0);
                // With no gaps counted, heights of 40 and 80 would need a scroll height of 120.
                Assert.Equal(heights[0] + heights[1], heights[2]);
            }
            finally
            {
                // This runs in finally, so the window is closed even when an assert fails.
                window.Close();
            }
        }
    }
}
