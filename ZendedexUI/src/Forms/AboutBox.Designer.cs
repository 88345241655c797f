namespace Zendedex.UI.Forms {
	partial class AboutBox {
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent() {
			this.pictureBox_Icon = new System.Windows.Forms.PictureBox();
			this.button_Close = new System.Windows.Forms.Button();
			this.label_ProductName = new System.Windows.Forms.Label();
			this.linkLabel_Author = new System.Windows.Forms.LinkLabel();
			this.label_Version = new System.Windows.Forms.Label();
			this.textBox_Description = new System.Windows.Forms.TextBox();
			this.label_Bar = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox_Icon
			// 
			this.pictureBox_Icon.Location = new System.Drawing.Point(12, 8);
			this.pictureBox_Icon.Name = "pictureBox_Icon";
			this.pictureBox_Icon.Size = new System.Drawing.Size(32, 32);
			this.pictureBox_Icon.TabIndex = 0;
			this.pictureBox_Icon.TabStop = false;
			// 
			// button_Close
			// 
			this.button_Close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.button_Close.Location = new System.Drawing.Point(191, 156);
			this.button_Close.Name = "button_Close";
			this.button_Close.Size = new System.Drawing.Size(75, 23);
			this.button_Close.TabIndex = 1;
			this.button_Close.Text = "Close";
			this.button_Close.UseVisualStyleBackColor = true;
			// 
			// label_ProductName
			// 
			this.label_ProductName.AutoSize = true;
			this.label_ProductName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
			this.label_ProductName.Location = new System.Drawing.Point(50, 8);
			this.label_ProductName.Name = "label_ProductName";
			this.label_ProductName.Size = new System.Drawing.Size(86, 13);
			this.label_ProductName.TabIndex = 2;
			this.label_ProductName.Text = "Product Name";
			// 
			// linkLabel_Author
			// 
			this.linkLabel_Author.AutoSize = true;
			this.linkLabel_Author.Location = new System.Drawing.Point(50, 34);
			this.linkLabel_Author.Name = "linkLabel_Author";
			this.linkLabel_Author.Size = new System.Drawing.Size(38, 13);
			this.linkLabel_Author.TabIndex = 3;
			this.linkLabel_Author.TabStop = true;
			this.linkLabel_Author.Text = "Author";
			// 
			// label_Version
			// 
			this.label_Version.AutoSize = true;
			this.label_Version.Location = new System.Drawing.Point(50, 21);
			this.label_Version.Name = "label_Version";
			this.label_Version.Size = new System.Drawing.Size(42, 13);
			this.label_Version.TabIndex = 4;
			this.label_Version.Text = "Version";
			// 
			// textBox_Description
			// 
			this.textBox_Description.BackColor = System.Drawing.SystemColors.Window;
			this.textBox_Description.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.textBox_Description.Cursor = System.Windows.Forms.Cursors.IBeam;
			this.textBox_Description.Location = new System.Drawing.Point(53, 60);
			this.textBox_Description.Margin = new System.Windows.Forms.Padding(3, 7, 3, 3);
			this.textBox_Description.Multiline = true;
			this.textBox_Description.Name = "textBox_Description";
			this.textBox_Description.ReadOnly = true;
			this.textBox_Description.Size = new System.Drawing.Size(210, 87);
			this.textBox_Description.TabIndex = 6;
			this.textBox_Description.Text = "Description";
			// 
			// label_Bar
			// 
			this.label_Bar.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label_Bar.Location = new System.Drawing.Point(52, 150);
			this.label_Bar.Name = "label_Bar";
			this.label_Bar.Size = new System.Drawing.Size(211, 2);
			this.label_Bar.TabIndex = 7;
			// 
			// AboutBox
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Window;
			this.ClientSize = new System.Drawing.Size(278, 191);
			this.Controls.Add(this.label_Bar);
			this.Controls.Add(this.textBox_Description);
			this.Controls.Add(this.label_Version);
			this.Controls.Add(this.linkLabel_Author);
			this.Controls.Add(this.label_ProductName);
			this.Controls.Add(this.button_Close);
			this.Controls.Add(this.pictureBox_Icon);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutBox";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "AboutBox";
			((System.ComponentModel.ISupportInitialize)(this.pictureBox_Icon)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.PictureBox pictureBox_Icon;
		private System.Windows.Forms.Button button_Close;
		private System.Windows.Forms.Label label_ProductName;
		private System.Windows.Forms.LinkLabel linkLabel_Author;
		private System.Windows.Forms.Label label_Version;
		private System.Windows.Forms.TextBox textBox_Description;
		private System.Windows.Forms.Label label_Bar;
	}
}
