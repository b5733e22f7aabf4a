using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using GPSHandler;
using Shared;

namespace SelvoRix
{
    /// <summary>
    /// The geofence conditions that are met now: a row for each from the moment the GPS tracking
    /// reports it met until it reports it finished.
    /// </summary>
    public class FenceConditionDockingPanel : KryptonPage
    {
        private readonly System.Windows.Forms.ListBox conditionList = new System.Windows.Forms.ListBox { Name = "conditionList", Dock = DockStyle.Fill, IntegralHeight = false };
        private readonly Dictionary<string, string> rows = new Dictionary<string, string>();
        private readonly DispatchController controller;

        public FenceConditionDockingPanel(DispatchController controller)
        {
            this.controller = controller;
            Text = "Fence Conditions";
            UniqueName = "FenceConditions";
            Controls.Add(conditionList);
            controller.OnGeofenceConditionMet += state => UIHandler.Instance.BeginInvoke(() => AddItem(state));
            controller.OnGeofenceConditionFinished += state => UIHandler.Instance.BeginInvoke(() => RemoveItem(state));
        }

        private void AddItem(FenceConditionState state)
        {
            // The condition's own name, or else the name generated in the GPS settings' units.
            string condition = state.FenceCondition.GetName(controller.GPSController.DistanceConversion.OutputUnits);
            rows[state.UniqueID] = state.ConditionMetAt.ToLocalTime().ToString("HH:mm:ss") + "  " + state.FenceLogic.Fence.Name + ": " + condition
                + "  " + string.Join(", ", (state.Users ?? new TurboVUi.User[0]).Select(u => u.ToDisplayString()));
            ShowItems();
        }

        private void RemoveItem(FenceConditionState state)
        {
            rows.Remove(state.UniqueID);
            ShowItems();
        }

        private void ShowItems()
        {
            conditionList.DataSource = rows.Values.ToList();
        }

        /// <summary>
        /// Forgets every row, as when the fences are set up again.
        /// </summary>
        public void ClearAllItems()
        {
            rows.Clear();
            ShowItems();
        }
    }
}
