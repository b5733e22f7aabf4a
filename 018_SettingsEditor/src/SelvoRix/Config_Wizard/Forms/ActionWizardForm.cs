using System;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;
using Shared;

namespace SelvoRix.Config_Wizard.Forms
{
    /// <summary>
    /// The action wizard: walks its pages with a WizardStateTraverser (Back, Next, Finish), with each
    /// page's title and icon, laid out as the page asks. Next and Finish stay off until the page says
    /// it is complete; Finish ends on the last page.
    /// </summary>
    public class ActionWizardForm : BrandedForm
    {
        private readonly WizardStateTraverser traverser;
        private readonly TableLayoutPanelEx layout = new TableLayoutPanelEx { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3 };
        private readonly PictureBox icon = new PictureBox { Size = new Size(40, 40), SizeMode = PictureBoxSizeMode.Zoom };
        private readonly KryptonLabel title = new KryptonLabel { Name = "title", AutoSize = true, Anchor = AnchorStyles.Left };
        private readonly Panel pagePanel = new Panel { Name = "pagePanel", Dock = DockStyle.Fill };
        private readonly KryptonButton back = new KryptonButton { Name = "backButton", Text = "< Back" };
        private readonly KryptonButton next = new KryptonButton { Name = "nextButton", Text = "Next >" };
        private readonly KryptonButton finish = new KryptonButton { Name = "finishButton", Text = "Finish" };
        private readonly KryptonButton cancel = new KryptonButton { Name = "cancelButton", Text = "Cancel", DialogResult = DialogResult.Cancel };
        private IWizardUserControl page;
        private readonly System.Collections.Generic.HashSet<Control> shownPages = new System.Collections.Generic.HashSet<Control>();
        private bool pageComplete;

        public ActionWizardForm(IWizardUserControl firstPage)
        {
            Text = "Action Wizard";
            Size = new Size(560, 460);
            traverser = new WizardStateTraverser(firstPage);
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
            layout.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            layout.Controls.Add(icon, 0, 0);
            layout.Controls.Add(title, 1, 0);
            layout.Controls.Add(pagePanel, 0, 1);
            layout.SetColumnSpan(pagePanel, 2);
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cancel, finish, next, back });
            layout.Controls.Add(buttons, 0, 2);
            layout.SetColumnSpan(buttons, 2);
            Controls.Add(layout);
            CancelButton = cancel;

            back.Click += (sender, e) => { traverser.PrevState(); ShowPage(); };
            next.Click += (sender, e) =>
            {
                page.ValidateWizardControl();
                if (pageComplete && traverser.HasNext())
                {
                    traverser.NextState();
                    ShowPage();
                }
            };
            finish.Click += (sender, e) =>
            {
                page.ValidateWizardControl();
                if (pageComplete && !traverser.HasNext())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            ShowPage();
            // The pages that were shown but are not on the form now.
            FormClosed += (sender, e) =>
            {
                foreach (Control shown in shownPages)
                    shown.Dispose();
            };
        }

        /// <summary>
        /// Shows the traverser's current page and asks it whether it is complete.
        /// </summary>
        private void ShowPage()
        {
            if (page != null)
            {
                page.OnWizardFormChange -= Page_OnWizardFormChange;
            }
            page = traverser.GetCurrentState();
            Control control = (Control)page;
            pagePanel.Controls.Clear();
            if (page.GetWizardLayoutMode() == WizardLayoutMode.DockFull)
            {
                control.Dock = DockStyle.Fill;
            }
            else
            {
                control.Dock = DockStyle.None;
                control.Anchor = AnchorStyles.None;
                control.Location = new Point(Math.Max(0, (pagePanel.Width - control.Width) / 2), Math.Max(0, (pagePanel.Height - control.Height) / 2));
            }
            pagePanel.Controls.Add(control);
            shownPages.Add(control);
            title.Text = page.GetWizardTitleText();
            icon.Image = page.GetWizardTitleIcon();
            page.OnWizardFormChange += Page_OnWizardFormChange;
            pageComplete = false;
            page.ValidateWizardControl();
            UpdateButtons();
        }

        private void Page_OnWizardFormChange(bool success)
        {
            pageComplete = success;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            bool hasNext = traverser.HasNext();
            back.Enabled = traverser.HasPrevious();
            next.Enabled = pageComplete && hasNext;
            finish.Enabled = pageComplete && !hasNext;
            AcceptButton = hasNext ? next : finish;
        }
    }
}
