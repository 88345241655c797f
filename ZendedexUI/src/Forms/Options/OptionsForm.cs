/*
 * A dialog that builds a tree of options pages from descriptors and applies, cancels or resets
 * them together. Each descriptor lists its pages by full path, with parts joined by "|";
 * AddOptions makes a tree node per page, creating missing container nodes on the way, and tags
 * each page node with its descriptor. Selecting a node asks the descriptor for that page once,
 * caches it and shows it in the right panel. OK applies every cached page and saves every
 * descriptor; Cancel, or closing any other way, makes each cached page cancel its changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Zendedex.Utilities;

namespace Zendedex.UI.Forms.Options
{
    /// <summary>
    /// Options窗体类
    /// </summary>
    public partial class OptionsForm : Form
    {
        #region consts

        /// <summary>
        /// Separates the parts of full names and node names; a page name containing it would be
        /// split into containers.
        /// </summary>
        static readonly string NodePathSeparator = "|";

        #endregion

        #region fields

        TreeNode rootNode;

        /// <summary>
        /// Pages made so far, keyed by full name; only these are applied, cancelled or refreshed,
        /// so pages never opened are left untouched.
        /// </summary>
        OptionsPageCollection _pages = new OptionsPageCollection();

        List<OptionsDescriptorBase> _optionsDescriptor = new List<OptionsDescriptorBase>();

        /// <summary>
        /// Set by the OK and Cancel handlers so that OnFormClosed knows the close was already
        /// handled.
        /// </summary>
        private bool cancelHandled = false;
        #endregion

        #region constructors and destructors

        /// <summary>
        /// 默认构造函数
        /// </summary>
        public OptionsForm()
        {
            InitializeComponent();
            treeView.ExpandAll();
        }
        #endregion

        #region properties
        private OptionsPageCollection Pages
        {
            get
            {
                return _pages;
            }
        }

        private List<OptionsDescriptorBase> OptionsDescriptors
        {
            get
            {
                return _optionsDescriptor;
            }
        }
        #endregion
        #region methods

        /// <summary>
        /// 添加选项
        /// </summary>
        /// <param name="optionsDescriptor">选项的定义</param>
        public void AddOptions(OptionsDescriptorBase optionsDescriptor)
        {
            // A descriptor already in the list is ignored, so adding it twice creates no extra
            // nodes.
            if (!OptionsDescriptors.Contains(optionsDescriptor))
            {
                OptionsDescriptors.Add(optionsDescriptor);
                var info = optionsDescriptor.GetOptionsPagesInfo();
                TreeNode node;
                foreach (var pageInfo in info)
                {
                    // Example: key "Editor|Fonts" makes a container node "Editor", then a child
                    // "Fonts" whose text becomes the value. Only page nodes get the descriptor as
                    // Tag, so containers stay untagged unless they are listed as pages too.
                    node = CreateNode(pageInfo.Key);
                    node.Text = pageInfo.Value;
                    node.Tag = optionsDescriptor;
                }
            }
        }

        /// <summary>
        /// 创建树节点
        /// </summary>
        /// <param name="path">节点的唯一标识</param>
        /// <returns></returns>
        private TreeNode CreateNode(string path)
        {
            // A node made earlier for the path, such as the container of a page listed before
            // it, is used again.
            TreeNode node = GetNode(path);
            if (node != null)
            {
                return node;
            }
            node = new TreeNode();
            node.Name = path;
            // A container node shows the last part of its path; AddOptions sets a page's text.
            node.Text = path.Substring(path.LastIndexOf(NodePathSeparator) + 1);
            // For "Editor|View|Fonts" this gives "Editor|View"; for a top-level name it gives
            // null, and the node goes at the tree root.
            string containerName = GetContainerName(path);
            if (string.IsNullOrEmpty(containerName))
            {
                treeView.Nodes.Add(node);
            }
            else
            {
                var parentNode = GetNode(containerName);
                if (parentNode == null)
                {
                    // The recursion creates ancestors first: for "A|B|C" with nothing present, A
                    // is made, then B under A, then C under B.
                    parentNode = CreateNode(containerName);
                }
                parentNode.Nodes.Add(node);
            }
            return node;
        }

        /// <summary>
        /// 移除选项
        /// </summary>
        /// <param name="optionsDescriptor">选项定义</param>
        public void RemoveOptions(OptionsDescriptorBase optionsDescriptor)
        {
            if (OptionsDescriptors.Contains(optionsDescriptor))
            {
                var pages = optionsDescriptor.GetOptionsPagesInfo();

                TreeNode node;
                foreach (var item in pages)
                {
                    node = GetNode(item.Key);
                    if (node != null)
                    {
                        // Removing a node also removes any nodes beneath it.
                        node.Remove();
                    }
                    // The page cached under this name is dropped from Pages as well, so it is no
                    // longer applied or cancelled.
                    Pages.Remove(item.Key);
                }
                OptionsDescriptors.Remove(optionsDescriptor);
            }
        }

        private TreeNode GetNode(string path)
        {
            // Find with searchAllChildren true matches node names across the whole tree; the first
            // match is returned, or null if there is none.
            var nodes = treeView.Nodes.Find(path, true);
            if (nodes != null && nodes.Length > 0)
            {
                return nodes[0];
            }
            return null;
        }

        /// <summary>
        /// Pages are created on first use and cached by full name. A container node without a
        /// descriptor shows its first child's page. RefreshOptions runs when a page is made, so
        /// edits stay while the form is open.
        /// </summary>
        private OptionsPageBase GetPage(string pageFullName)
        {
            OptionsPageBase page = null;
            bool isNewPage = false;
            if (!Pages.TryGetValue(pageFullName, out page))
            {
                isNewPage = true;
                TreeNode node = GetNode(pageFullName);
                if (node != null)
                {
                    var descriptor = node.Tag as OptionsDescriptorBase;
                    if (descriptor == null)
                    {
                        if (node.Nodes.Count > 0)
                        {
                            // A container shows its first child's page, kept under the child's
                            // name only.
                            string childNodeFullName = node.Nodes[0].Name;
                            return GetPage(childNodeFullName);
                        }
                    }
                    else
                    {
                        // The descriptor builds the page for this exact full name.
                        page = descriptor.GetOptionsPage(pageFullName);
                    }
                    page.Name = pageFullName;
                }
            }

            if (isNewPage && page != null)
            {
                Pages.Add(page, pageFullName);
                // Refreshed when first made only, so edits survive selecting another page.
                page.RefreshOptions();
            }
            return page;
        }

        private void ShowPage(OptionsPageBase page)
        {
            // A page already in the panel is left in place; otherwise the panel is cleared first
            // so only one page shows at a time, and the cleared page stays cached.
            if (page != null && !panel_Options.Controls.Contains(page))
            {
                panel_Options.Controls.Clear();
                panel_Options.Controls.Add(page);
            }
        }

        private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // Errors from building or showing a page are swallowed, leaving the previously shown
            // page in place.
            try
            {
                var page = GetPage(e.Node.Name);
                ShowPage(page);
            }
            catch
            {
            }
        }

        private void button_Ok_Click(object sender, EventArgs e)
        {
            cancelHandled = true;
            bool restartNecessary = false;
            foreach (OptionsPageBase page in Pages.Values)
            {
                // The call comes before the OR, so every page's ApplyChanges runs even after one
                // has returned true.
                restartNecessary = page.ApplyChanges() || restartNecessary;
            }
            foreach (var item in OptionsDescriptors)
            {
                // All descriptors are saved, including those whose pages were never opened.
                item.SaveOptions();
            }
            if (restartNecessary)
            {
                MessageBox.Show("Some changes won't take effect until next time you start the application.");
            }
            // Close leads to OnFormClosed, which sees cancelHandled set and skips the cancel path.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void button_Cancel_Click(object sender, EventArgs e)
        {
            // Stops OnFormClosed from cancelling a second time once this close completes.
            cancelHandled = true;
            foreach (OptionsPageBase page in Pages.Values)
            {
                page.CancelChanges();
            }
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (cancelHandled)
            {
                cancelHandled = false;
                return;
            }
            // Closing by any route other than OK or Cancel goes through Cancel, so the pages are
            // reverted. The flag that the click sets is cleared for the next showing.
            CancelButton.PerformClick();
            cancelHandled = false;
        }

        private void button_Reset_Click(object sender, EventArgs e)
        {
            ResetOptions();
        }

        protected void ResetOptions()
        {
            // Descriptors are reset before the cached pages reread them; pages not yet made read
            // the reset values when GetPage first creates and refreshes them.
            foreach (var item in OptionsDescriptors)
            {
                item.ResetOptions();
            }
            foreach (OptionsPageBase page in Pages.Values)
            {
                page.RefreshOptions();
            }
        }
        #endregion

        #region static

        /// <summary>
        /// Example: GetPageFullName("Fonts", "Editor", "View") returns "Editor|View|Fonts"; with a
        /// null or empty path the page name is returned unchanged.
        /// </summary>
        public static string GetPageFullName(string pageName, params string[] path)
        {
            if (path != null && path.Length > 0)
            {
                string s = String.Join(NodePathSeparator, path);
                return String.Format("{0}{1}{2}", s, NodePathSeparator, pageName);
            }
            return pageName;
        }

        public static string GetContainerName(string fullName)
        {
            // The last separator marks the container: "Editor|View|Fonts" gives "Editor|View", and
            // "Fonts" gives null.
            int index = fullName.LastIndexOf(NodePathSeparator);
            if (index >= 0)
            {
                return fullName.Remove(index);
            }
            return null;
        }
        #endregion
    }
}
