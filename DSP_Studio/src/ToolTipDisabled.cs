/*
 * A ToolTip subclass that adds only a designer component container to the base ToolTip behaviour.
 * The container constructor registers it with its owner, so it is disposed together with that
 * owner.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace DSP_Studio
{
    public class ToolTipDisabled : ToolTip
    {
        private System.ComponentModel.IContainer components;

        public ToolTipDisabled()
        {
            InitializeComponent();
        }

        public ToolTipDisabled(IContainer container)
        {
            // Adding to the owner's container means disposing the owner also disposes this
            // tooltip.
            container.Add(this);
            InitializeComponent();
        }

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
            components = new System.ComponentModel.Container();
        }
    }
}
