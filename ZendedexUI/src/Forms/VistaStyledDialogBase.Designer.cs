namespace Zendedex.UI.Forms
{
    partial class VistaStyledDialogBase
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        protected System.Windows.Forms.Panel contentPanel;
        protected Zendedex.UI.Controls.InheritableFlowLayoutPanel buttonPanel;
        protected Controls.InheritableFlowLayoutPanel leftButtonPanel;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.buttonPanel = new Zendedex.UI.Controls.InheritableFlowLayoutPanel();
            this.leftButtonPanel = new Zendedex.UI.Controls.InheritableFlowLayoutPanel();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 109);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(305, 1);
            this.label1.TabIndex = 2;
            // 
            // contentPanel
            // 
            this.contentPanel.AutoSize = true;
            this.contentPanel.BackColor = System.Drawing.Color.White;
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "contentPanel";
            this.contentPanel.Size = new System.Drawing.Size(305, 109);
            this.contentPanel.TabIndex = 3;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.buttonPanel);
            this.panel1.Controls.Add(this.leftButtonPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 110);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(305, 40);
            this.panel1.TabIndex = 2;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.buttonPanel.Location = new System.Drawing.Point(67, 0);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.buttonPanel.Size = new System.Drawing.Size(238, 40);
            this.buttonPanel.TabIndex = 0;
            // 
            // leftButtonPanel
            // 
            this.leftButtonPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.leftButtonPanel.Location = new System.Drawing.Point(0, 0);
            this.leftButtonPanel.Name = "leftButtonPanel";
            this.leftButtonPanel.Padding = new System.Windows.Forms.Padding(0, 7, 0, 0);
            this.leftButtonPanel.Size = new System.Drawing.Size(67, 40);
            this.leftButtonPanel.TabIndex = 1;
            // 
            // VistaStyledDialogBase
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(305, 150);
            this.Controls.Add(this.contentPanel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panel1);
            this.Name = "VistaStyledDialogBase";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
