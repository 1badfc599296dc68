/*
 * Modal dialog that asks for an address and a port, and enables OK only while the address parses
 * and the port is a whole number from 1 to 65535; OK copies both into the public fields before its
 * DialogResult closes the form.
 */
using System;
using System.Net;
using System.Windows.Forms;

namespace EzDisplay
{
    public class FormGetIP : Form
    {
        public string txtIPAddress;
        public int iPortNum;

        private Label label1;
        private Label label2;
        private TextBox textBox_IP;
        private TextBox textBox_Port;
        private Button button_OK;
        private Button button_Cancel;

        public FormGetIP()
        {
            InitializeComponent();
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            int port;
            IPAddress ip;
            button_OK.Enabled = IPAddress.TryParse(textBox_IP.Text, out ip)
                && int.TryParse(textBox_Port.Text, out port) && port >= 1 && port <= IPEndPoint.MaxPort;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            txtIPAddress = textBox_IP.Text;
            // Parse does not fail here, because OK is enabled only after this port text passed the
            // check in textBox_TextChanged.
            iPortNum = int.Parse(textBox_Port.Text);
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.textBox_IP = new System.Windows.Forms.TextBox();
            this.textBox_Port = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "IP Address";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Text = "Port";
            // 
            // textBox_IP
            // 
            this.textBox_IP.Location = new System.Drawing.Point(90, 12);
            this.textBox_IP.Name = "textBox_IP";
            this.textBox_IP.Size = new System.Drawing.Size(150, 22);
            this.textBox_IP.TabIndex = 0;
            this.textBox_IP.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // textBox_Port
            // 
            this.textBox_Port.Location = new System.Drawing.Point(90, 42);
            this.textBox_Port.Name = "textBox_Port";
            this.textBox_Port.Size = new System.Drawing.Size(70, 22);
            this.textBox_Port.TabIndex = 1;
            this.textBox_Port.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Enabled = false;
            this.button_OK.Location = new System.Drawing.Point(84, 78);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 2;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(165, 78);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 25);
            this.button_Cancel.TabIndex = 3;
            this.button_Cancel.Text = "Cancel";
            // 
            // FormGetIP
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(252, 115);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox_IP);
            this.Controls.Add(this.textBox_Port);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetIP";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "TCP / IP Connection";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
