/*
 * Shows a byte array as text in a read-only, fixed-width, scrolling text box. The caller sets
 * dataPtr and dataType, then calls DoDisplay, which picks one of three exTools formatters.
 */
using System;
using System.Windows.Forms;
using Utility;

namespace EzDisplay
{
    public class FormContent : Form
    {
        public byte[] dataPtr;
        public int dataType;

        private TextBox textBox_Content;

        public FormContent()
        {
            InitializeComponent();
        }

        public void DoDisplay()
        {
            // Any dataType other than 0, 1 or 2 leaves the text box unchanged.
            switch (dataType)
            {
                case 0:
                    textBox_Content.Text = exTools.fGetCArrayString(dataPtr);
                    break;
                case 1:
                    textBox_Content.Text = exTools.fGetPython1ArrayString(dataPtr);
                    break;
                case 2:
                    textBox_Content.Text = exTools.fGetPython2ArrayString(dataPtr);
                    break;
            }
        }

        private void InitializeComponent()
        {
            this.textBox_Content = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // textBox_Content
            // 
            this.textBox_Content.Dock = System.Windows.Forms.DockStyle.Fill;
            this.textBox_Content.Font = new System.Drawing.Font("Courier New", 9F);
            this.textBox_Content.Multiline = true;
            this.textBox_Content.Name = "textBox_Content";
            this.textBox_Content.ReadOnly = true;
            this.textBox_Content.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBox_Content.TabIndex = 0;
            // 
            // FormContent
            // 
            this.ClientSize = new System.Drawing.Size(640, 400);
            this.Controls.Add(this.textBox_Content);
            this.Name = "FormContent";
            this.Text = "Content";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
