/*
 * Builds a support page at form load from three remote JSON link lists plus fixed entries.
 * LoadData fetches each list synchronously with GetJsonFromUrl, deserializes it into WebLinkItem
 * arrays, and stacks headings, link labels, plain labels and spacers in one column of
 * flowLayoutPanel1. Each helper except AddBoldLabel adds its control's height to computedHeight,
 * which LoadData then uses to set the form height. Clicking a link label opens the URL held in its
 * Tag through LinkLabel_Click.
 */
using Shared;
using System;
using System.Windows.Forms;

using ComponentFactory.Krypton.Toolkit;
using System.Net;
using System.IO;
using System.Web.Script.Serialization;

namespace SelvoRix
{
    public class TechnicalSupportForm : BrandedForm
    {
        public const string DispatchDocumentationJsonLink = @"https://faq.vendor.example/dispatchdocumentation.json";
        public const string DispatchFaqsJsonLink = @"https://faq.vendor.example/dispatchfaqs.json";
        public const string remoteSupportJsonLink = @"https://faq.vendor.example/remotesupport.json";

        /// <summary>
        /// Running total of the counted control heights for the current LoadData pass; bold
        /// headings are auto-sized and not added to it.
        /// </summary>
        private int computedHeight = 0;        
        /// <summary>
        /// Replaced in LoadData from the panel width before any label is created, so this starting
        /// value is not what the labels receive.
        /// </summary>
        private int defaultWidth = 150;
        private int defaultSpacerHeight = 32;
        private int defaultHeight = 28;
        private float defaultBoldSize = 15;
        private float defaultFontSize = 13;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private ComponentFactory.Krypton.Toolkit.KryptonPanel kryptonPanel1;

        public TechnicalSupportForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Wired to Load in InitializeComponent, so the three web requests run on the UI thread
        /// before the form first appears.
        /// </summary>
        private void TechnicalSupportForm_Load(object sender, EventArgs e)
        {
            LoadData();
        }

        private void LoadData()
        {
            // These empty arrays are overwritten by the Deserialize results below unless a response cannot be parsed.
            WebLinkItem[] WebLinkItemsDispatchDocumentation = new WebLinkItem[0];
            WebLinkItem[] WebLinkItemsDispatchFaqs = new WebLinkItem[0];
            WebLinkItem[] WebLinkItemsRemoteSupport = new WebLinkItem[0];

            // Each call yields an empty string on any failure, so one unreachable list does not
            // block the other two.
            string DispatchDocumentationJson = GetJsonFromUrl(DispatchDocumentationJsonLink);
            string DispatchFaqsJson = GetJsonFromUrl(DispatchFaqsJsonLink);
            string RemoteSupportJson = GetJsonFromUrl(remoteSupportJsonLink);


            JavaScriptSerializer js1 = new JavaScriptSerializer();
            // A parse failure leaves the empty array in place; the checks below also accept null,
            // so either outcome just hides that section.
            try { WebLinkItemsDispatchDocumentation = js1.Deserialize<WebLinkItem[]>(DispatchDocumentationJson); } catch (Exception) { }

            JavaScriptSerializer js2 = new JavaScriptSerializer();
            try { WebLinkItemsDispatchFaqs = js2.Deserialize<WebLinkItem[]>(DispatchFaqsJson); } catch (Exception) { }

            JavaScriptSerializer js3 = new JavaScriptSerializer();
            try { WebLinkItemsRemoteSupport = js3.Deserialize<WebLinkItem[]>(RemoteSupportJson); } catch (Exception) { }



            // For example, the designer width of 884 gives 859 for every fixed-size label.
            defaultWidth = flowLayoutPanel1.Width - 25;
            computedHeight = 0;

            /***** Dispatch Documentation *****/
            AddBoldLabel("Dispatch Documentation");
            AddLinkLabel("Operators Manual", @"https://faq.vendor.example/dispatchv9_3_4operatorsmanual/index.html#");
            AddSpacer();

            // Sections appear in this order, Remote Support before Documentation, regardless of
            // the order the lists were fetched.
            if (WebLinkItemsRemoteSupport != null && WebLinkItemsRemoteSupport.Length > 0)
            {
                AddBoldLabel("Remote Support");
                AddLinkItems(WebLinkItemsRemoteSupport);
                AddSpacer();
            }

            if (WebLinkItemsDispatchDocumentation != null && WebLinkItemsDispatchDocumentation.Length > 0)
            {
                AddBoldLabel("Documentation");
                AddLinkItems(WebLinkItemsDispatchDocumentation);
                AddSpacer();
            }


            if (WebLinkItemsDispatchFaqs != null && WebLinkItemsDispatchFaqs.Length > 0)
            {
                AddBoldLabel("Frequent Answers");
                AddLinkItems(WebLinkItemsDispatchFaqs);
                AddSpacer();
            }


            /***** Contact Us *****/
            AddBoldLabel("Contact Us");
            AddLinkLabel("Ticket - Email (preferred)", @"https://ticket.vendor.example/open.php?topicId=3");
            AddLabel("Tech support email - support@vendor.example");


            //Add to the size of the form to accomodate for the height of the FlowLayoutPanel
            int heightDifference = this.Height - flowLayoutPanel1.Height;
            int magicOffset = 320;
            // Example with only Remote Support holding two items: 28 for the manual link, 32 for a
            // spacer, 56 for the items, 32 for a spacer, then 28 and 28 for the contact rows give
            // computedHeight 204, so the height is Top 10 plus 204 plus heightDifference plus 320.
            this.Size = new System.Drawing.Size(this.Size.Width, (flowLayoutPanel1.Top + computedHeight + heightDifference + magicOffset));
        }

