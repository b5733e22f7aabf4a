/*
 * A user control keeps a list of subscriber ID ranges and checks how many IDs they cover against a
 * licensed maximum. One RangeCollection owned by the control holds the ranges. The add, edit and
 * remove buttons open SubscriberRangeEditorForm or act on the list-box selection, change the
 * collection, then refresh the list and the status label. IsDirty becomes true when an add or edit
 * dialog is confirmed or a range is removed, but not when ranges are loaded through
 * SetLicensedSubscriberIds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SelvoRix.GPSSubscriberControls;

namespace SelvoRix.GPSSubscriberControls {
    public partial class GPSSubscribersEditorControl : UserControl {
        /// <summary>
        /// Created once; GetLicensedSubscriberIds hands out this same instance, so callers share it
        /// with the control.
        /// </summary>
        private readonly RangeCollection ranges;
        private int maxIDs;

        public bool IsDirty { get; private set; }

        public GPSSubscribersEditorControl() {
            InitializeComponent();
            this.ranges = new RangeCollection();
        }

        public RangeCollection GetLicensedSubscriberIds() {
            return this.ranges;
        }

        /// <summary>
        /// Replaces every range, then rebuilds the list and label; IsDirty is left as it was.
        /// </summary>
        public void SetLicensedSubscriberIds(IEnumerable<Range> range) {
            this.ranges.Clear();
            this.ranges.AddRange(range);
            UpdateRangeList();
        }

        /// <summary>
        /// A negative result means the ranges cover more IDs than allowed; for example, a maximum
        /// of 100 with 120 consumed gives -20.
        /// </summary>
        private int GetLicenseRemaining() {
            int max = MaximumAllowedIds;
            int used = (int)ConsumedIDs;
            int remaining = max - used;
            return remaining;
        }

        /// <summary>
        /// Setting the maximum refreshes the label at once, so it may be set before or after the
        /// ranges.
        /// </summary>
        public int MaximumAllowedIds {
            get { return this.maxIDs; }
            set {
                this.maxIDs = value;
                UpdateLicenseStatusText();
            }
        }

        public ulong ConsumedIDs {
            get { return this.ranges.RangeArea; }
        }

        /// <summary>
        /// The list is rebuilt only when the collection accepts the range, but IsDirty is set on
        /// any OK, even if Add refuses.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e) {
            using (var form = new SubscriberRangeEditorForm()) {
                if (DialogResult.OK == form.ShowDialog()) {
                    var range = form.GetRange();
                    if (this.ranges.Add(range)) {
                        UpdateRangeList();
                    }
                    IsDirty = true;
                }
            }
        }

        /// <summary>
        /// Rebuilds every item from the collection. A one-ID range shows as just its Min, such as
        /// "42"; wider ranges show as "10 to 20".
        /// </summary>
        private void UpdateRangeList() {
            int index = this.lstRanges.SelectedIndex;
            this.lstRanges.Items.Clear();
            foreach (var range in this.ranges) {
                string name = range.Min.ToString() + " to " + range.Max.ToString();
                if (range.Size == 1) {
                    name = range.Min.ToString();
                }

                this.lstRanges.Items.Add(new NamedItem(range, name));
            }

            // If the list shrank so the old index is now past the end, no item is selected.
            if (index > -1 && index < this.lstRanges.Items.Count) {
                this.lstRanges.SelectedIndex = index;
            }

            UpdateLicenseStatusText();
        }

        private void UpdateLicenseStatusText() {
            int remaining = GetLicenseRemaining();
            // Zero still counts as within the licence and shows green; a maximum of 50 with 60
            // consumed gives -10 and shows "10 too many ID's" in red.
            if (remaining > -1) {
                this.lblLicenseStatus.Text = remaining.ToString() + " remaining ID's";
                this.lblLicenseStatus.StateCommon.ShortText.Color1 = Color.Green;
            } else {
                int tooMany = Math.Abs(remaining);
                this.lblLicenseStatus.Text = tooMany.ToString() + " too many ID's";
                this.lblLicenseStatus.StateCommon.ShortText.Color1 = Color.Red;
            }
        }

        /// <summary>
        /// Edit and Remove stay enabled only while an item is selected.
        /// </summary>
        private void lstRanges_SelectedIndexChanged(object sender, EventArgs e) {
            int index = this.lstRanges.SelectedIndex;
            this.btnEdit.Enabled = index > -1;
            this.btnRemove.Enabled = index > -1;
        }

        /// <summary>
        /// Returns null when nothing is selected; both button handlers then do nothing.
        /// </summary>
        private Range GetSelectedRange() {
            int index = this.lstRanges.SelectedIndex;
            if (index > -1) {
                return ((NamedItem)this.lstRanges.Items[index]).item as Range;
            }
            return null;
        }

        /// <summary>
        /// Drops the range from the collection and removes only its matching list item, compared by
        /// reference, without rebuilding the list.
        /// </summary>
        private void RemoveRangeItem(Range range) {
            this.ranges.Remove(range);
            for (int i = 0; i < this.lstRanges.Items.Count; i++) {
                object item = this.lstRanges.Items[i];
                var name = item as NamedItem;
                if (name != null && name.item == range) {
                    this.lstRanges.Items.Remove(item);
                    break;
                }
            }

            UpdateLicenseStatusText();
        }

        private void btnRemove_Click(object sender, EventArgs e) {
            var range = GetSelectedRange();
            if (range != null) {
                RemoveRangeItem(range);
                IsDirty = true;
            }
        }

        /// <summary>
        /// The dialog is pre-filled with every field of the selected range. Any exception inside
        /// the try is caught and dropped, so the collection keeps whatever state it had reached.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e) {
            var range = GetSelectedRange();
            if (range != null) {
                try {
                    using (var form = new SubscriberRangeEditorForm()) {
                        form.SetRange(range.Min, range.Max,
                            range.VehicleType,
                            range.ImageFileName,
                            range.HighlightColor,
                            range.UnderlayColor,
                            range.ResizePercent,
                            range.ShowBearingArrow);
                        if (DialogResult.OK == form.ShowDialog()) {
                            Range newRange = form.GetRange();
                            // The old range leaves the collection before the edited one is added,
                            // so the two never sit in it together; it comes back when the edited
                            // one is refused.
                            this.ranges.Remove(range);
                            if (!this.ranges.Add(newRange))
                                this.ranges.Add(range);
                            UpdateRangeList();
                            IsDirty = true;
                        }
                    }
                } catch (Exception) {
                }
            }
        }
    }

    /// <summary>
    /// Pairs a range with its display text. The list box shows ToString, while item keeps the exact
    /// object so that RemoveRangeItem can find it by reference.
    /// </summary>
    internal class NamedItem {
        public object item;
        private string name;

        public NamedItem(object item, string name) {
            this.item = item;
            this.name = name;
        }

        public override string ToString() {
            return name;
        }
    }
}
