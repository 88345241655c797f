using System.ComponentModel;
using System.Windows.Forms;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls{
	/// <summary>
	/// Hosts a generic tree view built for the item type of the last manager shown.
	/// </summary>
	public class ContainerItemTreeView : Control
	{
		TreeView treeView;

		public ContainerItemTreeView()
		{
			// DesignMode is still false in a constructor, since the site is set later.
			if (LicenseManager.UsageMode == LicenseUsageMode.Designtime){
				var nTreeView = new TreeView();
				nTreeView.Dock = DockStyle.Fill;
				Controls.Add(nTreeView);
			}
		}
		public void ShowManager<T>(ContainerItemManager<T> manager){
			ContainerItemTreeViewCore<T> nTreeView;
			// 若 treeview 是泛形版本，就直接切換 source 即可
			if(treeView is ContainerItemTreeViewCore<T>){
				nTreeView = (ContainerItemTreeViewCore<T>)treeView;
				nTreeView.ShowManagerItems(manager);
			}
			else{	// 否則的話，就Create new one 來顯示。
				// Different type: the old tree is dropped and a new one built for T.
				Controls.Clear();
				if (treeView != null)
					treeView.Dispose();
				nTreeView = new ContainerItemTreeViewCore<T>();
				nTreeView.Dock = DockStyle.Fill;
				treeView = nTreeView;
				Controls.Add(nTreeView);
				nTreeView.ShowManagerItems(manager);
				nTreeView.HideSelection = false;
			}
		}
	}
}
