/*
 * A modal dialog for editing MQTT connection settings. The caller fills the four public fields,
 * shows the form and reads them back after OK. Each showing copies the fields into the controls,
 * and only OK copies them back, so Cancel leaves the fields as they were.
 */
using System;
using System.Windows.Forms;

namespace EzDisplay
{
    public class FormGetMqtt : Form
    {
        public string txtMqttIP;
        public int iMqttPort;
        public string txtID;
        public string txtSSID;

        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox textBox_Server;
        private NumericUpDown numericUpDown_Port;
        private TextBox textBox_ID;
        private TextBox textBox_SSID;
        private Button button_OK;
        private Button button_Cancel;

        public FormGetMqtt()
        {
            InitializeComponent();
        }

        private void FormGetMqtt_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                textBox_Server.Text = txtMqttIP;
                // NumericUpDown throws on a value outside 1 to 65535, so iMqttPort must be in that
                // range before the form is shown; its default of 0 is not.
                numericUpDown_Port.Value = iMqttPort;
                textBox_ID.Text = txtID;
                textBox_SSID.Text = txtSSID;
            }
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            txtMqttIP = textBox_Server.Text;
            iMqttPort = (int)numericUpDown_Port.Value;
            txtID = textBox_ID.Text;
            txtSSID = textBox_SSID.Text;
        }

        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.textBox_Server = new System.Windows.Forms.TextBox();
            this.numericUpDown_Port = new System.Windows.Forms.NumericUpDown();
            this.textBox_ID = new System.Windows.Forms.TextBox();
            this.textBox_SSID = new System.Windows.Forms.TextBox();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Text = "Broker";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 45);
            this.label2.Name = "label2";
            this.label2.Text = "Port";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 75);
            this.label3.Name = "label3";
            this.label3.Text = "Client ID";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 105);
            this.label4.Name = "label4";
            this.label4.Text = "SSID";
            // 
            // textBox_Server
            // 
            this.textBox_Server.Location = new System.Drawing.Point(90, 12);
            this.textBox_Server.Name = "textBox_Server";
            this.textBox_Server.Size = new System.Drawing.Size(180, 22);
            this.textBox_Server.TabIndex = 0;
            // 
            // numericUpDown_Port
            // 
            this.numericUpDown_Port.Location = new System.Drawing.Point(90, 42);
            this.numericUpDown_Port.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.numericUpDown_Port.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDown_Port.Name = "numericUpDown_Port";
            this.numericUpDown_Port.Size = new System.Drawing.Size(80, 22);
            this.numericUpDown_Port.TabIndex = 1;
            // 
            // textBox_ID
            // 
            this.textBox_ID.Location = new System.Drawing.Point(90, 72);
            this.textBox_ID.Name = "textBox_ID";
            this.textBox_ID.Size = new System.Drawing.Size(180, 22);
            this.textBox_ID.TabIndex = 2;
            // 
            // textBox_SSID
            // 
            this.textBox_SSID.Location = new System.Drawing.Point(90, 102);
            this.textBox_SSID.Name = "textBox_SSID";
            this.textBox_SSID.Size = new System.Drawing.Size(180, 22);
            this.textBox_SSID.TabIndex = 3;
            // 
            // button_OK
            // 
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(114, 138);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 4;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(195, 138);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 25);
            this.button_Cancel.TabIndex = 5;
            this.button_Cancel.Text = "Cancel";
            // 
            // FormGetMqtt
            // 
            this.AcceptButton = this.button_OK;
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(282, 175);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.textBox_Server);
            this.Controls.Add(this.numericUpDown_Port);
            this.Controls.Add(this.textBox_ID);
            this.Controls.Add(this.textBox_SSID);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormGetMqtt";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "MQTT Connection";
            this.VisibleChanged += new System.EventHandler(this.FormGetMqtt_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDown_Port)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
