/*
 * Always-on-top tool window that paints the 256 byte colours from exTools.ConvertByteToColor as a
 * 16 by 16 grid and posts the index of a clicked cell to the window in mainformHandle. When the
 * user closes it, the form hides instead, so it can be shown again. On load it takes its position
 * from the registry and its title from Program.myLanguage.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Utility;

namespace EzDisplay
{
    public class myColorSelector : Form
    {
        private const int CellSize = 16;

        public IntPtr mainformHandle;

        public myColorSelector()
        {
            InitializeComponent();
        }

        public void UpdateTitle()
        {
            switch (Program.myLanguage)
            {
                case "zh-CN":
                    this.Text = "颜色";
                    break;
                case "zh-TW":
                    this.Text = "顏色";
                    break;
                default:
                    this.Text = "Colors";
                    break;
            }
        }

        private void myColorSelector_Load(object sender, EventArgs e)
        {
            // 900 and 100 are used while no position is stored under CONFIG.
            this.Left = Program.myRegistry.GetInt("CONFIG", "COLORBOXPOSX", 900);
            this.Top = Program.myRegistry.GetInt("CONFIG", "COLORBOXPOSY", 100);
            UpdateTitle();
        }

        private void myColorSelector_Paint(object sender, PaintEventArgs e)
        {
            for (int i = 0; i < 256; i++)
            {
                using (SolidBrush b = new SolidBrush(exTools.ConvertByteToColor((byte)i)))
                {
                    // Cell i sits at column i % 16 and row i / 16, so i = 37 is drawn at 80,32. It
                    // is one pixel short each way, so the black back colour shows as grid lines.
                    e.Graphics.FillRectangle(b, (i % 16) * CellSize, (i / 16) * CellSize, CellSize - 1, CellSize - 1);
                }
            }
        }

        private void myColorSelector_MouseClick(object sender, MouseEventArgs e)
        {
            // This is the inverse of the Paint layout: a click at 40,20 is row 1, column 2, so it
            // posts index 18.
            WinAPI.USER.PostMessage(mainformHandle, 0xF010, (e.Y / CellSize) * 16 + e.X / CellSize, 0);
        }

        private void myColorSelector_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // myColorSelector
            // 
            this.BackColor = System.Drawing.Color.Black;
            this.ClientSize = new System.Drawing.Size(16 * CellSize - 1, 16 * CellSize - 1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "myColorSelector";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Colors";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.myColorSelector_FormClosing);
            this.Load += new System.EventHandler(this.myColorSelector_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.myColorSelector_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.myColorSelector_MouseClick);
            this.ResumeLayout(false);
        }
    }
}
