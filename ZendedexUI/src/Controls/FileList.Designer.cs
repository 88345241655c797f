namespace Zendedex.UI.Controls {
	partial class FileList {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent() {
			this.components = new System.ComponentModel.Container();
			this.listView_FileList = new System.Windows.Forms.ListView();
			this.columnHeader_File = new System.Windows.Forms.ColumnHeader();
			this.columnHeader_Lines = new System.Windows.Forms.ColumnHeader();
			this.columnHeader_Size = new System.Windows.Forms.ColumnHeader();
			this.contextMenuStrip_FileList = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.toolStripMenuItem_Launch = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripMenuItem_RemoveSelectedFiles = new System.Windows.Forms.ToolStripMenuItem();
			this.toolStripMenuItem_RemoveAll = new System.Windows.Forms.ToolStripMenuItem();
			this.contextMenuStrip_FileList.SuspendLayout();
			this.SuspendLayout();
			// 
			// listView_FileList
			// 
			this.listView_FileList.AllowColumnReorder = true;
			this.listView_FileList.AllowDrop = true;
			this.listView_FileList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
			this.columnHeader_File,
			this.columnHeader_Lines,
			this.columnHeader_Size});
			this.listView_FileList.ContextMenuStrip = this.contextMenuStrip_FileList;
			this.listView_FileList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView_FileList.FullRowSelect = true;
			this.listView_FileList.GridLines = true;
			this.listView_FileList.HideSelection = false;
			this.listView_FileList.Location = new System.Drawing.Point(0, 0);
			this.listView_FileList.Name = "listView_FileList";
			this.listView_FileList.ShowItemToolTips = true;
			this.listView_FileList.Size = new System.Drawing.Size(433, 291);
			this.listView_FileList.TabIndex = 0;
			this.listView_FileList.UseCompatibleStateImageBehavior = false;
			this.listView_FileList.View = System.Windows.Forms.View.Details;
			this.listView_FileList.ItemActivate += new System.EventHandler(this.listView_FileList_ItemActivate);
			this.listView_FileList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listView_FileList_KeyDown);
			this.listView_FileList.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_FileList_ItemDrag);
			// 
			// columnHeader_File
			// 
			this.columnHeader_File.Text = "File";
			this.columnHeader_File.Width = 200;
			// 
			// columnHeader_Lines
			// 
			this.columnHeader_Lines.Text = "Lines";
			this.columnHeader_Lines.Width = 100;
			// 
			// columnHeader_Size
			// 
			this.columnHeader_Size.Text = "Size (Byte)";
			this.columnHeader_Size.Width = 100;
			// 
			// contextMenuStrip_FileList
			// 
			this.contextMenuStrip_FileList.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMenuItem_Launch,
			this.toolStripMenuItem1,
			this.toolStripMenuItem_RemoveSelectedFiles,
			this.toolStripMenuItem_RemoveAll});
			this.contextMenuStrip_FileList.Name = "contextMenuStrip_FileList";
			this.contextMenuStrip_FileList.Size = new System.Drawing.Size(191, 76);
			// 
			// toolStripMenuItem_Launch
			// 
			this.toolStripMenuItem_Launch.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.toolStripMenuItem_Launch.Name = "toolStripMenuItem_Launch";
			this.toolStripMenuItem_Launch.Size = new System.Drawing.Size(190, 22);
			this.toolStripMenuItem_Launch.Text = "&Lunch";
			this.toolStripMenuItem_Launch.Click += new System.EventHandler(this.toolStripMenuItem_Launch_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new System.Drawing.Size(187, 6);
			// 
			// toolStripMenuItem_RemoveSelectedFiles
			// 
			this.toolStripMenuItem_RemoveSelectedFiles.Name = "toolStripMenuItem_RemoveSelectedFiles";
			this.toolStripMenuItem_RemoveSelectedFiles.Size = new System.Drawing.Size(190, 22);
			this.toolStripMenuItem_RemoveSelectedFiles.Text = "&Remove Selected Files";
			this.toolStripMenuItem_RemoveSelectedFiles.Click += new System.EventHandler(this.toolStripMenuItem_RemoveSelectedFiles_Click);
			// 
			// toolStripMenuItem_RemoveAll
			// 
			this.toolStripMenuItem_RemoveAll.Name = "toolStripMenuItem_RemoveAll";
			this.toolStripMenuItem_RemoveAll.Size = new System.Drawing.Size(190, 22);
			this.toolStripMenuItem_RemoveAll.Text = "&Remove All Files";
			this.toolStripMenuItem_RemoveAll.Click += new System.EventHandler(this.toolStripMenuItem_RemoveAll_Click);
			// 
			// FileList
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.listView_FileList);
			this.Name = "FileList";
			this.Size = new System.Drawing.Size(433, 291);
			this.contextMenuStrip_FileList.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.ListView listView_FileList;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_FileList;
		private System.Windows.Forms.ColumnHeader columnHeader_File;
		private System.Windows.Forms.ColumnHeader columnHeader_Lines;
		private System.Windows.Forms.ColumnHeader columnHeader_Size;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_Launch;
		private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_RemoveSelectedFiles;
		private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem_RemoveAll;
	}
}
