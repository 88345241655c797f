/*
 * Designer that lets controls be placed into, and designed within, both child panels of an
 * ImageSplitterPanel.
 */
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace Zendedex.UI.Controls
{
    class ImageSplitterPanelDesigner : ControlDesigner
    {
        public override void Initialize(IComponent comp)
        {
            base.Initialize(comp);

            ImageSplitterPanel panel = (ImageSplitterPanel)comp;

            EnableDesignMode(panel.Panel1, "Panel1");
            EnableDesignMode(panel.Panel2, "Panel2");
        }
    }
}
