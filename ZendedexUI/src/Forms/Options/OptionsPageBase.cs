using System.ComponentModel;
using System.Windows.Forms;

namespace Zendedex.UI.Forms.Options
{
    /// <summary>
    /// Options界面中各个PageBase的基类
    /// </summary>
    public class OptionsPageBase : UserControl
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// OptionsForm labels tree nodes from descriptor info, not from Title.
        /// </summary>
        private string _displayName;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "BasePage";
            this.Size = new System.Drawing.Size(340, 295);
            this.ResumeLayout(false);
        }

        public OptionsPageBase()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the title of this page
        /// </summary>
        public string Title
        {
            get
            {
                return _displayName;
            }
            set
            {
                _displayName = value;
            }
        }

        /// <summary>
        /// 刷新页面
        /// </summary>
        public virtual void RefreshOptions()
        { }

        /// <summary>
        /// 取消页面上的改动
        /// </summary>
        public virtual void CancelChanges()
        {
            // The default cancel reverts by re-reading values through RefreshOptions. OptionsForm
            // also calls RefreshOptions when it first makes the page and after a reset.
            RefreshOptions();
        }

        /// <summary>
        /// 应用页面上的改动
        /// </summary>
        /// <returns>改动已应用</returns>
        public virtual bool ApplyChanges()
        {
            // OptionsForm treats true as "needs a restart" and shows a notice after applying all
            // pages. The default reports no restart.
            return false;
        }

    }
}
