using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace EzDisplay
{
    // A Details ListView that holds one control per cell and keeps it over its sub-item.
    public class ListViewEx : ListView
    {
        private class EmbeddedControl
        {
            public Control Control;
            public int Column;
            public ListViewItem Item;
        }

        private readonly List<EmbeddedControl> _EmbeddedControls = new List<EmbeddedControl>();

        // Mono draws the items on a child control of its own, which would cover the cells' controls: they go onto it.
        private Control Host => typeof(ListView).GetField("item_control", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as Control ?? this;

        public ListViewEx()
        {
            // rows tall enough for a TextBox or a Button
            SmallImageList = new ImageList { ImageSize = new Size(1, 22) };
            ColumnWidthChanged += delegate { PlaceControls(); };
            Resize += delegate { PlaceControls(); };

            // Mono's ListView scrolls by scroll bars of its own and sends no WM_HSCROLL / WM_VSCROLL.
            foreach (string name in new[] { "h_scroll", "v_scroll" })
            {
                ScrollBar bar = typeof(ListView).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(this) as ScrollBar;
                if (bar != null)
                    bar.ValueChanged += delegate { PlaceControls(); };
            }
        }

        public void AddEmbeddedControl(Control control, int column, int row)
        {
            // Items[row] throws when the row is out of range. The control follows that item, not
            // the row number, when items move.
            _EmbeddedControls.Add(new EmbeddedControl { Control = control, Column = column, Item = Items[row] });
            Host.Controls.Add(control);
            control.BringToFront();
            PlaceControls();
        }

        public void RemoveEmbeddedControl(Control control)
        {
            _EmbeddedControls.RemoveAll(ec => ec.Control == control);
            Host.Controls.Remove(control);
            // The control is disposed here, so the caller must not reuse it.
            control.Dispose();
        }

        public Control GetEmbeddedControl(int column, int row)
        {
            // Item.Index is read at lookup time, so the search follows the item's current
            // position. An item taken out of the list has index -1 and is never found.
            EmbeddedControl found = _EmbeddedControls.Find(ec => ec.Column == column && ec.Item.Index == row);
            return found == null ? null : found.Control;
        }

        private void PlaceControls()
        {
            foreach (EmbeddedControl ec in _EmbeddedControls)
            {
                // The item has left this list, so its control is hidden instead of being left at
                // stale bounds.
                if (ec.Item.ListView != this)
                {
                    ec.Control.Visible = false;
                    continue;
                }
                Rectangle row = ec.Item.Bounds;
                int x = row.X;
                // The widths of the earlier columns are added to the row's left edge.
                for (int i = 0; i < ec.Column; i++)
                    x += Columns[i].Width;

                // item bounds are in the list view's coordinates: only Mono's item control lies away from their origin
                Point origin = Host == this ? Point.Empty : Host.Location;
                ec.Control.Bounds = new Rectangle(x - origin.X, row.Y - origin.Y, Columns[ec.Column].Width, row.Height);
                // Rows scrolled above the top item are hidden so their controls don't sit over the
                // header.
                ec.Control.Visible = TopItem != null && ec.Item.Index >= TopItem.Index;
            }
        }

        protected override void WndProc(ref Message m)
        {
            // This runs after base handling so the item bounds already reflect the paint, scroll
            // or wheel (WM_PAINT, WM_HSCROLL, WM_VSCROLL, WM_MOUSEWHEEL).
            base.WndProc(ref m);
            if (m.Msg == 0x000F || m.Msg == 0x0114 || m.Msg == 0x0115 || m.Msg == 0x020A)
                PlaceControls();
        }
    }
}
