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
    }
}
