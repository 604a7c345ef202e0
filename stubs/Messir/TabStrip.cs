// Stand-in for Messir.Windows.Forms.TabStrip / TabStripButton, the outside tab-strip control of
// DSP Studio's MainForm, which these machines lack. Written from its callers: a ToolStrip whose
// TabStripButtons act as tabs (a click selects one, the selected one is checked and drawn with
// its selected colour and font).
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Messir.Windows.Forms
{
    public class TabStrip : ToolStrip
    {
        private TabStripButton selected;

        public bool FlipButtons { get; set; }

        public bool UseVisualStyles { get; set; }

        // The tabs are drawn by their Paint handlers (MainForm), which Mono runs before the
        // renderer draws the button: the renderer leaves the tabs' background and text alone.
        private class TabRenderer : ToolStripProfessionalRenderer
        {
            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                if (!(e.Item is TabStripButton)) base.OnRenderButtonBackground(e);
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                if (!(e.Item is TabStripButton)) base.OnRenderItemText(e);
            }
        }

        public TabStrip()
        {
            Renderer = new TabRenderer();
        }

        public ToolStripRenderMode RenderStyle { get; set; }

        public TabStripButton SelectedTab
        {
            get { return selected; }
            set
            {
                selected = value;
                foreach (ToolStripItem item in Items)
                {
                    var b = item as TabStripButton;
                    if (b != null)
                        b.IsSelected = b == value;
                }
                Invalidate();
            }
        }

        protected override void OnItemClicked(ToolStripItemClickedEventArgs e)
        {
            var b = e.ClickedItem as TabStripButton;
            if (b != null)
                SelectedTab = b;
            base.OnItemClicked(e);
        }
    }

    public class TabStripButton : ToolStripButton
    {
        private bool isSelected;

        public Color HotTextColor { get; set; }

        public Color SelectedTextColor { get; set; }

        public Font SelectedFont { get; set; }

        // MainForm sets the width of a user tab in its Paint handler; Mono's setter repaints even
        // when the width is unchanged, which would paint the tab over and over. A new width lays
        // the strip out again, so the tabs after it move and the whole tab takes clicks.
        public new int Width
        {
            get { return base.Width; }
            set { if (base.Width != value) { base.Width = value; if (Owner != null) Owner.PerformLayout(); } }
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                isSelected = value;
                Checked = value;
                Invalidate();
            }
        }

        public override Color ForeColor
        {
            get
            {
                if (isSelected && !SelectedTextColor.IsEmpty)
                    return SelectedTextColor;
                if (Selected && !HotTextColor.IsEmpty)
                    return HotTextColor;
                return base.ForeColor;
            }
            set { base.ForeColor = value; }
        }

        public override Font Font
        {
            get { return isSelected && SelectedFont != null ? SelectedFont : base.Font; }
            set { base.Font = value; }
        }
    }
}
