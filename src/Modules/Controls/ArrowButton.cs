/*
 * Draws an arrow-shaped button that can be turned to any angle and is filled with a gradient that
 * depends on its state. Setting Rotation or ArrowEnabled repaints it, and mouse enter and leave
 * switch a hover flag and repaint. OnPaint builds the arrow in the client box, rotates it about
 * the centre and fills it with the disabled, hover or normal colours.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ArrowButton
{
    public class ArrowButton : Control
    {
        private int _Rotation;
        private bool _ArrowEnabled = true;
        private bool _Hover;

        public Color NormalStartColor { get; set; } = Color.DimGray;
        public Color NormalEndColor { get; set; } = Color.DarkGray;
        public Color HoverStartColor { get; set; } = Color.WhiteSmoke;
        public Color HoverEndColor { get; set; } = Color.Blue;

        /// <summary>
        /// Degrees, as passed to Matrix.RotateAt: 0 points up and positive values turn clockwise on
        /// screen.
        /// </summary>
        public int Rotation
        {
            get { return _Rotation; }
            set { _Rotation = value; Invalidate(); }
        }

        public bool ArrowEnabled
        {
            get { return _ArrowEnabled; }
            set { _ArrowEnabled = value; Invalidate(); }
        }

        public ArrowButton()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer |
                ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint, true);
            BackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            float w = Width, h = Height;
            // Seven points with the tip at top centre. The head spans the full width down to half
            // height, and the shaft spans the middle 40 percent down to the bottom. For example, a
            // 20 by 30 control gives the tip at (10,0) and a shaft from x 6 to 14, running from y
            // 15 to 30.
            PointF[] arrow =
            {
                new PointF(w / 2, 0), new PointF(w, h / 2), new PointF(w * 0.7f, h / 2),
                new PointF(w * 0.7f, h), new PointF(w * 0.3f, h), new PointF(w * 0.3f, h / 2), new PointF(0, h / 2)
            };

            using (GraphicsPath path = new GraphicsPath())
            using (Matrix turn = new Matrix())
            {
                path.AddPolygon(arrow);
                // The rotated shape keeps the same clip bounds, so on a non-square control a 90
                // degree turn cuts off the arrow's ends.
                turn.RotateAt(_Rotation, new PointF(w / 2, h / 2));
                path.Transform(turn);

                Color start = !_ArrowEnabled ? Color.LightGray : _Hover ? HoverStartColor : NormalStartColor;
                Color end = !_ArrowEnabled ? Color.Gray : _Hover ? HoverEndColor : NormalEndColor;
                // The angle follows the rotation, so the start colour stays at the tip and the end
                // colour at the tail.
                using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, start, end, _Rotation + 90))
                {
                    e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    e.Graphics.FillPath(brush, path);
                }
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            _Hover = true;
            Invalidate();
            base.OnMouseEnter(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            _Hover = false;
            Invalidate();
            base.OnMouseLeave(e);
        }

        protected override void OnClick(EventArgs e)
        {
            // Click handlers do not run while the arrow is disabled, but the control itself stays
            // enabled and still repaints on hover.
            if (_ArrowEnabled)
                base.OnClick(e);
        }
    }
}
