/*
 * Default look of a conversation item: grey 9pt header and footer styles, a black 12pt message
 * style, a light-blue frame brush, 2px padding and 3px frame padding.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ListBoxTest
{
    public class ConversationListItemStyle
    {

        public ConversationListItemStyle()
        {
            Font font = new Font(FontFamily.GenericSansSerif, 12.0f);
            Font secondaryFont = new Font(FontFamily.GenericSansSerif, 9.0f);
            
            AlphaBrush secondBrush = new AlphaBrush(Color.FromArgb(0x82, 0x82, 0x82));
            AlphaBrush primaryBrush = new AlphaBrush(Color.Black);

            // The header and footer share the same Font and AlphaBrush instances, so changing the
            // colour or alpha of one also changes the other.
            this.HeaderStyle = new TextStyle(secondaryFont, secondBrush);
            this.MessageStyle = new TextStyle(font, primaryBrush);
            this.FooterStyle = new TextStyle(secondaryFont, secondBrush);
            this.TextFrameBrush = new AlphaBrush(Color.LightBlue);
            this.Padding = new Padding(2, 2, 2, 2);
            this.FramePadding = new Padding(3, 3, 3, 3);
        }

        public Padding Padding { get; set; }

        public Padding FramePadding { get; set; }

        public TextStyle HeaderStyle { get; set; }

        public TextStyle MessageStyle { get; set; }

        public TextStyle FooterStyle { get; set; }

        public AlphaBrush TextFrameBrush { get; set; }





    }
}
