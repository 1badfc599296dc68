/*
 * Edits FormMain.ResolutionMatrix in a grid, with one row of eleven columns per resolutionset. The
 * constructor loads the rows from the shared list. Add and Remove change only the grid. OK
 * converts every row back, replaces the shared list and sets bModified, while Cancel leaves the
 * list untouched.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Utility;

namespace EzDisplay
{
    public class FormResCfg : Form
    {
        public bool bModified;

        private DataGridView dataGridView_Res;
        private Button button_Add;
        private Button button_Remove;
        private Button button_OK;
        private Button button_Cancel;

        public FormResCfg()
        {
            InitializeComponent();

            foreach (resolutionset r in FormMain.ResolutionMatrix)
                dataGridView_Res.Rows.Add(r.Width, r.Height, r.GridSize, r.PosX, r.PosY, r.bUsePicBox,
                    r.PicBoxX, r.PicBoxY, r.bUseScrollBar, r.ScrollX, r.ScrollY);
        }

        /// <summary>
        /// Cells are read by index, so their order must match both the column order built in
        /// InitializeComponent and the resolutionset constructor's argument order.
        /// </summary>
        private object[] RowValues(DataGridViewRow row)
        {
            object[] v = new object[row.Cells.Count];
            for (int i = 0; i < v.Length; i++)
                v[i] = row.Cells[i].Value;
            return v;
        }

        private void button_Add_Click(object sender, EventArgs e)
        {
            if (dataGridView_Res.CurrentRow != null)
            {
                // The copy is appended at the end of the grid, not after its source row, and then
                // becomes the current row.
                int i = dataGridView_Res.Rows.Add(RowValues(dataGridView_Res.CurrentRow));
                dataGridView_Res.CurrentCell = dataGridView_Res.Rows[i].Cells[0];
                dataGridView_Res.Focus();
            }
        }

        private void button_Remove_Click(object sender, EventArgs e)
        {
            if (dataGridView_Res.CurrentRow != null)
                dataGridView_Res.Rows.Remove(dataGridView_Res.CurrentRow);
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            // Commits a cell that is still being edited, so that its value is read below.
            dataGridView_Res.EndEdit();
            List<resolutionset> list = new List<resolutionset>();
            foreach (DataGridViewRow row in dataGridView_Res.Rows)
            {
                object[] v = RowValues(row);
                // A cell left null converts to 0 or false. A grid with no rows yields an empty
                // list.
                list.Add(new resolutionset(Convert.ToInt32(v[0]), Convert.ToInt32(v[1]),
                    Convert.ToByte(v[2]), Convert.ToInt32(v[3]), Convert.ToInt32(v[4]), Convert.ToBoolean(v[5]),
                    Convert.ToInt32(v[6]), Convert.ToInt32(v[7]), Convert.ToBoolean(v[8]),
                    Convert.ToInt32(v[9]), Convert.ToInt32(v[10])));
            }
            FormMain.ResolutionMatrix = list;
            bModified = true;
        }

        private void InitializeComponent()
        {
            this.dataGridView_Res = new System.Windows.Forms.DataGridView();
            this.button_Add = new System.Windows.Forms.Button();
            this.button_Remove = new System.Windows.Forms.Button();
            this.button_OK = new System.Windows.Forms.Button();
            this.button_Cancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Res)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView_Res
            // 
            foreach (string name in new string[] { "Width", "Height", "GridSize", "PosX", "PosY", "UsePicBox",
                "PicBoxX", "PicBoxY", "UseScrollBar", "ScrollX", "ScrollY" })
            {
                DataGridViewColumn col = name.StartsWith("Use") ?
                    (DataGridViewColumn)new DataGridViewCheckBoxColumn() : new DataGridViewTextBoxColumn();
                col.HeaderText = col.Name = name;
                col.ValueType = name.StartsWith("Use") ? typeof(bool) : name == "GridSize" ? typeof(byte) : typeof(int);
                col.Width = 78;
                this.dataGridView_Res.Columns.Add(col);
            }
            this.dataGridView_Res.AllowUserToAddRows = false;
            this.dataGridView_Res.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_Res.Location = new System.Drawing.Point(12, 12);
            this.dataGridView_Res.Name = "dataGridView_Res";
            this.dataGridView_Res.Size = new System.Drawing.Size(926, 320);
            this.dataGridView_Res.TabIndex = 0;
            // 
            // button_Add
            // 
            this.button_Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Add.Location = new System.Drawing.Point(12, 343);
            this.button_Add.Name = "button_Add";
            this.button_Add.Size = new System.Drawing.Size(75, 25);
            this.button_Add.TabIndex = 1;
            this.button_Add.Text = "Add";
            this.button_Add.Click += new System.EventHandler(this.button_Add_Click);
            // 
            // button_Remove
            // 
            this.button_Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.button_Remove.Location = new System.Drawing.Point(93, 343);
            this.button_Remove.Name = "button_Remove";
            this.button_Remove.Size = new System.Drawing.Size(75, 25);
            this.button_Remove.TabIndex = 2;
            this.button_Remove.Text = "Remove";
            this.button_Remove.Click += new System.EventHandler(this.button_Remove_Click);
            // 
            // button_OK
            // 
            this.button_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.button_OK.Location = new System.Drawing.Point(782, 343);
            this.button_OK.Name = "button_OK";
            this.button_OK.Size = new System.Drawing.Size(75, 25);
            this.button_OK.TabIndex = 3;
            this.button_OK.Text = "OK";
            this.button_OK.Click += new System.EventHandler(this.button_OK_Click);
            // 
            // button_Cancel
            // 
            this.button_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.button_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button_Cancel.Location = new System.Drawing.Point(863, 343);
            this.button_Cancel.Name = "button_Cancel";
            this.button_Cancel.Size = new System.Drawing.Size(75, 25);
            this.button_Cancel.TabIndex = 4;
            this.button_Cancel.Text = "Cancel";
            // 
            // FormResCfg
            // 
            this.CancelButton = this.button_Cancel;
            this.ClientSize = new System.Drawing.Size(950, 380);
            this.Controls.Add(this.dataGridView_Res);
            this.Controls.Add(this.button_Add);
            this.Controls.Add(this.button_Remove);
            this.Controls.Add(this.button_OK);
            this.Controls.Add(this.button_Cancel);
            this.Name = "FormResCfg";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Resolution Config";
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_Res)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
