using System;
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    /// <summary>
    /// Event data holding one boolean, set once in the constructor and exposed read-only through
    /// Checked.
    /// </summary>
    public class DataGridViewCheckBoxHeaderCellEventArgs : EventArgs
    {

        private bool _checked;

        public DataGridViewCheckBoxHeaderCellEventArgs(bool bChecked) 
        {
            _checked = bChecked;
        }

        public bool Checked
        {
            get
            {
                return _checked;
            }
        }
    }
}
