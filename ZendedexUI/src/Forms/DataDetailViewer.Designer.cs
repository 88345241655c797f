namespace Zendedex.UI.Forms
{
    partial class DataDetailViewer
    {
        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.cancelChangeButton = new System.Windows.Forms.Button();
            this.acceptChangeButton = new System.Windows.Forms.Button();
            this.modifyButton = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.flowLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // flowLayoutPanel
            // 
            this.flowLayoutPanel.Controls.Add(this.cancelChangeButton);
            this.flowLayoutPanel.Controls.Add(this.acceptChangeButton);
            this.flowLayoutPanel.Controls.Add(this.modifyButton);
            this.flowLayoutPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.flowLayoutPanel.Location = new System.Drawing.Point(0, 325);
            this.flowLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            this.flowLayoutPanel.Size = new System.Drawing.Size(431, 31);
            this.flowLayoutPanel.TabIndex = 1;
            // 
            // cancelChangeButton
            // 
            this.cancelChangeButton.Location = new System.Drawing.Point(353, 3);
            this.cancelChangeButton.Name = "cancelChangeButton";
            this.cancelChangeButton.Size = new System.Drawing.Size(75, 23);
            this.cancelChangeButton.TabIndex = 0;
            this.cancelChangeButton.Text = "Cancel";
            this.cancelChangeButton.UseVisualStyleBackColor = true;
            this.cancelChangeButton.Visible = false;
            this.cancelChangeButton.Click += new System.EventHandler(this.cancelChangeButton_Click);
            // 
            // acceptChangeButton
            // 
            this.acceptChangeButton.Location = new System.Drawing.Point(272, 3);
            this.acceptChangeButton.Name = "acceptChangeButton";
            this.acceptChangeButton.Size = new System.Drawing.Size(75, 23);
            this.acceptChangeButton.TabIndex = 1;
            this.acceptChangeButton.Text = "Accept";
            this.acceptChangeButton.UseVisualStyleBackColor = true;
            this.acceptChangeButton.Visible = false;
            this.acceptChangeButton.Click += new System.EventHandler(this.acceptChangeButton_Click);
            // 
            // modifyButton
            // 
            this.modifyButton.Location = new System.Drawing.Point(191, 3);
            this.modifyButton.Name = "modifyButton";
            this.modifyButton.Size = new System.Drawing.Size(75, 23);
            this.modifyButton.TabIndex = 2;
            this.modifyButton.Text = "Modify";
            this.modifyButton.UseVisualStyleBackColor = true;
            this.modifyButton.Click += new System.EventHandler(this.modifyButton_Click);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(431, 325);
            this.panel1.TabIndex = 2;
            // 
            // DataDetailViewer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.flowLayoutPanel);
            this.Name = "DataDetailViewer";
            this.Size = new System.Drawing.Size(431, 356);
            this.flowLayoutPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel;
        private System.Windows.Forms.Button cancelChangeButton;
        private System.Windows.Forms.Button acceptChangeButton;
        private System.Windows.Forms.Button modifyButton;
        protected System.Windows.Forms.Panel panel1;
    }
}
