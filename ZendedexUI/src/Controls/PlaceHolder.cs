/*
 * User control showing a centered message on a label that fills it.
 */
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    public partial class PlaceHolder : UserControl
    {
        #region Constructors
        /// <summary>
        /// Chains to the parameterless constructor so the label exists before Message is set.
        /// </summary>
        public PlaceHolder(string message) : this()
        {
            Message = message;
        }

        public PlaceHolder()
        {
            InitializeComponent();
        }
        #endregion

        #region Methods

        /// <summary>
        /// Reads and writes the label's text directly.
        /// </summary>
        public string Message
        {
            get
            {
                return messageLabel.Text;
            }
            set
            {
                messageLabel.Text = value;
            }
        }
        #endregion
    }
}