        private void AddBoldLabel(string lblText)
        {
            KryptonLabel kr = new KryptonLabel();
            kr.AutoSize = true;
            kr.StateCommon.ShortText.Font = new System.Drawing.Font("Segoe UI", defaultBoldSize, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (byte)0);
            // The flow panel places its children itself, so this location does not decide where
            // the heading appears.
            kr.Location = new System.Drawing.Point(2, 0);
            kr.Text = lblText;
            flowLayoutPanel1.Controls.Add(kr);
        }

        private void AddSpacer()
        {
            Label lbl = new Label();
            lbl.AutoSize = false;
            lbl.Text = "";
            // Only the height matters for the tally; the 10 pixel width keeps the blank label
            // narrow.
            lbl.Size = new System.Drawing.Size(10, defaultSpacerHeight);
            flowLayoutPanel1.Controls.Add(lbl);
            computedHeight = computedHeight + lbl.Size.Height;
        }

        private void AddLinkItems(WebLinkItem[] linksItems)
        {
            for (int i = 0; i < linksItems.Length; i++)
            {
                string itemLbl = linksItems[i].DisplayName;
                string itemLink = linksItems[i].LinkAddress;
                // Entries with no address become plain text rather than clickable links.
                if (string.IsNullOrEmpty(itemLink))
                {
                    AddLabel(itemLbl);
                }
                else
                {
                    AddLinkLabel(itemLbl, itemLink);
                }
            }
        }

