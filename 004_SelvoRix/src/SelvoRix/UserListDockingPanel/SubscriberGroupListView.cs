using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using ComponentFactory.Krypton.Navigator;
using ComponentFactory.Krypton.Toolkit;
using TurboVUi;

namespace SelvoRix.UserListDockingPanel
{
    public delegate void OnSubscriberGroupDel(SubscriberGroup group);

    /// <summary>
    /// A group of the subscriber list: its page and the list of its subscribers.
    /// </summary>
    public class SubscriberGroup
    {
        private readonly SubscriberGroupListView owner;
        private bool visible = true;

        internal SubscriberGroup(string name, SubscriberGroupListView owner)
        {
            this.owner = owner;
            Name = name;
            SubscriberListView = new SubscriberListView { Dock = DockStyle.Fill };
            KryptonPage = new KryptonPage { Text = name };
            KryptonPage.Controls.Add(SubscriberListView);
        }

        public string Name { get; private set; }

        public KryptonPage KryptonPage { get; private set; }

        public SubscriberListView SubscriberListView { get; private set; }

        /// <summary>
        /// Whether the group's page is shown.
        /// </summary>
        public bool Visible
        {
            get { return visible; }
            set
            {
                visible = value;
                owner.ShowGroups();
            }
        }
    }

    /// <summary>
    /// The subscribers by group: the search page first (the subscribers whose name or id holds its
    /// text), then a page for each group, in GroupOrderList's order and the others after it. A
    /// group is made with its first subscriber and goes with its last.
    /// </summary>
    public class SubscriberGroupListView : UserControl
    {
        private readonly KryptonNavigator navigator = new KryptonNavigator { Dock = DockStyle.Fill };
        private readonly KryptonTextBox searchText = new KryptonTextBox { Name = "searchText", Dock = DockStyle.Top, CueBannerText = "Search" };
        private readonly List<SubscriberGroup> groups = new List<SubscriberGroup>();
        private string[] groupOrder = new string[0];

        protected readonly KryptonPage searchListPage = new KryptonPage { Text = "Search" };
        protected readonly SubscriberListView searchList = new SubscriberListView { Dock = DockStyle.Fill };

        public event OnSubscriberGroupDel OnGroupCreated;
        public event OnSubscriberGroupDel OnGroupRemoved;

        public SubscriberGroupListView()
        {
            searchListPage.Controls.Add(searchList);
            searchListPage.Controls.Add(searchText);
            searchText.TextChanged += (s, e) => ShowSearch();
            navigator.Pages.Add(searchListPage);
            Controls.Add(navigator);
        }

        /// <summary>
        /// The groups' names in the order of their pages.
        /// </summary>
        public string[] GroupOrderList
        {
            get { return groupOrder; }
            set
            {
                groupOrder = value ?? new string[0];
                ShowGroups();
            }
        }

        public SubscriberGroup GetGroupByName(string name)
        {
            lock (groups)
            {
                return groups.Find(g => g.Name == name);
            }
        }

        public SubscriberGroup[] GetAllGroups()
        {
            lock (groups)
            {
                return groups.ToArray();
            }
        }

        /// <summary>
        /// The item of the user in any group, or null.
        /// </summary>
        public SubscriberItem GetSubscriberItem(User user)
        {
            return GetAllGroups().SelectMany(g => g.SubscriberListView.GetAllSubscribers()).FirstOrDefault(i => i.User.IsEqualTo(user));
        }

        /// <summary>
        /// Puts the item into the group, which is made when it is not there.
        /// </summary>
        public void AddSubscriber(string groupName, SubscriberItem item)
        {
            SubscriberGroup group;
            bool created = false;
            lock (groups)
            {
                group = groups.Find(g => g.Name == groupName);
                if (group == null)
                {
                    group = new SubscriberGroup(groupName, this);
                    groups.Add(group);
                    created = true;
                }
            }
            if (created)
            {
                OnGroupCreated?.Invoke(group);
            }
            group.SubscriberListView.Add(item);
            ShowGroups();
        }

        /// <summary>
        /// Takes the item out of every group; a group left empty goes.
        /// </summary>
        public void RemoveSubscriber(SubscriberItem item)
        {
            foreach (SubscriberGroup group in GetAllGroups())
            {
                group.SubscriberListView.Remove(item);
                if (group.SubscriberListView.GetAllSubscribers().Length == 0)
                {
                    RemoveGroup(group);
                }
            }
            ShowGroups();
        }

        public void ClearSubscribersAndGroups()
        {
            foreach (SubscriberGroup group in GetAllGroups())
            {
                RemoveGroup(group);
            }
            ShowGroups();
        }

        private void RemoveGroup(SubscriberGroup group)
        {
            lock (groups)
            {
                groups.Remove(group);
            }
            group.SubscriberListView.SetItems(new SubscriberItem[0]);
            OnGroupRemoved?.Invoke(group);
        }

        /// <summary>
        /// Shows the groups' pages and the search again.
        /// </summary>
        protected virtual void UpdateAllGroups()
        {
            ShowGroups();
        }

        /// <summary>
        /// The pages of the visible groups after the search page, in the group order; on the
        /// control's own thread.
        /// </summary>
        internal void ShowGroups()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action(ShowGroups));
                return;
            }
            List<string> order = groupOrder.ToList();
            KryptonPage[] pages = GetAllGroups().Where(g => g.Visible)
                .OrderBy(g => order.Contains(g.Name) ? order.IndexOf(g.Name) : order.Count)
                .Select(g => g.KryptonPage).ToArray();
            if (!navigator.Pages.Skip(1).SequenceEqual(pages))
            {
                while (navigator.Pages.Count > 1)
                {
                    navigator.Pages.RemoveAt(1);
                }
                foreach (KryptonPage page in pages)
                {
                    navigator.Pages.Add(page);
                }
            }
            ShowSearch();
        }

        private void ShowSearch()
        {
            string text = searchText.Text.Trim();
            searchList.SetItems(GetAllGroups().SelectMany(g => g.SubscriberListView.GetAllSubscribers()).Distinct()
                .Where(i => i.User.ToDisplayString().IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0 || i.User.GetIdString().StartsWith(text)));
        }
    }
}
