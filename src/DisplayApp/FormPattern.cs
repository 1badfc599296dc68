/*
 * An always-on-top tool window that edits a pattern's ID and X/Y position and passes every user
 * action to the main form by posting a window message to its handle. OpenWindow must run first,
 * because each handler reads or writes fields on myOwner and posts to its Handle. The number boxes
 * write their value into the owner's fields before posting, so the owner finds the new value when
 * it handles the message. ReNew copies the owner's position back into the boxes. The window's
 * screen position is loaded from the registry on Load and saved on FormClosing.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Utility;
using ArrowButton;

namespace EzDisplay
{
	/// <summary>
	/// FormPattern 的摘要描述
	/// </summary>
	public class FormPattern : System.Windows.Forms.Form
	{
		/// <summary>
		/// PostMessage queues the message on the owner's thread and returns without waiting, so
		/// these handlers never block on the owner's work; the owner tells the actions apart only
		/// by the message code, since wParam and lParam are always 0.
		/// </summary>
		[DllImport("user32.dll", EntryPoint="PostMessage", CharSet=CharSet.Unicode)]
		public static extern int PostMessage (IntPtr hwnd,uint  wMsg,int  wParam,int  lParam); 

		// 指向主程式
		private FormMain	myOwner = null;
		public int			_PatternID;
		public int			_PositionX;
		public int			_PositionY;

		/// <summary> 
		/// 設計工具所需的變數。
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.NumericUpDown numUDID;
		private System.Windows.Forms.NumericUpDown numUDX;
		private System.Windows.Forms.NumericUpDown numUDY;
		private System.Windows.Forms.Button but_ReadFromEeprom;
		private System.Windows.Forms.Button but_SaveToEeprom;
		private System.Windows.Forms.Button but_RestoreBG;
		private ArrowButton.ArrowButton Arrow_U;
		private ArrowButton.ArrowButton Arrow_R;
		private ArrowButton.ArrowButton Arrow_L;
		private ArrowButton.ArrowButton Arrow_D;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button but_UpdateBG;
		private System.Windows.Forms.Button but_ReadFromDisplay;

		public FormPattern()
		{
			//
			// Windows Form 設計工具支援的必要項
			//
			InitializeComponent();
		}

		// 由主程式開啟自己
		public void OpenWindow ( FormMain owner ) 
		{
			// 設定為主程式
			this.myOwner = owner;	
			// 傳遞主程式的設定值
			this.ReNew(false);
		}

		/// <summary>
		/// The save button starts disabled in InitializeComponent, so saving is only possible after
		/// the owner calls this with true.
		/// </summary>
		public void EnableSave( bool enSave ) 
		{
			this.but_SaveToEeprom.Enabled = enSave;
		}

		private void but_SaveToEeprom_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF080 , 0 , 0 );
		}

		private void but_ReadFromEeprom_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF081 , 0 , 0 );
		}

		private void but_UpdateBG_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF082 , 0 , 0 );
		}

		private void but_RestoreBG_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF083 , 0 , 0 );
		}

		private void Arrow_U_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF084 , 0 , 0 );
		}

		private void Arrow_L_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF085 , 0 , 0 );
		}

		/// <summary>
		/// The section and key names here match those read in FormPattern_Load, so the window
		/// reopens where it was closed.
		/// </summary>
		private void FormPattern_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// 儲存位置到登錄檔
			Program.myRegistry.WriteInt ("CONFIG","PATTERNBOXPOSX",this.Left);
			Program.myRegistry.WriteInt ("CONFIG","PATTERNBOXPOSY",this.Top);			
		}

		/// <summary>
		/// Assigning Value raises ValueChanged whenever the number differs, so this also writes the
		/// position back to the owner and posts 0xF089 or 0xF08A; a value outside 0..255 throws
		/// ArgumentOutOfRangeException. With bupdate false, as from OpenWindow, the repaint is
		/// skipped.
		/// </summary>
		public void ReNew ( bool bupdate = true )
		{
			this.numUDX.Value = this.myOwner._PatternPosX;
			this.numUDY.Value = this.myOwner._PatternPosY;

			if ( bupdate ) 
			{
				this.Update ();
			}
		}

		private void numUDID_ValueChanged(object sender, System.EventArgs e)
		{
			// Convert.ToInt16 cannot overflow here because this box is limited to 0..50, and the X
			// and Y boxes to 0..255; the field is written before posting so the owner reads the
			// new value.
			this.myOwner._PatternID = Convert.ToInt16( numUDID.Value );
			PostMessage ( this.myOwner.Handle , 0xF088 , 0 , 0 );
		}

		private void numUDX_ValueChanged(object sender, System.EventArgs e)
		{
			this.myOwner._PatternPosX = Convert.ToInt16 ( numUDX.Value );
			PostMessage ( this.myOwner.Handle , 0xF089 , 0 , 0 );
		}

		private void numUDY_ValueChanged(object sender, System.EventArgs e)
		{
			this.myOwner._PatternPosY = Convert.ToInt16 ( numUDY.Value );
			PostMessage ( this.myOwner.Handle , 0xF08A , 0 , 0 );
		}

		/// <summary>
		/// A missing entry gives 0, which puts the window at the top-left corner of the screen on
		/// first run.
		/// </summary>
		private void FormPattern_Load(object sender, System.EventArgs e)
		{
			// 讀取位置從登錄檔
			this.Left = Program.myRegistry.GetInt ("CONFIG","PATTERNBOXPOSX",0);
			this.Top = Program.myRegistry.GetInt ("CONFIG","PATTERNBOXPOSY",0);						
		}

		private void but_ReadFromDisplay_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF08B , 0 , 0 );
		}

		private void Arrow_D_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF086 , 0 , 0 );
		}

		private void Arrow_R_Click(object sender, System.EventArgs e)
		{
			PostMessage ( this.myOwner.Handle , 0xF087 , 0 , 0 );
		}

		/// <summary> 
		/// 清除任何使用中的資源。
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form 設計工具產生的程式碼
		/// <summary>
		/// 此為設計工具支援所需的方法 - 請勿使用程式碼編輯器修改
		/// 這個方法的內容。
		/// </summary>
		private void InitializeComponent()
		{
            this.numUDID = new System.Windows.Forms.NumericUpDown();
            this.numUDX = new System.Windows.Forms.NumericUpDown();
            this.numUDY = new System.Windows.Forms.NumericUpDown();
            this.but_ReadFromEeprom = new System.Windows.Forms.Button();
            this.but_SaveToEeprom = new System.Windows.Forms.Button();
            this.but_RestoreBG = new System.Windows.Forms.Button();
            this.Arrow_U = new ArrowButton.ArrowButton();
            this.Arrow_R = new ArrowButton.ArrowButton();
            this.Arrow_L = new ArrowButton.ArrowButton();
            this.Arrow_D = new ArrowButton.ArrowButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.but_UpdateBG = new System.Windows.Forms.Button();
            this.but_ReadFromDisplay = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numUDID)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDY)).BeginInit();
            this.SuspendLayout();
            // 
            // numUDID
            // 
            this.numUDID.Location = new System.Drawing.Point(277, 6);
            this.numUDID.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numUDID.Name = "numUDID";
            this.numUDID.Size = new System.Drawing.Size(54, 22);
            this.numUDID.TabIndex = 0;
            this.numUDID.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numUDID.ValueChanged += new System.EventHandler(this.numUDID_ValueChanged);
            // 
            // numUDX
            // 
            this.numUDX.Location = new System.Drawing.Point(290, 36);
            this.numUDX.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUDX.Name = "numUDX";
            this.numUDX.Size = new System.Drawing.Size(45, 22);
            this.numUDX.TabIndex = 1;
            this.numUDX.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numUDX.ValueChanged += new System.EventHandler(this.numUDX_ValueChanged);
            // 
            // numUDY
            // 
            this.numUDY.Location = new System.Drawing.Point(424, 36);
            this.numUDY.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.numUDY.Name = "numUDY";
            this.numUDY.Size = new System.Drawing.Size(45, 22);
            this.numUDY.TabIndex = 2;
            this.numUDY.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.numUDY.ValueChanged += new System.EventHandler(this.numUDY_ValueChanged);
            // 
            // but_ReadFromEeprom
            // 
            this.but_ReadFromEeprom.Location = new System.Drawing.Point(309, 70);
            this.but_ReadFromEeprom.Name = "but_ReadFromEeprom";
            this.but_ReadFromEeprom.Size = new System.Drawing.Size(75, 43);
            this.but_ReadFromEeprom.TabIndex = 4;
            this.but_ReadFromEeprom.Text = "Read from EEPROM";
            this.but_ReadFromEeprom.UseVisualStyleBackColor = true;
            this.but_ReadFromEeprom.Click += new System.EventHandler(this.but_ReadFromEeprom_Click);
            // 
            // but_SaveToEeprom
            // 
            this.but_SaveToEeprom.Enabled = false;
            this.but_SaveToEeprom.Location = new System.Drawing.Point(223, 70);
            this.but_SaveToEeprom.Name = "but_SaveToEeprom";
            this.but_SaveToEeprom.Size = new System.Drawing.Size(75, 43);
            this.but_SaveToEeprom.TabIndex = 3;
            this.but_SaveToEeprom.Text = "Save to EEPROM";
            this.but_SaveToEeprom.UseVisualStyleBackColor = true;
            this.but_SaveToEeprom.Click += new System.EventHandler(this.but_SaveToEeprom_Click);
            // 
            // but_RestoreBG
            // 
            this.but_RestoreBG.Location = new System.Drawing.Point(310, 126);
            this.but_RestoreBG.Name = "but_RestoreBG";
            this.but_RestoreBG.Size = new System.Drawing.Size(75, 43);
            this.but_RestoreBG.TabIndex = 6;
            this.but_RestoreBG.Text = "Restore Background";
            this.but_RestoreBG.UseVisualStyleBackColor = true;
            this.but_RestoreBG.Click += new System.EventHandler(this.but_RestoreBG_Click);
            // 
            // Arrow_U
            // 
            this.Arrow_U.ArrowEnabled = true;
            this.Arrow_U.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_U.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            this.Arrow_U.Location = new System.Drawing.Point(68, 3);
            this.Arrow_U.Name = "Arrow_U";
            this.Arrow_U.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_U.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_U.Rotation = 0;
            this.Arrow_U.Size = new System.Drawing.Size(60, 60);
            this.Arrow_U.TabIndex = 7;
            this.Arrow_U.Click += new System.EventHandler(this.Arrow_U_Click);
            // 
            // Arrow_R
            // 
            this.Arrow_R.ArrowEnabled = true;
            this.Arrow_R.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_R.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            this.Arrow_R.Location = new System.Drawing.Point(127, 57);
            this.Arrow_R.Name = "Arrow_R";
            this.Arrow_R.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_R.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_R.Rotation = 90;
            this.Arrow_R.Size = new System.Drawing.Size(60, 60);
            this.Arrow_R.TabIndex = 10;
            this.Arrow_R.Click += new System.EventHandler(this.Arrow_R_Click);
            // 
            // Arrow_L
            // 
            this.Arrow_L.ArrowEnabled = true;
            this.Arrow_L.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_L.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            this.Arrow_L.Location = new System.Drawing.Point(10, 57);
            this.Arrow_L.Name = "Arrow_L";
            this.Arrow_L.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_L.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_L.Rotation = 270;
            this.Arrow_L.Size = new System.Drawing.Size(60, 60);
            this.Arrow_L.TabIndex = 9;
            this.Arrow_L.Click += new System.EventHandler(this.Arrow_L_Click);
            // 
            // Arrow_D
            // 
            this.Arrow_D.ArrowEnabled = true;
            this.Arrow_D.HoverEndColor = System.Drawing.Color.Blue;
            this.Arrow_D.HoverStartColor = System.Drawing.Color.WhiteSmoke;
            this.Arrow_D.Location = new System.Drawing.Point(68, 113);
            this.Arrow_D.Name = "Arrow_D";
            this.Arrow_D.NormalEndColor = System.Drawing.Color.DarkGray;
            this.Arrow_D.NormalStartColor = System.Drawing.Color.DimGray;
            this.Arrow_D.Rotation = 180;
            this.Arrow_D.Size = new System.Drawing.Size(60, 60);
            this.Arrow_D.TabIndex = 8;
            this.Arrow_D.Click += new System.EventHandler(this.Arrow_D_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(217, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(52, 12);
            this.label1.TabIndex = 15;
            this.label1.Text = "Pattern ID";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(217, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(68, 12);
            this.label2.TabIndex = 16;
            this.label2.Text = "Coordinate X";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(349, 40);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 12);
            this.label3.TabIndex = 17;
            this.label3.Text = "Coordinate  Y";
            // 
            // but_UpdateBG
            // 
            this.but_UpdateBG.Location = new System.Drawing.Point(223, 126);
            this.but_UpdateBG.Name = "but_UpdateBG";
            this.but_UpdateBG.Size = new System.Drawing.Size(75, 43);
            this.but_UpdateBG.TabIndex = 5;
            this.but_UpdateBG.Text = "Update Background";
            this.but_UpdateBG.UseVisualStyleBackColor = true;
            this.but_UpdateBG.Click += new System.EventHandler(this.but_UpdateBG_Click);
            // 
            // but_ReadFromDisplay
            // 
            this.but_ReadFromDisplay.Location = new System.Drawing.Point(395, 70);
            this.but_ReadFromDisplay.Name = "but_ReadFromDisplay";
            this.but_ReadFromDisplay.Size = new System.Drawing.Size(75, 43);
            this.but_ReadFromDisplay.TabIndex = 18;
            this.but_ReadFromDisplay.Text = "Read from Display";
            this.but_ReadFromDisplay.UseVisualStyleBackColor = true;
            this.but_ReadFromDisplay.Click += new System.EventHandler(this.but_ReadFromDisplay_Click);
            // 
            // FormPattern
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 176);
            this.Controls.Add(this.but_ReadFromDisplay);
            this.Controls.Add(this.but_UpdateBG);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.Arrow_D);
            this.Controls.Add(this.Arrow_L);
            this.Controls.Add(this.Arrow_R);
            this.Controls.Add(this.Arrow_U);
            this.Controls.Add(this.but_RestoreBG);
            this.Controls.Add(this.but_SaveToEeprom);
            this.Controls.Add(this.but_ReadFromEeprom);
            this.Controls.Add(this.numUDY);
            this.Controls.Add(this.numUDX);
            this.Controls.Add(this.numUDID);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormPattern";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Pattern Tool Box";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormPattern_FormClosing);
            this.Load += new System.EventHandler(this.FormPattern_Load);
            ((System.ComponentModel.ISupportInitialize)(this.numUDID)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numUDY)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}

}
