/*
 * A FlowLayoutPanel that adds no behaviour but uses the panel designer at design time.
 */
using System.Windows.Forms;
using System.ComponentModel;

namespace Zendedex.UI.Controls
{
    [Designer("System.Windows.Forms.Design.PanelDesigner, System.Design")]
    public class InheritableFlowLayoutPanel : FlowLayoutPanel
    {
    }
}
