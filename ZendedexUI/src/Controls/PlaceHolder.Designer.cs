using System.Drawing;

namespace Zendedex.UI.Controls
{
    partial class PlaceHolder
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label messageLabel;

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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponent()
        {
            this.messageLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // messageLabel
            // 
            this.messageLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.messageLabel.Location = new Point(0, 0);
            this.messageLabel.Name = "messageLabel";
            this.messageLabel.Size = new Size(17, 14);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.Text = "Message Here";
            this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // PlaceHolder
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.messageLabel);
            this.Name = "PlaceHolder";
            this.Size = new Size(17, 14);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
