// Stand-in for the DevExpress XtraLayout controls (commercial, not served here): a panel that
// places each item's control beside its caption, with only the members this project calls.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : Panel, ISupportInitialize
    {
        public LayoutControlGroup Root { get; set; }

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            if (this.Root == null)
                return;
            // Only the direct items of Root are placed, each control shifted right by its TextSize
            // width; items inside nested groups are neither placed nor captioned here, unlike the
            // DevExpress layout.
            foreach (BaseLayoutItem item in this.Root.Items)
            {
                LayoutControlItem controlItem = item as LayoutControlItem;
                if (controlItem?.Control != null)
                    controlItem.Control.SetBounds(item.Location.X + controlItem.TextSize.Width, item.Location.Y,
                                                  item.Size.Width - controlItem.TextSize.Width, controlItem.Control.Height);
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.Root == null)
                return;
            foreach (BaseLayoutItem item in this.Root.Items)
                if (item is LayoutControlItem controlItem)
                    TextRenderer.DrawText(e.Graphics, controlItem.Text, this.Font, item.Location, this.ForeColor);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class BaseLayoutItem : Component, ISupportInitialize
    {
        public Point Location { get; set; }
        public string Name { get; set; }
        public Size Size { get; set; }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : BaseLayoutItem
    {
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
        public List<BaseLayoutItem> Items { get; } = new List<BaseLayoutItem>();
        public bool TextVisible { get; set; }
    }

    public class LayoutControlItem : BaseLayoutItem
    {
        public Control Control { get; set; }
        public string Text { get; set; }
        public Size TextSize { get; set; }
    }
}