        private void AddLabel(string lblText)
        {
            KryptonLabel kr = new KryptonLabel();
            kr.Text = lblText;
            kr.AutoSize = false;
            kr.StateCommon.ShortText.Font = new System.Drawing.Font("Segoe UI", defaultFontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
            kr.Size = new System.Drawing.Size(defaultWidth, defaultHeight);
            flowLayoutPanel1.Controls.Add(kr);
            computedHeight = computedHeight + kr.Size.Height;
        }

        private void AddLinkLabel(string lblText, string lblTag)
        {
            KryptonLabel kr = new KryptonLabel();
            kr.Text = lblText;
            kr.AutoSize = false;
            // The URL is kept in Tag so that the one shared click handler can read it back for
            // whichever label was clicked.
            kr.Tag = lblTag;
            kr.StateCommon.ShortText.Font = new System.Drawing.Font("Segoe UI", defaultFontSize, System.Drawing.FontStyle.Underline, System.Drawing.GraphicsUnit.Point, (byte)0);
            // A lighter blue is used when ObleRoPalettes.IsDarkPalette is true, and the standard
            // link blue otherwise.
            if (ObleRoPalettes.IsDarkPalette)
            {
                kr.StateCommon.ShortText.Color1 = System.Drawing.Color.FromArgb(63,132,228);
            }
            else
            {
                // blue
                kr.StateCommon.ShortText.Color1 = System.Drawing.Color.FromArgb(0, 0, 238);
            }
            kr.Cursor = System.Windows.Forms.Cursors.Hand;
            kr.Size = new System.Drawing.Size(defaultWidth, defaultHeight);

            // The Hand cursor and underline font only make the label look like a link; this
            // handler is what opens it.
            kr.Click += LinkLabel_Click;
            flowLayoutPanel1.Controls.Add(kr);
            computedHeight = computedHeight + kr.Size.Height;
        }

        private void LinkLabel_Click(object sender, EventArgs e)
        {
            KryptonLabel kr = (KryptonLabel)sender;
            if (kr != null && kr.Tag != null)
            {
                string URL = kr.Tag.ToString();

                // It doesn't seem to matter if the string has "HTTPS://" or "https://".  the ToUpper() show it to be case insensitive.
                if (string.IsNullOrEmpty(URL) == false && URL.Length > 5 && URL.ToUpper().Substring(0, 4) == "HTTP")
                {
                    // Process.Start passes the URL to the shell, which opens it in the default
                    // handler.
                    System.Diagnostics.Process.Start(URL);
                }
            }
        }


        private string GetJsonFromUrl(string url)
        {
            string ResponseJson = "";
            try
            {
                // GetResponse throws for error status codes as well as network failures, so both
                // end up in the catch below.
                using (HttpWebResponse resp = (HttpWebResponse)((HttpWebRequest)WebRequest.Create(url)).GetResponse())
                using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
                {
                    ResponseJson = sr.ReadToEnd();
                }
            }
            catch (Exception)
            {
                //Error
                ResponseJson = "";
            }
            return ResponseJson;
        }

        private void flowLayoutPanel1_Resize(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so in practice only the base disposal
            // runs here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// WrapContents false with TopDown flow keeps every added control in a single column, and
        /// all-side anchoring lets the panel grow with the form when LoadData resizes it.
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.kryptonPanel1 = new ComponentFactory.Krypton.Toolkit.KryptonPanel();
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).BeginInit();
            this.kryptonPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.BackColor = System.Drawing.Color.Transparent;
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(884, 584);
            this.flowLayoutPanel1.TabIndex = 0;
            this.flowLayoutPanel1.WrapContents = false;
            this.flowLayoutPanel1.Resize += new System.EventHandler(this.flowLayoutPanel1_Resize);
            // 
            // kryptonPanel1
            // 
            this.kryptonPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.kryptonPanel1.Controls.Add(this.flowLayoutPanel1);
            this.kryptonPanel1.Location = new System.Drawing.Point(3, 3);
            this.kryptonPanel1.Name = "kryptonPanel1";
            this.kryptonPanel1.Size = new System.Drawing.Size(894, 594);
            this.kryptonPanel1.TabIndex = 1;
            // 
            // TechnicalSupportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(900, 600);
            this.Controls.Add(this.kryptonPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TechnicalSupportForm";
            this.Text = "";
            this.Load += new System.EventHandler(this.TechnicalSupportForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this.kryptonPanel1)).EndInit();
            this.kryptonPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }



        /// <summary>
        /// JavaScriptSerializer fills these properties from the JSON objects by property name;
        /// missing keys stay null, which AddLinkItems handles by showing a plain label.
        /// </summary>
        public class WebLinkItem
        {
            public string DisplayName { get; set; }
            public string LinkAddress { get; set; }
        }

    }
}
