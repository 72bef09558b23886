/*
 * Wraps a WPF tree view of folder nodes and keeps its items source in step with three inputs: the
 * RootNodes collection, ShowRootNode, and the loading node with its flag. Any change to these
 * inputs rebuilds the source through UpdateItems, so the tree always shows the latest choice. The
 * lookup and selection helpers walk the whole node graph depth-first from RootNodes and match
 * paths with SamePath. When the tree view's selection changes or one of its items expands, the
 * control raises Selected or Expanded with the node concerned.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using PrintStation.Controls.FolderNavigator.Support;

namespace PrintStation.Controls.FolderNavigator
{
    /// <summary>
    /// A tree of folders under one or more root nodes. Paths are compared ignoring case and
    /// trailing separators.
    /// </summary>
    public partial class FolderNavigator : UserControl
    {
        /// <summary>
        /// Both slash forms count as separators, both when trimming path ends and when splitting
        /// off a parent.
        /// </summary>
        private static readonly char[] Separators = { '\\', '/' };

        /// <summary>
        /// Defaults to true.
        /// </summary>
        public static readonly DependencyProperty ShowIconsProperty = DependencyProperty.Register(
            "ShowIcons", typeof(bool), typeof(FolderNavigator), new PropertyMetadata(true));

        private bool _showRootNode = true;
        private bool _showLoadingNode;

        public FolderNavigator()
        {
            InitializeComponent();
            // The setter is private, so this instance is the only one; the subscription below is
            // what keeps the tree in step with adds and removes.
            RootNodes = new ObservableCollection<IFolderNode>();
            // Adds, removes and resets of the roots rebuild the source. Changes inside a root's
            // own Children are not observed here, so with ShowRootNode false the flattened list
            // only catches up on the next UpdateItems.
            RootNodes.CollectionChanged += delegate { UpdateItems(); };
            // Expanded is a bubbling routed event, so this one handler receives expansions of
            // nested items at any depth, including items created later.
            _treeView.AddHandler(TreeViewItem.ExpandedEvent, new RoutedEventHandler(TreeViewItem_Expanded));
            // Starts the tree bound to RootNodes, because the loading flag is off and the root
            // flag is on.
            UpdateItems();
        }

        #region Events

        /// <summary>
        /// Raised with the newly selected node whenever the tree's selection moves to a folder
        /// node.
        /// </summary>
        public event EventHandler<FolderNavigatorClickedArgs> Selected;

        /// <summary>
        /// Raised with the node of any item expanded anywhere in the tree.
        /// </summary>
        public event EventHandler<FolderNavigatorClickedArgs> Expanded;

        #endregion

        #region Properties

        public ObservableCollection<IFolderNode> RootNodes { get; private set; }

        /// <summary>
        /// True shows the root nodes; false shows the folders directly under them.
        /// </summary>
        public bool ShowRootNode
        {
            get { return _showRootNode; }
            set
            {
                _showRootNode = value;
                // Assigning the same value again still rebuilds the source.
                UpdateItems();
            }
        }

        /// <summary>
        /// The node shown alone while ShowLoadingNode is set.
        /// </summary>
        public IFolderNode SetLoadingNode { get; set; }

        /// <summary>
        /// Setting SetLoadingNode alone does not rebuild the tree, so it must be assigned before
        /// this flag is turned on.
        /// </summary>
        public bool ShowLoadingNode
        {
            get { return _showLoadingNode; }
            set
            {
                _showLoadingNode = value;
                UpdateItems();
            }
        }

        public bool ShowIcons
        {
            get { return (bool)GetValue(ShowIconsProperty); }
            set { SetValue(ShowIconsProperty, value); }
        }

        /// <summary>
        /// Set by the host while it shows another view, so that the selection is kept for its return.
        /// </summary>
        public bool SaveSelectedItem { get; set; }

        #endregion

        #region Public methods

        /// <summary>
        /// The node of the folder that holds the path, or null when that folder is not in the tree.
        /// </summary>
        public IFolderNode GetParentNodeByPath(string path, char[] pathSeparators)
        {
            // A null or empty path has no parent.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }

            // Trailing separators are dropped first, so "C:\A\B\" yields the parent "C:\A" rather
            // than "C:\A\B".
            string trimmed = path.TrimEnd(pathSeparators);
            int index = trimmed.LastIndexOfAny(pathSeparators);
            // A path with no separator, such as "C:", is treated as a root without a parent.
            if (index < 0)
            {
                return null;
            }

            string parentPath = trimmed.Substring(0, index);
            // For "C:\A\B", parentPath is "C:\A", and it is matched against every node in the
            // tree, not only the roots.
            return AllNodes().FirstOrDefault(n => SamePath(n.FullPath, parentPath));
        }

        public IFolderNode GetChildByPath(IFolderNode parent, string path)
        {
            // A null parent or no matching child gives -1, which becomes null here.
            int index = GetChildIndexByPath(parent, path);
            return index < 0 ? null : parent.Children[index];
        }

        /// <summary>
        /// The index of the child with the path, or -1.
        /// </summary>
        public int GetChildIndexByPath(IFolderNode parent, string path)
        {
            if (parent == null)
            {
                return -1;
            }

            // Linear scan in child order; when two children share a path, the first one wins.
            for (int i = 0; i < parent.Children.Count; i++)
            {
                if (SamePath(parent.Children[i].FullPath, path))
                {
                    return i;
                }
            }
            return -1;
        }

        public void SetAsSelected(IFolderNode node, bool isSelected)
        {
            node.IsSelected = isSelected;
        }

        public void SetAsExpanded(IFolderNode node, bool isExpanded)
        {
            node.IsExpanded = isExpanded;
        }

        public void ClearSelectedItem()
        {
            // The selected nodes are collected into a list before any flag changes, so reactions
            // to clearing a flag cannot disturb the lazy walk.
            foreach (IFolderNode node in AllNodes().Where(n => n.IsSelected).ToList())
            {
                node.IsSelected = false;
            }
        }

        /// <summary>
        /// Selects the node of the path, which expands the nodes above it. A path not in the tree
        /// leaves no node selected.
        /// </summary>
        public void SetPath(string path)
        {
            // The tree is gathered once, so the search and the deselection below work on the same
            // snapshot.
            List<IFolderNode> nodes = AllNodes().ToList();
            IFolderNode target = nodes.FirstOrDefault(n => SamePath(n.FullPath, path));
            // The target is skipped here, so a node that is already selected is not switched off
            // and on again.
            foreach (IFolderNode node in nodes.Where(n => n.IsSelected && n != target))
            {
                node.IsSelected = false;
            }

            if (target != null)
            {
                target.IsSelected = true;
            }
        }

        public void Refresh()
        {
            // Re-reads the current items without replacing the source; changes to the view mode
            // still need UpdateItems.
            _treeView.Items.Refresh();
        }

        #endregion

        #region Private methods

        private void UpdateItems()
        {
            // The loading node takes priority over both other views, but only when it has been
            // set.
            if (_showLoadingNode && SetLoadingNode != null)
            {
                _treeView.ItemsSource = new[] { SetLoadingNode };
            }
            else if (_showRootNode)
            {
                // The observable collection itself is bound, so adds and removes of roots show up
                // directly.
                _treeView.ItemsSource = RootNodes;
            }
            else
            {
                // Flattens the roots' children into a fixed list. For root R1 with children A and
                // B, and root R2 with child C, the tree shows A, B, C.
                _treeView.ItemsSource = RootNodes.SelectMany(r => r.Children).ToList();
            }
        }

        private IEnumerable<IFolderNode> AllNodes()
        {
            // The stack constructor pushes the roots in order, so the last root is popped and
            // visited first; the walk is depth-first but not in display order.
            Stack<IFolderNode> pending = new Stack<IFolderNode>(RootNodes.ToList());
            while (pending.Count > 0)
            {
                IFolderNode node = pending.Pop();
                yield return node;
                // Each child list is copied after the parent is yielded, so changes made by the
                // caller during the walk do not break it; siblings come out in reverse order.
                foreach (IFolderNode child in node.Children.ToList())
                {
                    pending.Push(child);
                }
            }
        }

        /// <summary>
        /// A null on either side never matches, not even two nulls.
        /// </summary>
        private static bool SamePath(string first, string second)
        {
            if (first == null || second == null)
            {
                return false;
            }
            // Only the ends are trimmed, and case is ignored under the current culture: "C:\Data\"
            // equals "c:\data", but "C:/Data" does not equal "C:\Data".
            return string.Equals(first.TrimEnd(Separators), second.TrimEnd(Separators), StringComparison.CurrentCultureIgnoreCase);
        }

        private void TreeView_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            // Selecting something that is not a folder node, or clearing the selection, raises
            // nothing.
            IFolderNode node = e.NewValue as IFolderNode;
            // The handler is copied to a local, so an unsubscribe between the check and the call
            // cannot leave it null.
            EventHandler<FolderNavigatorClickedArgs> selected = Selected;
            if (node != null && selected != null)
            {
                selected(this, new FolderNavigatorClickedArgs(node));
            }
        }

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the item that actually expanded, not the tree view where the
            // handler sits, so nested expansions report their own node.
            TreeViewItem item = e.OriginalSource as TreeViewItem;
            // The node is taken from the item's DataContext, which the tree view sets to the bound
            // node.
            IFolderNode node = item == null ? null : item.DataContext as IFolderNode;
            EventHandler<FolderNavigatorClickedArgs> expanded = Expanded;
            if (node != null && expanded != null)
            {
                expanded(this, new FolderNavigatorClickedArgs(node));
            }
        }

        #endregion
    }
}
