/*
 * A component that creates its own child container in InitializeComponent and disposes it when
 * disposed with disposing true; the second constructor first registers it in a given container,
 * which then disposes it along with that container's other components.
 */
using System.Windows.Forms;
using System.ComponentModel;
using Zendedex.UI.Controls;

namespace Zendedex.UI.Controls
{
    public class DataGridViewCheckboxWatcher : Component
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        public DataGridViewCheckboxWatcher()
        {
            InitializeComponent();
        }

        public DataGridViewCheckboxWatcher(IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }
    }
}
