/*
 * Base dialog form: white content panel above bottom button panels.
 */
using System.Windows.Forms;

namespace Zendedex.UI.Forms
{
    public partial class VistaStyledDialogBase : Form
    {
        public VistaStyledDialogBase()
        {
            InitializeComponent();
        }
    }
}
