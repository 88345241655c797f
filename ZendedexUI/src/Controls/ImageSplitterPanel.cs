using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;

namespace Zendedex.UI.Controls
{
    /// <summary>
    /// Splitter panel which has a image on it
    /// </summary>
    public partial class ImageSplitterPanel : UserControl
    {
        /// <summary>
        /// Selects which panel collapses. Any value other than Panel1 or Panel2 makes toggling do
        /// nothing.
        /// </summary>
        SplitterPanel _detailedPanel;

        Size detailedPanelExpandedSize;

        bool detailedPanelExpanded;

        #region constructors

        /// <summary>
        /// default constructor
        /// </summary>
        public ImageSplitterPanel()
        {
            InitializeComponent();
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the panel above the splitter
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel Panel1
        {
            get
            {
                return panel1;
            }
        }

        /// <summary>
        /// Gets the panel below the splitter
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Panel Panel2
        {
            get
            {
                return panel2;
            }
        }

        public bool DetailedPanelExpanded
        {
            get
            {
                return detailedPanelExpanded;
            }
            protected set
            {
                detailedPanelExpanded = value;
            }
        }
        /// <summary>
        /// Gets or sets the background image for the splitter.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public Image SplitterBackgroundImage
        {
            get { return splitter.BackgroundImage; }
            set { splitter.BackgroundImage = value; }
        }

        /// <summary>
        /// Gets or sets the background image layout for the splitter.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public ImageLayout SplitterBackgroundImageLayout
        {
            get { return splitter.BackgroundImageLayout; }
            set { splitter.BackgroundImageLayout = value; }
        }
        /// <summary>
        /// Gets or sets the foreground color of the splitter.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public Color SplitterForeColor
        {
            get { return splitter.ForeColor; }
            set { splitter.ForeColor = value; }
        }

        /// <summary>
        /// Gets or sets the background color of the splitter.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public Color SplitterBackColor
        {
            get { return splitter.BackColor; }
            set { splitter.BackColor = value; }
        }

        /// <summary>
        /// Gets or sets the height of the splitter.
        /// </summary>
        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public int SplitterHeight
        {
            get { return splitter.Height; }
            set { splitter.Height = value; }
        }

        /// <summary>
        /// Gets or sets the target splitter panel.
        /// </summary>
        public SplitterPanel DetailedPanel
        {
            get
            {
                return _detailedPanel;
            }
            set
            {
                _detailedPanel = value;
            }
        }
        #endregion

        /// <summary>
        /// Toggles the visibility of the detailed panel
        /// </summary>
        public void ToggleDetailedPanel()
        {
            // Marshals to the UI thread, because a splitter click runs the toggle on a thread-pool
            // thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(ToggleDetailedPanel));
                return;
            }
            Panel panel = null;
            switch (DetailedPanel)
            {
                case SplitterPanel.Panel1:
                    panel = panel1;
                    break;
                case SplitterPanel.Panel2:
                    panel = panel2;
                    break;
                default:
                    return;
            }
            if (DetailedPanelExpanded)
            {
                // Its size is kept: under Mono a click on the splitter sizes the hidden panel
                // down to nothing, and it would then open out of sight.
                detailedPanelExpandedSize = panel.Size;
                panel.Visible = false;
            }
            else
            {
                panel.Size = detailedPanelExpandedSize;
                panel.Visible = true;
            }
            // The flag is flipped after the visibility change so that it always matches what is
            // shown.
            DetailedPanelExpanded = !DetailedPanelExpanded;
        }

        public void EnsureDetailedPanelVisible()
        {
            if(!DetailedPanelExpanded)
            {
                ToggleDetailedPanel();
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            detailedPanelExpandedSize = panel1.Size;
            DetailedPanelExpanded = panel1.Size.Height != 0;
            // At run time a panel that starts expanded is collapsed. In the designer it stays as
            // laid out.
            if (DetailedPanelExpanded && !DesignMode)
            {
                ToggleDetailedPanel();
            }
        }

        private void splitter_Click(object sender, EventArgs e)
        {
            // Runs the toggle off the UI thread. Invoke then blocks that pool thread until the UI
            // thread has finished the toggle.
            System.Threading.ThreadPool.QueueUserWorkItem((obj) =>
            {
                ToggleDetailedPanel();
            }
            );
        }
    }
}
