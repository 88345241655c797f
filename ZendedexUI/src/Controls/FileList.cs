/*
 * Lists the children of a container of LocalFile items in a details-view ListView, using one of
 * two display paths. Lazy-loaded directories are shown in virtual mode, where RetrieveVirtualItem
 * builds each row on demand from directory.Items by index. Other directories, and any item list
 * passed to ShowFiles, become ordinary FileListItem rows. The directory field is shared by both
 * paths and by navigation and removal. ShowManagerCurrentDirectory can bind the control to a
 * ContainerItemManager, whose events then reload the shown directory, and navigation then goes
 * through the manager's CurrentItem instead of ShowDirectory. Removing rows changes only the
 * display, never the containers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Zendedex.ContainerModel.FileModel;
using Zendedex.ContainerModel;

namespace Zendedex.UI.Controls {
	public partial class FileList : UserControl {
		public FileList() {
			InitializeComponent();
		}

		private ImageList _imageList;

		/// <summary>
		/// The setter only stores the list. The list view receives it only when
		/// OnShowFileIconChanged runs, which happens when ShowFileIcon changes or after ShowFiles.
		/// </summary>
		[Category("Behavior")]
		public ImageList ImageList {
			get {
				return this._imageList;
			}
			set {
				this._imageList = value;
			}
		}

		public bool ShowFileIcon {
			get { return this._showFileIcon; }
			set {
				if (value != this._showFileIcon) {
					this._showFileIcon = value;
					this.OnShowFileIconChanged();
				}
			}
		}

		/// <summary>
		/// Swaps the list view's small image list between ImageList and null, then refreshes every
		/// row between BeginUpdate and EndUpdate so the list repaints once.
		/// </summary>
		void OnShowFileIconChanged() {
			if (this.ShowFileIcon) {
				this.listView_FileList.SmallImageList = this.ImageList;
			} else {
				this.listView_FileList.SmallImageList = null;
			}

			this.listView_FileList.BeginUpdate();
			// Every item in the list must be a FileListItem, or this cast throws
			// InvalidCastException. Rows are taken by index, as a list in virtual mode allows.
			for (int i = 0; i < this.listView_FileList.Items.Count; i++) {
				((FileListItem)this.listView_FileList.Items[i]).UpdateData();
			}
			this.listView_FileList.EndUpdate();
		}

		/// <summary>
		/// Defaults to false, so icons stay off until ShowFileIcon is set.
		/// </summary>
		private bool _showFileIcon;

		/// <summary>
		/// The container whose children are shown. In virtual mode, row i is directory.Items[i]. It
		/// is null after a reset, and ShowFiles called from outside does not change it.
		/// </summary>
		private IContainerItem<LocalFile> directory;

		/// <summary>
		/// Non-null only between EnterManagerMode and ExitManagerMode.
		/// </summary>
		private ContainerItemManager<LocalFile> manager;

		/// <summary>
		/// Decides whether GoUp and ItemActivate call ShowDirectory themselves or set
		/// manager.CurrentItem.
		/// </summary>
		private bool isManagerMode;

		/// <summary>
		/// Enumeration is deferred, so the selection is read when the caller iterates, not when
		/// this method is called.
		/// </summary>
		public IEnumerable<string> GetSelectedFileNames() {
			foreach (FileListItem item in this.listView_FileList.SelectedItems) {
				yield return item.Name;
			}
		}

		/// <summary>
		/// 显示directory指定的内容
		/// </summary>
		/// <param name="directory">目录</param>
		/// <param name="showUpFolders">是否需要显示上级目录</param>
		public void ShowDirectory(IContainerItem<LocalFile> directory,bool showUpFolders) {
			//清空显示（虚拟模式下不能清空，由VirtualListSize清空）
			if(!this.listView_FileList.VirtualMode) this.listView_FileList.Items.Clear();
			// Stored before the null check, so passing null also clears the field.
			this.directory = directory;
			//如果目录为空，清楚显示并退出虚拟模式
			if(directory == null) {
				this.ExitVirtualMode();
				this.listView_FileList.Items.Clear();
				return;
			}
			//目录具有延迟加载有效标记
			if(directory.Items.LateLoadEnabled) {
				//不处于虚拟模式则进入虚拟模式，虚拟模式允许大量项目显示加载，提高显示效率
				if(!this.listView_FileList.VirtualMode) {
					// Lazy-loaded directories never get a '..' row. showUpFolders matters only in
					// the non-virtual branch.
					this.EnterVirtualMode();
				}
				//清空显示
				this.listView_FileList.VirtualListSize = 0;
				//设置目录的项数为显示项数 
				this.listView_FileList.VirtualListSize = this.directory.Items.Count; 
			} //目录不具有延迟加载有效标记
			else {
				//处于虚拟模式则退出虚拟模式
				if(this.listView_FileList.VirtualMode) {
					// Next, if showUpFolders is set and the directory has a parent, a '..' row
					// whose item's Parent is this directory is shown first and the children are
					// appended after it. ItemActivate resolves that row through Parent.Parent.
					this.ExitVirtualMode();
				}

				//是否要加载上级目录
				if(showUpFolders && directory.Parent != null) {
					//创建一个目录
					LocalDirectory localDir = new LocalDirectory("..");
					//创建一个项目
					IContainerItem<LocalFile> up = new ContainerItem<LocalFile>(localDir, true, "..");
					//为目录加载上级目录
					up.Parent = directory;//注意，上级目录的parent是自己
					//显示上级目录
					this.ShowFiles(new IContainerItem<LocalFile>[]{ up },false);
					//加载目录的所有项
					this.ShowFiles(directory.Items,true);
				} else  {
					//显示目录项
					this.ShowFiles(directory.Items,false);
				}
			}
		}
		//设置为虚拟模式
		private void EnterVirtualMode() {
			//清楚现实的的项
			this.listView_FileList.Items.Clear();
			//进入虚拟模式
			this.listView_FileList.VirtualMode = true;
			//向虚拟模式添加回调函数
			this.listView_FileList.SearchForVirtualItem += new SearchForVirtualItemEventHandler(listView_FileList_SearchForVirtualItem);
			// EnterVirtualMode runs only when VirtualMode is false, and ExitVirtualMode removes
			// both handlers, so at most one subscription of each is attached.
			this.listView_FileList.RetrieveVirtualItem += new RetrieveVirtualItemEventHandler(listView_FileList_RetrieveVirtualItem);
		
		}
		/// <summary>
		/// 退出虚拟模式
		/// </summary>
		private void ExitVirtualMode() {
			//清空虚拟项数，否则再次进入虚拟模式时会在挂上回调前取项
			this.listView_FileList.VirtualListSize = 0;
			//退出虚拟模式
			this.listView_FileList.VirtualMode = false;
			//删除冒面板的回调方法
			this.listView_FileList.SearchForVirtualItem -= new SearchForVirtualItemEventHandler(listView_FileList_SearchForVirtualItem);
			// Removing a handler that was never attached has no effect, so ShowDirectory(null) can
			// call this method even when the list is not virtual.
			this.listView_FileList.RetrieveVirtualItem -= new RetrieveVirtualItemEventHandler(listView_FileList_RetrieveVirtualItem);
			//清楚项目
			this.listView_FileList.Items.Clear();
		}
	
		/// <summary>
		/// The list view asks for rows by index as it draws them. VirtualListSize must therefore
		/// equal directory.Items.Count, which ShowDirectory ensures. A fresh FileListItem is built
		/// on each request and nothing is cached.
		/// </summary>
		private void listView_FileList_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
			//确保目录在序号ItemIndex处的项已加载
			this.directory.Items.EnsureLoaded(e.ItemIndex,1);
			//创建一个显示项
			FileListItem item = new FileListItem(this.directory.Items[e.ItemIndex]);
			//更新项目数据（图标取自本控件的图像列表，此时该项尚未加入列表）
			item.UpdateData(this.listView_FileList.SmallImageList);
			//设置项目为该显示项
			e.Item = item;
		}

		void listView_FileList_SearchForVirtualItem(object sender, SearchForVirtualItemEventArgs e) {
		}

		void listView_FileList_VirtualItemsSelectionRangeChanged(object sender, ListViewVirtualItemsSelectionRangeChangedEventArgs e) {
		}
		/// <summary>
		/// 显示给定项目的list,用于非虚拟模式
		/// </summary>
		/// <param name="items">要显示的项</param>
		/// <param name="append">是否不删除当前显示项而向现有显示项后添加</param>
		public void ShowFiles(IEnumerable<IContainerItem<LocalFile>> items,bool append) {
			//如果处于虚拟模式则退出虚拟模式
			if(this.listView_FileList.VirtualMode) {
				//退出虚拟模式（同时移除回调并清空显示）
				this.ExitVirtualMode();
			}

			//如果不是向显示列表后添加
			if(!append) {
				//清空显示
				this.listView_FileList.Items.Clear();
			}
			//如果项为空，退出
			if(items == null) {
				// With append false, a null list still clears the view. With append true, nothing
				// changes.
				return;
			}
			//获得wlistView项
			IList<ListViewItem> lvItems = this.GetListViewItems(items );
			//开始更新显示
			this.listView_FileList.BeginUpdate();

			//遍历显示项，将其加入显示中
			foreach(ListViewItem item in lvItems) {
				this.listView_FileList.Items.Add(item);
			}
			//更新显示列表项icon
			this.OnShowFileIconChanged();
			//结束显示更新
			this.listView_FileList.EndUpdate();
		}
		/// <summary>
		/// 在现实列表中显示指定列表管理器中的内容
		/// </summary>
		/// <param name="manager"></param>
		public void ShowManagerCurrentDirectory(ContainerItemManager<LocalFile> manager) {
			// Detaching the old manager before attaching the new one means that calling this again
			// with the same manager does not subscribe its handlers twice.
			this.ExitManagerMode();
			this.EnterManagerMode(manager);
			this.ShowManagerCurrentDirectory();
		}

		/// <summary>
		/// Requires a manager, since it reads manager without a null check. A directory item is
		/// shown as itself, a file item as its Parent, and an item whose Value is null as itself.
		/// The view reloads only when the result differs from the shown directory, so picking
		/// another file in the same folder redraws nothing.
		/// </summary>
		protected void ShowManagerCurrentDirectory() {
			if(this.manager.CurrentItem != null) {
				//直接引用目录项
				var itemDir = this.manager.CurrentItem;
				//如果当前项是目录，则设置为当前项
				if(this.manager.CurrentItem.Value is LocalDirectory) {
					itemDir = this.manager.CurrentItem;
				} //否则设置当前项的父为目录项
				else if(this.manager.CurrentItem.Value != null) {
					itemDir = this.manager.CurrentItem.Parent;
				}
				//如果目录项改变了就重新加载目录
				if(itemDir != this.directory) {
					// True adds the '..' row for non-lazy directories that have a parent.
					this.ShowDirectory(itemDir,true);
				}
			}
		}

		/// <summary>
		/// isManagerMode is set only after all five handlers are attached.
		/// </summary>
		private void EnterManagerMode(ContainerItemManager<LocalFile> manager) {
			this.manager = manager;
			this.manager.CurrentItemsChanged += new EventHandler(this.manager_CurrentItemsChanged);
			this.manager.ItemAdded += new EventHandler<ContainerItemActionEventArgs<LocalFile>>(this.manager_ItemAdded);
			this.manager.ItemRemoved += new EventHandler<ContainerItemMoveEventArgs<LocalFile>>(this.manager_ItemRemoved);
			this.manager.ItemMoved += new EventHandler<ContainerItemMoveEventArgs<LocalFile>>(this.manager_ItemMoved);
			this.manager.Reseted += new EventHandler(this.manager_Reseted);
			this.isManagerMode = true;
		}
		/// <summary>
		/// Does nothing to events when no manager is attached, but always clears the mode flag.
		/// </summary>
		private void ExitManagerMode() {
			if(this.manager != null) {
				this.manager.CurrentItemsChanged -= new EventHandler(this.manager_CurrentItemsChanged);
				this.manager.ItemAdded -= new EventHandler<ContainerItemActionEventArgs<LocalFile>>(this.manager_ItemAdded);
				this.manager.ItemRemoved -= new EventHandler<ContainerItemMoveEventArgs<LocalFile>>(this.manager_ItemRemoved);
				this.manager.ItemMoved -= new EventHandler<ContainerItemMoveEventArgs<LocalFile>>(this.manager_ItemMoved);
				this.manager.Reseted -= new EventHandler(this.manager_Reseted);
				this.manager = null;
			}
			this.isManagerMode = false;
		}

		/// <summary>
		/// Clears the view and the directory field and leaves virtual mode. The next
		/// CurrentItemsChanged then always reloads, because any directory differs from null.
		/// </summary>
		void manager_Reseted(object sender,EventArgs e) {
			this.ShowDirectory(null,false);
		}

		/// <summary>
		/// A move reloads the view when the shown directory is either its source or its target.
		/// Moves between other folders are ignored.
		/// </summary>
		void manager_ItemMoved(object sender,ContainerItemMoveEventArgs<LocalFile> e) {
			if(e.OriginalParent == this.directory || e.Item.Parent == this.directory) {
				this.ShowDirectory(this.directory,true);
			}
		}

		/// <summary>
		/// Only removals from the shown directory trigger a full reload.
		/// </summary>
		void manager_ItemRemoved(object sender,ContainerItemMoveEventArgs<LocalFile> e) {
			if(e.OriginalParent == this.directory) {
				this.ShowDirectory(this.directory,true);
			}
		}

		void manager_ItemAdded(object sender,ContainerItemActionEventArgs<LocalFile> e) {
			if(e.Item.Parent == this.directory) {
				this.ShowDirectory(this.directory,true);
			}
		}

		private void manager_CurrentItemsChanged(object sender,EventArgs e) {
			this.ShowManagerCurrentDirectory();
		}

		private IList<ListViewItem> GetListViewItems(IEnumerable<IContainerItem<LocalFile>> items) {
			List<ListViewItem> result = new List<ListViewItem>();
			foreach(IContainerItem<LocalFile> item in items) {
				FileListItem litem = new FileListItem(item);
				// The row is added to the list view before the parameterless UpdateData is called.
				// RetrieveVirtualItem instead passes the image list, because its item is not in
				// the list yet.
				this.listView_FileList.Items.Add(litem);
				litem.Name = item.Name;
				litem.UpdateData();
			}


			return result;
		}

		/// <summary>
		/// The cast requires a FileListItem row. The full path is handed to Process.Start.
		/// </summary>
		private static void LaunchFile(ListViewItem item) {
			System.Diagnostics.Process.Start(((FileListItem)item).File.Value.FileFullName);
		}

		public void RemoveSelectedFiles() {
			//虚拟模式下以其余的项重新显示
			if(this.listView_FileList.VirtualMode) {
				// SelectedIndices must be read here, before ExitVirtualMode clears the list.
				// Example: with five items and indices 1 and 3 selected, rest holds items 0, 2 and
				// 4, and these are shown as ordinary rows.
				List<IContainerItem<LocalFile>> rest = new List<IContainerItem<LocalFile>>();
				for(int i = 0; i < this.directory.Items.Count; i++) {
					if(!this.listView_FileList.SelectedIndices.Contains(i)) {
						rest.Add(this.directory.Items[i]);
					}
				}
				this.ExitVirtualMode();
				this.ShowFiles(rest,false);
			} else {
				// The selection is copied first, because removing a row changes the live
				// SelectedItems collection being iterated.
				foreach(ListViewItem item in new System.Collections.ArrayList(this.listView_FileList.SelectedItems)) {
					this.listView_FileList.Items.Remove(item);
				}
			}
		}

		/// <summary>
		/// Only the rows are removed. The directory field stays set, so GoUp still works and a
		/// manager event for that directory can bring the rows back.
		/// </summary>
		public void RemoveAllFiles() {
			if(this.listView_FileList.VirtualMode) {
				this.ExitVirtualMode();
			}
			this.listView_FileList.Items.Clear();
		}

		public void SelectAllItems() {
			// Rows are taken by index, as a list in virtual mode allows.
			for(int i = 0; i < this.listView_FileList.Items.Count; i++) {
				ListViewItem item = this.listView_FileList.Items[i];
				if(!item.Selected) {
					item.Selected = true;
				}
			}
		}

		/// <summary>
		/// Throws when nothing has been shown. It does nothing when there is no parent or the
		/// parent's Value is not a LocalDirectory.
		/// </summary>
		public void GoUp() {
			if(this.directory == null) {
				throw new InvalidOperationException();
			}
			if(this.directory.Parent != null && this.directory.Parent.Value is LocalDirectory) {
				if(!this.isManagerMode) {
					this.ShowDirectory(this.directory.Parent,true);
				} else {
					// Nothing is redrawn here directly. The view changes only through the
					// manager's events.
					this.manager.CurrentItem = this.directory.Parent;
				}
			}
		}
		//准备显示某一目录项（可能是文件）
		private void listView_FileList_ItemActivate(object sender,EventArgs e) {
			//没有选中项时不打开任何项
			if(this.listView_FileList.SelectedIndices.Count == 0) {
				return;
			}
			//非目录项显示模式，即显示文件夹的内容
			if(!this.isManagerMode) {
				//处于虚拟模式
				if(this.listView_FileList.VirtualMode) {
					//获得该项的索引
					int index = this.listView_FileList.SelectedIndices[0];
					//得到该项
					var selected = this.directory.Items[index];
					//如果该项是目录则显示改项
					if(selected != null && selected.Value is LocalDirectory) {
						// File items are ignored here, and nothing is launched.
						this.ShowDirectory(selected,true);
					}
				} //非虚拟模式
				else {
					//得到选中的首个项
					var item = this.listView_FileList.SelectedItems[0] as FileListItem;
					//如果为目录
					if(item.File.Value is LocalDirectory) {
						//如果文件名为'..'则显示其父目录
						if(item.File.Name == "..") {
							// The '..' item's Parent is the shown directory, so Parent.Parent is
							// the folder above it. Example: in a/b the '..' row leads to a.
							this.ShowDirectory(item.File.Parent.Parent,true);
						} //否则显示文件
						else {
							this.ShowDirectory(item.File,true);
						}
					}
				}
			} //目录项显示模式，去到一个所选目录
			else if(this.listView_FileList.VirtualMode) {
				//获得第一个选择的项的索引
				int index = this.listView_FileList.SelectedIndices[0];
				//取得项的
				this.manager.CurrentItem = this.directory.Items[index];
			} //非虚拟模式下行可能已删除或前有'..'，取该行自己的项
			else {
				var item = this.listView_FileList.SelectedItems[0] as FileListItem;
				// If the manager raises CurrentItemsChanged, ShowManagerCurrentDirectory maps a
				// file to its Parent and reloads only when that differs from the shown directory.
				this.manager.CurrentItem = item.File.Name == ".." ? this.directory.Parent : item.File;
			}
		}

		/// <summary>
		/// Rows are launched one after another. An exception from one stops the rest.
		/// </summary>
		private void toolStripMenuItem_Launch_Click(object sender,EventArgs e) {
			foreach(ListViewItem item in this.listView_FileList.SelectedItems) {
				LaunchFile(item);
			}
		}

		private void toolStripMenuItem_Count_Click(object sender,EventArgs e) {
			string[] files = new string[this.listView_FileList.SelectedItems.Count];
			int n = 0;
			foreach(ListViewItem item in this.listView_FileList.SelectedItems) {
				files[n++] = (string)item.Name;
			}

		}

		private void toolStripMenuItem_ShowCountResult_Click(object sender,EventArgs e) {
		}
		/// <summary>
		/// 键盘消息
		/// </summary>
		private void listView_FileList_KeyDown(object sender,KeyEventArgs e) {
			// Delete removes rows from the view only. Ctrl+A selects all rows. Other keys are left
			// to the list view.
			switch(e.KeyCode) {
				//删除按键
				case Keys.Delete:
					this.RemoveSelectedFiles();
					break;
				//如果同时按了ctrl键
				case Keys.A:
					if(e.Control) {
						this.SelectAllItems();
					}
					break;
			}
		}
	
		/// <summary>
		/// The context-menu route to the same removal that the Delete key uses.
		/// </summary>
		private void toolStripMenuItem_RemoveSelectedFiles_Click(object sender,EventArgs e) {
			this.RemoveSelectedFiles();
		}

		private void toolStripMenuItem_RemoveAll_Click(object sender,EventArgs e) {
			this.RemoveAllFiles();

		}
	
		private void listView_FileList_ItemDrag(object sender, ItemDragEventArgs e) {
		}


	}

}
