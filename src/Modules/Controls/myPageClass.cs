using System;
using System.Windows.Forms;

namespace Utility
{
    public class myPageClass : TabPage
    {
        public delegate void dgOnPaint(PaintEventArgs e);

        public event dgOnPaint xc_CallByOnPaint;

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            xc_CallByOnPaint?.Invoke(e);
        }

        // Mono's Refresh() of the form invalidates its direct children only: repaint with the tab control.
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            if (Parent != null)
                Parent.Invalidated += delegate { Invalidate(); };
        }
    }
}
