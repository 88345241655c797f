using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    [Designer(typeof(ImageSplitterPanelDesigner))]
    partial class ImageSplitterPanel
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
            this.splitter = new Zendedex.UI.Controls.ImageSplitter();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // splitter
            // 
            this.splitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.splitter.Location = new System.Drawing.Point(0, 386);
            this.splitter.Name = "splitter";
            this.splitter.Size = new System.Drawing.Size(620, 3);
            this.splitter.TabIndex = 1;
            this.splitter.TabStop = false;
            this.splitter.Click += new System.EventHandler(this.splitter_Click);
            // 
            // panel2
            // 
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 389);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(620, 100);
            this.panel2.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(620, 386);
            this.panel1.TabIndex = 2;
            // 
            // ImageSplitterPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.splitter);
            this.Controls.Add(this.panel2);
            this.Name = "ImageSplitterPanel";
            this.Size = new System.Drawing.Size(620, 489);
            this.ResumeLayout(false);

        }

        #endregion

        private ImageSplitter splitter;
        private Panel panel1;
        private Panel panel2;
    }
}
