/*
 * Event data that carries a name, checked by Guard when constructed, and a NewControl slot that an
 * event handler can fill with a control for the raiser to read back afterwards.
 */
using System;
using System.Windows.Forms;
using Zendedex.Utilities;

namespace Zendedex.UI.Components
{
    public class CreateControlEventArgs : EventArgs
    {

        private string _name;
        private Control _newControl;
        public CreateControlEventArgs(string name)
        {
            Guard.ThrowIfArgumentEmptyOrNull("name", name);
            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }

        public Control NewControl
        {
            set { _newControl = value; }
            get { return _newControl; }
        }
    }
}
