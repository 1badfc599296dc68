using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using QRCoder;
using System.Resources;
using System.Management;

using Utility;

namespace EzDisplay
{
    public partial class FormMain : Form
    {
        #region Data_Members
        /// <summary>
        /// Holds the resolution entry that GetResolution matched to the board's reply. When
        /// comboBox_Resolution_SelectedIndexChanged sees the user switch to a resolution with the
        /// same width and height, it reads the display back automatically.
        /// </summary>
        private resolutionset _BoardInfo = new Utility.resolutionset();

        /// <summary>
        /// Set by a plain mouse-down on the grid and cleared on mouse-up. While it is true,
        /// MouseMove keeps painting (left button) or erasing (right button) the cells under the
        /// pointer.
        /// </summary>
        private bool _bStartDrawDot;

        //在窗口的代码里添加在线程中调用控件的方法.
        //首先声明一个委托如下:

        public delegate void dgAddLogLVItem(ListViewItem item);

        /// <summary>
        /// Points at _fAddLogLVItem after FormMain_Load. SaveCommLog calls it through Invoke when
        /// it runs off the UI thread, so the batch thread never touches the log ListView directly.
        /// </summary>
        public dgAddLogLVItem xfAddLogLVItem = null;

        public delegate void dgEndProcess();

        /// <summary>
        /// Points at _fEndProcess. The batch thread invokes it once at the end so the controls that
        /// SendAll disabled are enabled again on the UI thread.
        /// </summary>
        public dgEndProcess xfEndProcess = null;

        public delegate bool dgGetLVItemsCheck(int i);

        /// <summary>
        /// Lets the batch thread read a row's checked state on the UI thread. The argument is a
        /// zero-based row index.
        /// </summary>
        public dgGetLVItemsCheck xfGetLVItemsCheck = null;

        public delegate int dgGetLVItemsCount();

        /// <summary>
        /// Returns the current number of command rows. The batch thread asks once when it starts
        /// and uses that count for every pass.
        /// </summary>
        public dgGetLVItemsCount xfGetLVItemsCount = null;

        public delegate string dgGetLVItemText(int i);

        /// <summary>
        /// Returns column 1 text of a row, that is the committed command text, on the UI thread.
        /// </summary>
        public dgGetLVItemText xfGetLVItemText = null;

        public delegate void dgSetStripText(string txt);

        /// <summary>
        /// Points at _fSetStripText, so SaveCommLog can also show its last message in the status
        /// bar from any thread.
        /// </summary>
        public dgSetStripText xfSetStripText = null;

        /// <summary>
        /// Grid column of the text preview when it was last drawn. MouseMove invalidates the grid
        /// only when the pointer's cell differs from this value or from oldPlacePosY.
        /// </summary>
        int oldPlacePosX = 0;
        int oldPlacePosY = 0;

        int fntoldPlacePosX = 0;
        int fntoldPlacePosY = 0;

        /// <summary>
        /// Width and height read from the registry at load and written back when the form closes.
        /// The default width equals the grid's x origin constant.
        /// </summary>
        private Size _BoxSize;
        private Size _GraphicSize;

        /// <summary>
        /// The pixel rectangle dragged out while Ctrl is held. MouseMove and doPage2Paint recompute
        /// it from ptStart and ptEnd, and doExtraActions turns it into filled cells.
        /// </summary>
        private Rectangle rectFillblock;

        /// <summary>
        /// The previous drag rectangle grown by 3 pixels on each side. Invalidating this area on
        /// every move erases the old outline, which is drawn with a 2-pixel pen.
        /// </summary>
        Rectangle InvalidateZone;

        /// <summary>
        /// Grid cell that the text preview's top-left corner sits on, shifted up and left by 10
        /// cells from the pointer. doPage2Paint draws BmpCursor from this cell.
        /// </summary>
        private clsGridPosCR ptx;
        private clsGridPosCR fntptx;

        /// <summary>
        /// Set true around the arrow-button requests. numUDX_ValueChanged and numUDY_ValueChanged
        /// then skip sending a position command when the new value is the device's own reply.
        /// </summary>
        private bool bArrowPressed;

        private const bool configRunningTestMode = false;

        /// <summary>
        /// Resolution entries loaded from ResCfg.dat and sorted by width. An index into this list
        /// is also a comboBox_Resolution index and a page's ResolutionMode.
        /// </summary>
        public static List<resolutionset> ResolutionMatrix;

        /// <summary>
        /// Written on the UI thread by the cancel button and read by the batch thread after each
        /// row. A cancel therefore takes effect only once the current command and its delay have
        /// finished.
        /// </summary>
        private bool _CancelBatch;
        private bool _bSendChangeGraphicsCode;

        /// <summary>
        /// Font family used for text images. It comes from the registry at load, follows
        /// comboBox_FontNames, and is saved back on close.
        /// </summary>
        private string _fontName;
        private int _fontNameIndexDefault;

        private string imageFileExtension = "urm";

        /// <summary>
        /// Point size for text images, kept equal to numericUpDown_FontSzie. The size handler
        /// compares against it so the image is rebuilt only when the value really changes.
        /// </summary>
        private int _fontSize;
        private int _fmFontSize;
        private FontStyle _fontStyle;
        /// <summary>
        /// True from a Ctrl+mouse-down until mouse-up. While set, MouseMove only tracks the drag
        /// rectangle and doPage2Paint draws its outline.
        /// </summary>
        private Boolean _bFillBlockAction;
        /// <summary>
        /// Pixel format that CmdTransX converts loaded images to before sending. It is 8bpp indexed
        /// in colour mode and 1bpp indexed in monochrome.
        /// </summary>
        private PixelFormat _ImageColorFormat;
        private Bitmap _GraphicForWorking;
        /// <summary>
        /// Pixel corners of the current Ctrl drag. ptStart comes from mouse-down and ptEnd from the
        /// latest mouse-move.
        /// </summary>
        private Point ptStart;
        private Point ptEnd;

        /// <summary>
        /// Starting folder for every file dialog on the form. It is updated to the folder of each
        /// file the user picks.
        /// </summary>
        private string _lastWorkPath;
        private String _SystemEnvDir;
        private String _pathWorkingGraph;

        /// <summary>
        /// Chooses colour or monochrome handling. It affects the pixel format, byte-per-pixel or
        /// packed-bit page data, the colour selector's visibility, and how preview pixels are
        /// tested.
        /// </summary>
        private bool _SystemUsingColorMode;

        /// <summary>
        /// Palette byte that drawing writes into the sketch. It is 255 in monochrome, 12 when
        /// colour mode is switched on, and set from the 0xF010 message in WndProc.
        /// </summary>
        private byte iUsedColor = 255;

        private System.Resources.ResourceManager rm
            = new System.Resources.ResourceManager(typeof(FormMain));

        /// <summary>
        /// Pen for the drag outline. Its width of 2 is the reason InvalidateZone is grown by 3
        /// pixels.
        /// </summary>
        private Pen exSelPen = new Pen(Color.Silver, 2);

        private Pen spen = new Pen(Color.DarkGray);
        private Pen bpen = new Pen(Color.Black);
        private Brush bbgc = new SolidBrush(Color.Black);
        private Brush rbru = new SolidBrush(Color.White);
        private Brush redbru = new SolidBrush(Color.Red);
        private Brush whitebru = new SolidBrush(Color.White);
        private Brush blackBrush = new SolidBrush(Color.Black);

        private bool bMovinTextImage;

        private bool bDrawCircle;

        /// <summary>
        /// Sizes both 64×64 structFontMakerInfo arrays. It is also the width threshold above which
        /// EnableSaveToEeprom narrows the position spinners.
        /// </summary>
        private const int _DrawGridMatrixHeightMax = 64;

        /// <summary>
        /// At most 256 columns are drawn at once. Wider resolutions use the horizontal scroll bar
        /// and _xSlidePositionOffset to show the rest.
        /// </summary>
        private const int _DrawGridMatrixWidthMax = 256;

        /// <summary>
        /// Matches the seven page buttons, whose Tag values run from 0 to 6, and the length of
        /// myPages and btPagePtr.
        /// </summary>
        private const int _TotalPages = 7;

        /// <summary>
        /// Left pixel of the grid on tabPage2. DrawGrids, GetBoxRect and CalculatePosition all use
        /// this same origin, so all three must agree if it changes.
        /// </summary>
        private const int _DrawGridMatrixZeroPointX1 = 400;

        private Cursor CursorDrawString;

        private bool bHandSketch;

        /// <summary>
        /// RGB(1,1,1) stands in for pure black when palette byte 0 is chosen. DrawBmpOnMatrix skips
        /// pixels whose R, G and B are all zero, so text drawn in pure black would vanish from the
        /// preview.
        /// </summary>
        Color fakeBlack = Color.FromArgb(1, 1, 1);

        private Bitmap BitmapOfPageA;


        private bool _bMultiLineOfTextString;

        /// <summary>
        /// Page buttons indexed by page number, filled in FormMain_Load. Index n must be the button
        /// whose Tag is n.
        /// </summary>
        private Button[] btPagePtr;
        private Button[] btMode;

        private Button btLastMode;
        private Button btCurrentMode;

        /// <summary>
        /// One content object per page. Each holds its resolution, the sketch xSketchMaker indexed
        /// as [column, row], the Modified flag and the colour flag.
        /// </summary>
        private GraphPageContent[] myPages;

        private Button btCurrentPage;
        private Button btLastPage;

        /// <summary>
        /// Pixel rectangle of the visible grid, recomputed on every resolution change. DrawGrids
        /// fills it black, and scrolling or moving the preview invalidates only this area.
        /// </summary>
        private Rectangle gridBlocks;

        /// <summary>
        /// Index into myPages and btPagePtr for the page being edited. btPageSet_Click sets it from
        /// the clicked button's Tag.
        /// </summary>
        private byte CurrentPageNo;
        private byte LastPageNo;

        /// <summary>
        /// Width and height decoded from the board's resolution reply in GetResolution.
        /// </summary>
        private int dtModeResolutionX;
        private int dtModeResolutionY;

        private Rectangle invRect;

        /// <summary>
        /// Created the first time a resolution with bUseScrollBar is chosen, then reused, and
        /// hidden for resolutions that do not scroll.
        /// </summary>
        HScrollBar theScrollBar = null;
        Label theLabel = null;

        private bool bGraphModeCatched = false;
        private const int _FontMatrixGridZeroPointX = 250;
        private const int _FontMatrixGridZeroPointY = 30;
        private const int _FontMatrixGridBlockSize = 9;
        string msg;

        /// <summary>
        /// Null while no link is open. Created in button_Connect_Click, disposed and set back to
        /// null when connecting fails, when the port is closed and when the form closes.
        /// </summary>
        private clsCommSet myComm;

        /// <summary>
        /// 64×64 entries indexed row*64+column, built in FormMain_Load.
        /// </summary>
        structFontMakerInfo[] xFontMaker;
        structFontMakerInfo[] xSketchMaker;

        /// <summary>
        /// Read from PATTERN_EX in the command table. It unlocks the third sub-tab, command groups
        /// past the fifth, and the AT23 and AT24 commands sent on resolution and colour changes.
        /// </summary>
        private bool _PatternEnabled = false;

        /// <summary>
        /// First sketch column shown on screen. Every read or write of xSketchMaker adds it to the
        /// on-screen column, and the scroll bar sets it.
        /// </summary>
        int _xSlidePositionOffset = 0;

        /// <summary>
        /// Zero-based row of the command list that last had focus. Insert, delete and the
        /// double-click on the command table all act on this row.
        /// </summary>
        private int _CurrentRow = 0;

        /// <summary>
        /// When true, DrawGrids also paints every non-zero sketch cell after drawing the grid
        /// lines. It is set on tab switch, text change, image load and mouse-down.
        /// </summary>
        private bool _DoReDrawGridDots;

        /// <summary>
        /// Created in FormMain_Load and placed in groupBox2 rather than in the designer.
        /// </summary>
        private TrackBar brightnessBar;
        private Label BrightnessbarText;
        private Label SingleAniSpeed;
        private Label MultiAniSpeed;
        private Label MultiPageInterval;
        /// <summary>
        /// The form's window handle, captured in FormMain_Load and given to the colour selector.
        /// fDoSync also posts messages to it.
        /// </summary>
        private IntPtr meHandle;

        /// <summary>
        /// Image that follows the pointer and is stamped onto the page on click. SetPictureCursor
        /// builds it from text, and btQRCode_Click builds it from a QR code.
        /// </summary>
        private Bitmap BmpCursor;
        private bool bImageReadyForPlace;
        private bool bStarted;
        private bool bShouldSaveTemp;

        /// <summary>
        /// Pattern position and ID taken from the numeric spinners and sent as arguments of the
        /// pattern and read-back commands.
        /// </summary>
        public int _PatternPosX;
        public int _PatternPosY;
        public int _PatternID;

        /// <summary>
        /// Read from CLOCK_PERIOD in the command table, with 1000 when the key is absent.
        /// </summary>
        private int ClockSendingPeriod = 1000;
        /// <summary>
        /// Selection at the end of the previous resolution change. The automatic read-back happens
        /// only when the index actually changes.
        /// </summary>
        private int iLastResolutionIndex = -1;

        /// <summary>
        /// Floating colour selector. The user can close it, so every handler checks IsDisposed and
        /// builds a new one before use.
        /// </summary>
        private myColorSelector colorbox = new myColorSelector();
        /// <summary>
        /// The two connection dialogs are kept for the form's lifetime. The MQTT fields are loaded
        /// from the registry at load and written back in FormMain_FormClosed.
        /// </summary>
        private FormGetIP dlgIP = new FormGetIP();
        private FormGetMqtt dlgMqtt = new FormGetMqtt();

        #endregion

        /// <summary>
        /// Encodes the string as UTF-16, converts it to Encoding.Default and decodes it with that
        /// same encoding. Characters the default encoding cannot represent are replaced, and the
        /// result depends on the runtime and system settings rather than on a fixed code page.
        /// </summary>
        public static string ConvertUTF8toBIG5(String strInput)
        {
            Byte[] bytes = System.Text.Encoding.Unicode.GetBytes(strInput);
            Byte[] unicodeBytes = System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.Default, bytes);
            return System.Text.Encoding.Default.GetString(unicodeBytes);
        }

        /// <summary>
        /// Builds the controls, then records the process's current directory. LoadATCommands later
        /// looks for the command tables in that folder, so starting from another folder changes
        /// which files are found.
        /// </summary>
        public FormMain() : base()
        {
            InitializeComponent();
            _SystemEnvDir = Directory.GetCurrentDirectory();

            _lastWorkPath = _SystemEnvDir;

            // Starting sizes for text images and the font maker. The text-image size is replaced
            // by numericUpDown_FontSzie as soon as its value differs.
            _fontSize = 14;
            _fmFontSize = 24;

            _BoardInfo.Clear();
        }

        /// <summary>
        /// Looks the name up in this form's resources for the current UI culture, so messages
        /// follow comboLanguage. ResourceManager.GetString returns null when the name is missing.
        /// </summary>
        private string GetRscString(string name)
        {
            return rm.GetString(name, Thread.CurrentThread.CurrentUICulture);
        }

        /// <summary>
        /// Appends the row and scrolls it into view. Once the log passes 1024 rows it drops the
        /// oldest, so the list stays bounded during long batches.
        /// </summary>
        private void _fAddLogLVItem(ListViewItem item)
        {
            listView_CommHistory.Items.Add(item);
            listView_CommHistory.EnsureVisible(listView_CommHistory.Items.Count - 1);
            if (listView_CommHistory.Items.Count > 1024)
            {
                listView_CommHistory.Items.RemoveAt(0);
            }
        }

        /// <summary>
        /// Reverses what button_SendAll_Click disabled: Send All comes back, Cancel goes grey and
        /// the list can be edited again.
        /// </summary>
        private void _fEndProcess()
        {
            button_SendAll.Enabled = true;
            button_CancelBatchSend.Enabled = false;
            listView_TextCommandList.Enabled = true;
        }

        private bool _fGetLVItemsCheck(int i)
        {
            return listView_TextCommandList.Items[i].Checked;
        }

        private int _fGetLVItemsCount()
        {
            return listView_TextCommandList.Items.Count;
        }

        private string _fGetLVItemText(int i)
        {
            // Column 1 holds the committed command text, copied from the row's TextBox on Enter or
            // when the box loses focus, not on every keystroke.
            return listView_TextCommandList.Items[i].SubItems[1].Text;
        }

        private void _fSetStripText(string txt)
        {
            toolStripStatusLabel.Text = txt;
        }

        /// <summary>
        /// Appends a row numbered Count+1, then embeds a TextBox in column 1 and a send Button in
        /// column 2, each with TabIndex equal to the new row count. Handlers subtract 1 from
        /// TabIndex to find the row: the third row gets TabIndex 3 and row index 2.
        /// </summary>
        private void AddExtraLine(bool setFocus = false)
        {
            int index;
            ListViewItem item;
            TextBox textBox;
            Button btnSend;

            item = new ListViewItem((listView_TextCommandList.Items.Count + 1).ToString());
            item.SubItems.Add("");
            // The row is added before its controls are embedded because AddEmbeddedControl takes
            // the row index TabIndex-1.
            listView_TextCommandList.Items.Add(item);

            index = listView_TextCommandList.Items.Count;

            toolStripStatusLabel.Text = "There are " + listView_TextCommandList.Items.Count.ToString() + " Commands";

            textBox = new TextBox();
            textBox.TabIndex = index;
            toolTip_Hint.SetToolTip(textBox, "Edit Commnad here");

            // Enter commits and moves on, Leave commits, GotFocus records _CurrentRow, and
            // TextChanged opens a file dialog when the text is exactly @L or @l.
            textBox.KeyDown += new KeyEventHandler(txtBox_OnEnter);
            textBox.Leave += new EventHandler(txtBox_OnLeaveFocus);
            textBox.TextChanged += new EventHandler(txtBox_OnTextChanged);
            textBox.GotFocus += new EventHandler(txtBox_OnGotFocus);

            listView_TextCommandList.AddEmbeddedControl(textBox, 1, textBox.TabIndex - 1);

            btnSend = new Button();
            btnSend.TabIndex = index;
            btnSend.Font = this.Font;
            btnSend.Text = "T";
            toolTip_Hint.SetToolTip(btnSend, "Push to Send");
            btnSend.Click += new System.EventHandler(sendBtn_Click);
            listView_TextCommandList.AddEmbeddedControl(btnSend, 2, btnSend.TabIndex - 1);

            listView_TextCommandList.Refresh();

            // Focusing is optional because loadRecord and the resolution handlers add rows without
            // taking focus away from other controls.
            if (setFocus == true)
            {
                textBox.BringToFront();
                textBox.Focus();
            }
        }

        void txtBox_OnGotFocus(object sender, EventArgs e)
        {
            // TabIndex is one-based, so subtracting 1 gives the zero-based row that insert, delete
            // and the command-table double-click act on.
            _CurrentRow = ((TextBox)sender).TabIndex - 1;
        }

        /// <summary>
        /// Appends a row exactly as AddExtraLine does, then moves the checked state and text of
        /// later rows down by one and blanks the row after _CurrentRow. The embedded controls
        /// themselves never move; only their Text is rewritten.
        /// </summary>
        private void InsertExtraLine(bool setFocus = false)
        {
            int index;
            ListViewItem item;
            TextBox textBox;
            Button btnSend;

            item = new ListViewItem((listView_TextCommandList.Items.Count + 1).ToString());
            item.SubItems.Add("");
            listView_TextCommandList.Items.Add(item);

            index = listView_TextCommandList.Items.Count;

            toolStripStatusLabel.Text = "There are " + listView_TextCommandList.Items.Count.ToString() + " Commands";

            textBox = new TextBox();
            textBox.TabIndex = index;
            toolTip_Hint.SetToolTip(textBox, "Edit Commnad here");

            textBox.KeyDown += new KeyEventHandler(txtBox_OnEnter);
            textBox.Leave += new EventHandler(txtBox_OnLeaveFocus);
            textBox.TextChanged += new EventHandler(txtBox_OnTextChanged);
            textBox.GotFocus += new EventHandler(txtBox_OnGotFocus);

            listView_TextCommandList.AddEmbeddedControl(textBox, 1, textBox.TabIndex - 1);

            btnSend = new Button();
            btnSend.TabIndex = index;
            btnSend.Font = this.Font;
            btnSend.Text = "T";
            toolTip_Hint.SetToolTip(btnSend, "Push to Send");
            btnSend.Click += new System.EventHandler(sendBtn_Click);
            listView_TextCommandList.AddEmbeddedControl(btnSend, 2, btnSend.TabIndex - 1);

            // Walks from the end toward the insert point. With 5 rows after the append and
            // _CurrentRow 1, i takes 4 then 3, copying from rows 3 and 2, so row 2 becomes the
            // blank new row.
            for (int i = listView_TextCommandList.Items.Count - 1; i > _CurrentRow + 1; i--)
            {
                listView_TextCommandList.Items[i].Checked = listView_TextCommandList.Items[i - 1].Checked;

                listView_TextCommandList.Items[i].SubItems[1].Text = listView_TextCommandList.Items[i - 1].SubItems[1].Text;

                ((TextBox)listView_TextCommandList.GetEmbeddedControl(1, i)).Text = listView_TextCommandList.Items[i].SubItems[1].Text;
            }
            ((TextBox)listView_TextCommandList.GetEmbeddedControl(1, _CurrentRow + 1)).Text =
                listView_TextCommandList.Items[_CurrentRow + 1].SubItems[1].Text = "";
            // The new row is left unchecked so a batch does not pick up an empty command slot.
            listView_TextCommandList.Items[_CurrentRow + 1].Checked = false;


            listView_TextCommandList.Refresh();

            if (setFocus == true)
            {
                ((TextBox)listView_TextCommandList.GetEmbeddedControl(1, _CurrentRow + 1)).BringToFront();
                ((TextBox)listView_TextCommandList.GetEmbeddedControl(1, _CurrentRow + 1)).Focus();
            }

        }

        /// <summary>
        /// Moves every row after _CurrentRow up by one, then removes the last row's two embedded
        /// controls and the last item. With 3 rows and _CurrentRow 0, rows 0 and 1 take the text of
        /// rows 1 and 2, and row 2 disappears.
        /// </summary>
        void DeleteLine()
        {
            if (listView_TextCommandList.Items.Count == 0)
                return;

            int i;
            for (i = _CurrentRow; i < listView_TextCommandList.Items.Count - 1; i++)
            {
                listView_TextCommandList.Items[i].Checked = listView_TextCommandList.Items[i + 1].Checked;
                listView_TextCommandList.Items[i].SubItems[1].Text = listView_TextCommandList.Items[i + 1].SubItems[1].Text;

                // Keeps TabIndex equal to the one-based row number, the rule every row handler
                // relies on.
                listView_TextCommandList.GetEmbeddedControl(1, i).TabIndex = i + 1;
                listView_TextCommandList.GetEmbeddedControl(2, i).TabIndex = i + 1;

                ((TextBox)listView_TextCommandList.GetEmbeddedControl(1, i)).Text = listView_TextCommandList.Items[i].SubItems[1].Text;
            }
            // Count is taken before the removal, so iCount-1 is the row whose controls and item
            // are removed.
            int iCount = listView_TextCommandList.Items.Count;

            var embeddedControl = listView_TextCommandList.GetEmbeddedControl(1, iCount - 1);
            listView_TextCommandList.RemoveEmbeddedControl(embeddedControl);

            embeddedControl = listView_TextCommandList.GetEmbeddedControl(2, iCount - 1);
            listView_TextCommandList.RemoveEmbeddedControl(embeddedControl);

            listView_TextCommandList.Items.RemoveAt(iCount - 1);
            // Always leaves one row behind, because switching to the command tab focuses the last
            // row's TextBox.
            if (listView_TextCommandList.Items.Count == 0)
                AddExtraLine();
            // Clamps _CurrentRow so that deleting the final row leaves it pointing at the new last
            // row.
            if (_CurrentRow >= listView_TextCommandList.Items.Count)
                _CurrentRow = listView_TextCommandList.Items.Count - 1;

            listView_TextCommandList.Refresh();
        }

        private void button_CancelBatchSend_Click(object sender, EventArgs e)
        {
            // Only raises the flag. The worker checks it between rows and re-enables the other
            // controls through _fEndProcess when it stops.
            _CancelBatch = true;
            button_CancelBatchSend.Enabled = false;
        }

        private void button_Clear_Click(object sender, EventArgs e)
        {
            textBox_Path.Text = "";
            _CurrentRow = 0;
            // Removes every embedded control before clearing the items, then adds one empty row so
            // the list is never empty.
            ClearContent();
            AddExtraLine();
            listView_TextCommandList.Refresh();
        }

        private void button_Load_Click(object sender, EventArgs e)
        {
            // Save stays disabled while the dialog is open and while loadRecord rebuilds the rows,
            // and it is enabled again even when the user cancels.
            button_Save.Enabled = false;
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = _lastWorkPath;
            openFileDialog.CheckPathExists = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.Filter = "urCommand data files (*.urc)|*.urc";
            openFileDialog.FilterIndex = 1;
            openFileDialog.DefaultExt = "urc";

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBox_Path.Text = openFileDialog.FileName;
                _lastWorkPath = Path.GetDirectoryName(openFileDialog.FileName);


                // loadRecord replaces every row, so any unsaved rows in the list are lost.
                loadRecord(openFileDialog.FileName);
            }
            listView_TextCommandList.Refresh();
            button_Save.Enabled = true;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = _lastWorkPath;
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.Filter = "urCommand data files (*.urc)|*.urc";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.DefaultExt = "urc";

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                textBox_Path.Text = saveFileDialog.FileName;

                _lastWorkPath = Path.GetDirectoryName(saveFileDialog.FileName);

                // Writes the INI layout that loadRecord reads back.
                saveRecord(saveFileDialog.FileName);
            }
        }

        private void button_SendAll_Click(object sender, EventArgs e)
        {
            int flag = 0;
            // Stops at the first checked row. A batch with nothing checked would send nothing, so
            // the user is warned instead.
            for (int i = 0; i < listView_TextCommandList.Items.Count; i++)
            {
                if (listView_TextCommandList.Items[i].Checked == true)
                {
                    flag = 1;
                    break;
                }
            }
            if (flag == 0)
            {
                MessageBox.Show(GetRscString("Messagebox_Selectall"),
                    GetRscString("Messagebox_Selectall_Title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            // Editing and Send All are locked until the worker invokes _fEndProcess. This also
            // keeps the row count that the worker read at its start valid.
            button_CancelBatchSend.Enabled = true;
            listView_TextCommandList.Enabled = false;
            button_SendAll.Enabled = false;

            _CancelBatch = false;

            try
            {
                // A Thread created this way is a foreground thread, so a running loop-send keeps
                // the process alive until it ends or is cancelled.
                Thread thread = new Thread(fBatchSendProcess);
                thread.Start();

                // This log entry is written right after the thread starts, not when the batch
                // finishes. The catch handles only a failure to start the thread.
                SaveCommLog(GetRscString("Message_savecommlog"));
            }
            catch (Exception)
            {
                SaveCommLog(GetRscString("Message_savecommlog2"));
                button_SendAll.Enabled = true;
            }
        }



        /// <summary>
        /// Visits every row and removes the controls in columns 1 and 2 that exist, then clears the
        /// items. Callers add a fresh row afterwards when they need one.
        /// </summary>
        private void ClearContent()
        {
            TextBox textBox;
            Button button;
            for (int i = 0; i < listView_TextCommandList.Items.Count; i++)
            {
                textBox = (TextBox)listView_TextCommandList.GetEmbeddedControl(1, i);
                if (textBox != null)
                    listView_TextCommandList.RemoveEmbeddedControl(textBox);

                button = (Button)listView_TextCommandList.GetEmbeddedControl(2, i);
                if (button != null)
                    listView_TextCommandList.RemoveEmbeddedControl(button);

            }

            listView_TextCommandList.Items.Clear();
        }


        private void CmdTransX(string cmdTxt)
        {
            int iImgBuffPos;
            int iPaddedRowBytes;

            string result;
            string cmdArg;

            Image myImage = null;
            Bitmap bmpGotten = null;
            Bitmap bmpConverted = null;
            Bitmap myBitMap = null;

            if (cmdTxt[0] == '@')
            {
                result = string.Empty;

                // The argument is everything after the two-character prefix. For @LC:\img.bmp it
                // is C:\img.bmp, and for @W500 it is 500.
                cmdArg = cmdTxt.Substring(2);

                switch (cmdTxt[1])
                {
                    case 'L':
                    case 'l':

                        Thread.Sleep(0);
                        if (File.Exists(cmdArg))
                        {
                            try
                            {
                                // A file that cannot be opened as an image logs a failure message
                                // and ends this case without sending anything.
                                myImage = Image.FromFile(cmdArg);
                            }
                            catch (Exception)
                            {
                                myImage = null;
                                result = GetRscString("Message_savecommlog3");
                            }

                            if (myImage == null)
                            {
                                break;
                            }
                            myBitMap = (Bitmap)myImage;

                            if (myImage.PixelFormat != PixelFormat.Format8bppIndexed)
                            {
                                // The image is first brought to 8bpp indexed, then converted to
                                // the working format below, so every source format goes through
                                // the same two steps.
                                bmpGotten = Utility.exTools.ConvertBitmapFormat(myBitMap, PixelFormat.Format8bppIndexed);
                            }
                            else
                            {
                                bmpGotten = myBitMap;
                            }

                            // Rotate180FlipX is the same as a vertical flip. BMP stores rows
                            // bottom-up, so after the flip the first stored row is the image's top
                            // row.
                            bmpGotten.RotateFlip(RotateFlipType.Rotate180FlipX);

                            if (_ImageColorFormat != PixelFormat.Format8bppIndexed)
                            {
                                bmpConverted = Utility.exTools.ConvertBitmapFormat(
                                bmpGotten,
                                _ImageColorFormat);
                            }
                            else
                            {
                                bmpConverted = bmpGotten;
                            }

                            // The image is re-encoded as a BMP in memory. Header offset 10 is the
                            // standard 4-byte offset of the pixel data.
                            byte[] file_byte = exTools.GetByteArrayFromImage(bmpConverted, ImageFormat.Bmp);

                            iImgBuffPos = (Int32)exTools.fGetValueFromBytes(file_byte, 10, 4);

                            // Bytes of pixel data per row, rounded up to whole bytes. A width of
                            // 20 at 8bpp gives 20 bytes; a width of 10 at 1bpp gives (10+7)/8 = 2
                            // bytes.
                            int iRowBytes = (bmpConverted.Width * Image.GetPixelFormatSize(bmpConverted.PixelFormat) + 7) / 8;
                            byte[] bmpBuffer = new byte[iRowBytes * bmpConverted.Height];
                            // BMP rows are padded to a multiple of 4 bytes: 2 bytes become 4,
                            // while 20 stays 20. The buffer sent to the device keeps only the
                            // unpadded bytes.
                            if (iRowBytes % 4 != 0)
                            {
                                iPaddedRowBytes = ((iRowBytes / 4) + 1) * 4;
                            }
                            else
                                iPaddedRowBytes = iRowBytes;

                            // Copies row j's first iRowBytes bytes from the padded BMP data into a
                            // tightly packed buffer, row after row.
                            for (int i = 0; i < iRowBytes; i++)
                            {
                                for (int j = 0; j < bmpConverted.Height; j++)
                                {
                                    bmpBuffer[j * iRowBytes + i] = file_byte[iImgBuffPos + j * (iPaddedRowBytes) + i];
                                }
                            }

                            // The pixel bytes are sent with no header. The device must already
                            // know the width and format from the current resolution and mode.
                            if (myComm.SendBinary(bmpBuffer, 0, bmpBuffer.Length))
                            {


                                // The same response check with byte 0x45 and count 5 is used for
                                // every send in this form.
                                if (myComm.CheckForResponse(true, 0x45, 5))
                                    result = GetRscString("Message_savecommlog4");
                                //如何處理，分 成功/失敗 二個方式進行 
                                else
                                    result = GetRscString("Message_savecommlog5");
                            }
                            else
                            {
                                result = GetRscString("Message_savecommlog6");
                            }
                            bmpBuffer = null;
                            file_byte = null;
                        }
                        else
                            result = GetRscString("Message_savecommlog7") + " [ " + cmdArg + " ]";
                        break;
                    case 'W':
                    case 'w':
                        Thread.Sleep(0);
                        Int16 iWait;
                        // The value must parse as Int16 and must not be negative, so the longest
                        // wait is 32767 ms. Anything else logs the same message as an unknown @
                        // command.
                        if (!Int16.TryParse(cmdArg, out iWait) || iWait < 0)
                        {
                            result = GetRscString("Message_savecommlog10");
                            break;
                        }
                        Thread.Sleep(iWait);

                        result = GetRscString("Message_savecommlog8") + " " + cmdArg + GetRscString("Message_savecommlog9");
                        break;
                    default:
                        result = GetRscString("Message_savecommlog10");
                        break;
                }
            }
            else if (myComm.SendText(cmdTxt, -1))
            {
                if (myComm.CheckForResponse(true, 0x45, 5))
                    result = GetRscString("Message_savecommlog11") + cmdTxt;
                else
                    result = GetRscString("Message_savecommlog12") + cmdTxt;
            }
            else
            {
                result = GetRscString("Message_savecommlog13") + cmdTxt;
            }
            SaveCommLog(result);

            // All three bitmaps are disposed once the result is logged, whichever path was taken.
            if (bmpConverted != null) bmpConverted.Dispose();
            if (bmpGotten != null) bmpGotten.Dispose();
            if (myImage != null) myImage.Dispose();
            bmpConverted = null;
            bmpGotten = null;
            myBitMap = null;

        }

        /// <summary>
        /// Runs on the worker thread. Each pass sends every checked row whose text is not empty,
        /// pausing after each send, and the pass repeats while the loop box stays checked and no
        /// cancel has been requested. List data is read through Invoke, while the delay spinner and
        /// the loop box are read directly.
        /// </summary>
        private void fBatchSendProcess()
        {
            string cmdTxt;
            // The row count is read once. The list stays disabled during the batch, so it cannot
            // change while the worker runs.
            int itemCount = (int)Invoke(xfGetLVItemsCount);

            do
            {
                for (int i = 0; i < itemCount; i++)
                {
                    if ((bool)Invoke(xfGetLVItemsCheck, i) == true)
                    {
                        cmdTxt = (string)Invoke(xfGetLVItemText, i);
                        if (cmdTxt.Length > 0)
                        {
                            CmdTransX(cmdTxt);

                            Thread.Sleep(0);
                            // The spinner allows 1 to 3000, so each pause lasts between 1 ms and 3
                            // s.
                            Thread.Sleep(Convert.ToInt16(numericUpDown_BatchSendDelay.Value));
                        }
                    }
                    Thread.Sleep(0);
                    // The cancel flag is also checked after unchecked or empty rows, so a cancel
                    // stops the pass at the next row.
                    if (_CancelBatch == true)
                        break;
                }

                Thread.Sleep(0);
            }
            while (_CancelBatch == false && checkBox_LoopSend.Checked == true);

            // The UI controls are restored before the completion or cancel message is shown.
            Invoke(xfEndProcess);
            if (_CancelBatch == true)
            {
                MessageBox.Show(GetRscString("MessageBox_cancelbatch"), GetRscString("MessageBox_cancelbatch_title"));
            }
            else
            {
                MessageBox.Show(GetRscString("MessageBox_cancelbatch2"), GetRscString("MessageBox_cancelbatch_title"));
            }
        }

        /// <summary>
        /// Rebuilds the list from an INI file. Status/Counts gives the row count, Commands/cmdK the
        /// text and Checked/cmdK the check of row K, and Config/Delay and Config/Loop the batch
        /// settings. A file with Counts=2 yields two rows, cmd0 and cmd1.
        /// </summary>
        private void loadRecord(string filename)
        {
            ClearContent();
            _CurrentRow = 0;

            string str;
            Int16 count;

            Utility.EzINI ezINI = new EzINI();
            ezINI.Open(filename);
            str = ezINI.GetKey("Status", "Counts", "0");
            // Convert.ToInt16 throws on a count that is not numeric. A missing key gives 0, and an
            // empty row is added below.
            count = Convert.ToInt16(str);

            this.SuspendLayout();

            for (int k = 0; k < count; k++)
            {
                AddExtraLine();
                str = ezINI.GetKey("Commands", "cmd" + k.ToString(), "");
                listView_TextCommandList.Items[k].SubItems[1].Text = str;
                // Both the item text and the embedded TextBox are set, so what is shown and what
                // the batch sends stay the same.
                listView_TextCommandList.GetEmbeddedControl(1, k).Text = str;
                listView_TextCommandList.Items[k].Checked = ezINI.GetBool("Checked", "cmd" + k.ToString(), false);

            }
            if (listView_TextCommandList.Items.Count == 0)
                AddExtraLine();

            // Setting NumericUpDown.Value outside the spinner's 1 to 3000 range throws, so the
            // file's Delay must lie in that range.
            numericUpDown_BatchSendDelay.Value = ezINI.GetInt("Config", "Delay", 5);
            checkBox_LoopSend.Checked = ezINI.GetBool("Config", "Loop", false);
            this.ResumeLayout();
            return;
        }

        /// <summary>
        /// Builds a four-column log row (running number, time, "Out", text) and updates the status
        /// bar. When called from the worker thread it marshals both updates through the xf
        /// delegates.
        /// </summary>
        private void SaveCommLog(string data)
        {
            // The running number is taken from the log's count when the row is built. After the
            // log starts trimming at 1024 rows the numbers stop increasing.
            ListViewItem item = new ListViewItem((listView_CommHistory.Items.Count + 1).ToString());
            item.SubItems.Add(DateTime.Now.ToString());
            item.SubItems.Add("Out");
            item.SubItems.Add(data);

            if (listView_CommHistory.InvokeRequired == true)
            {
                Invoke(xfAddLogLVItem, item);
                Invoke(xfSetStripText, data);
            }
            else
            {
                _fAddLogLVItem(item);
                _fSetStripText(data);
            }
        }

        private void saveRecord(string filename)
        {
            int k;

            Utility.EzINI ezINI = new EzINI();
            ezINI.Open(filename);

            // Writes the same keys loadRecord reads. Row k is stored as cmdk in both the Commands
            // and Checked sections.
            ezINI.WriteKey("Status", "Counts",
                    listView_TextCommandList.Items.Count.ToString());

            for (k = 0; k < listView_TextCommandList.Items.Count; k++)
            {
                ezINI.WriteKey("Commands", "cmd" + (k).ToString(),
                    listView_TextCommandList.Items[k].SubItems[1].Text);

                ezINI.WriteBool("Checked", "cmd" + (k).ToString(),
                    listView_TextCommandList.Items[k].Checked);


            }

            ezINI.WriteInt("Config", "Delay", Convert.ToInt32(numericUpDown_BatchSendDelay.Value));
            ezINI.WriteBool("Config", "Loop", checkBox_LoopSend.Checked);


            // The file is written only on Flush; the calls before it only change the INI object.
            ezINI.Flush();
        }

        /// <summary>
        /// Sends a single row. The button is disabled while CmdTransX runs and the row comes from
        /// the button's TabIndex-1. It reads the committed column 1 text, which the TextBox's Leave
        /// handler updates when focus moves to the button.
        /// </summary>
        private void sendBtn_Click(object sender, EventArgs e)
        {

            ((Button)sender).Enabled = false;
            string cmdTxt;

            cmdTxt = listView_TextCommandList.Items[((Button)sender).TabIndex - 1].SubItems[1].Text;
            if (cmdTxt.Length > 0)
            {
                CmdTransX(cmdTxt);
            }

            ((Button)sender).Enabled = true;
        }

        private void SetContentToLastLine(string data)
        {
            // Item text and TextBox are both written so the two copies of the command stay in
            // step.
            listView_TextCommandList.Items[listView_TextCommandList.Items.Count - 1].SubItems[1].Text = data;
            ((TextBox)(listView_TextCommandList.GetEmbeddedControl(1, listView_TextCommandList.Items.Count - 1))).Text =
                data;
        }

        private void SetContentToCurrentLine(string data)
        {
            listView_TextCommandList.Items[_CurrentRow].SubItems[1].Text = data;
            ((TextBox)(listView_TextCommandList.GetEmbeddedControl(1, _CurrentRow))).Text =
                data;
        }

        /// <summary>
        /// Enter commits the box's text. On the last row it appends a new row and focuses it;
        /// otherwise it focuses the next row's box. Because TabIndex is one-based, column 1 at
        /// index TabIndex is the next row.
        /// </summary>
        private void txtBox_OnEnter(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                listView_TextCommandList.Items[((TextBox)sender).TabIndex - 1].SubItems[1].Text
                    = ((TextBox)sender).Text;
                if (listView_TextCommandList.Items.Count == ((TextBox)sender).TabIndex)
                {
                    AddExtraLine(true);
                }
                else
                    ((TextBox)listView_TextCommandList.GetEmbeddedControl(1,
                        ((TextBox)sender).TabIndex)).Focus();
            }
        }
        private void txtBox_OnLeaveFocus(object sender, EventArgs e)
        {
            // Commits the text whenever the box loses focus. This is the copy that batch sends and
            // send buttons read.
            listView_TextCommandList.Items[((TextBox)sender).TabIndex - 1].SubItems[1].Text = ((TextBox)sender).Text;
        }

        private void txtBox_OnTextChanged(object sender, EventArgs e)
        {
            // Only the exact text @L or @l opens the picker, so typing a path by hand after @L
            // does not open it again.
            string buffer = ((TextBox)sender).Text;

            if (buffer == "@L" || buffer == "@l")
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.InitialDirectory = _lastWorkPath;
                openFileDialog.CheckPathExists = true;
                openFileDialog.CheckFileExists = true;

                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    ((TextBox)sender).Text = "@L" + openFileDialog.FileName;
                    _lastWorkPath = Path.GetDirectoryName(openFileDialog.FileName);
                }
                else
                    ((TextBox)sender).Text = string.Empty;
            }


        }


        /// <summary>
        /// In colour mode the working bitmap is saved as it is. In monochrome it is first converted
        /// to 1bpp indexed and then saved.
        /// </summary>
        private void saveGraphImage(string path)
        {
            if (_SystemUsingColorMode == true)
            {
                _GraphicForWorking.Save(path);
            }
            else
            {
                Bitmap bitmap = exTools.ConvertBitmapFormat(_GraphicForWorking, PixelFormat.Format1bppIndexed);
                bitmap.Save(path);
            }

        }

        private void tabControlMain_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Turning the tooltip off and on again hides any tip still showing from the previous
            // tab.
            toolTip_Hint.Active = false;   //关闭ToolTip
            toolTip_Hint.Active = true;    //再次使能ToolTip


            // FormMain_Load sets the index to -1 before it is ready, so that state does nothing.
            if (tabControlMain.SelectedIndex == -1)
            {
                return;
            }

            // Unless offline is ticked, the command and drawing tabs need an open connection.
            // Without one the handler switches back to the first tab and warns.
            if (cb_OFFLine.Checked == false)
            {
                if (tabControlMain.SelectedIndex == 1 ||
                    tabControlMain.SelectedIndex == 2 ||
                    tabControlMain.SelectedIndex == 3)
                {
                    if (myComm == null)
                    {
                        // Setting SelectedIndex raises this event again with index 0. After it
                        // returns, the checks below also read 0, so neither tab-specific branch
                        // runs.
                        tabControlMain.SelectedIndex = 0;

                        MessageBox.Show(GetRscString("MessageBox_commportset"),
                                GetRscString("MessageBox_commportset_title"),
                                MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }


            if (tabControlMain.SelectedIndex == 1)
            {
                toolStripStatusLabel.Text = "There are " + listView_TextCommandList.Items.Count.ToString() + " Commands";

                if (listView_TextCommandList.Items.Count == 0)
                    AddExtraLine();
                // Makes sure a row exists, then focuses the last row's TextBox so typing goes
                // straight into the list.
                listView_TextCommandList.Items[listView_TextCommandList.Items.Count - 1].Focused = true;
                listView_TextCommandList.GetEmbeddedControl(1, listView_TextCommandList.Items.Count - 1).Select();
            }
            else if (tabControlMain.SelectedIndex == 2)
            {
                toolStripStatusLabel.Text = GetRscString("Message_SpecialMouseOperation");
                // Forces DrawGrids to repaint the stored cells the next time the drawing tab
                // paints.
                _DoReDrawGridDots = true;
            }

            // The colour selector is visible only on the drawing tab and only in colour mode. It
            // is rebuilt first if the user has closed it.
            if (tabControlMain.SelectedIndex == 2)
            {
                if (colorbox.IsDisposed)
                {
                    this.colorbox = new myColorSelector();
                    colorbox.Parent = this;
                }

                colorbox.mainformHandle = meHandle;
                if (colorbox.IsAccessible == false)
                {
                    if (_SystemUsingColorMode == true)
                    {
                        colorbox.Show();
                    }
                    else
                    {
                        colorbox.Hide();
                    }
                }

            }
            else
            {
                if (colorbox != null)
                {
                    colorbox.Hide();
                }

            }

        }


        /// <summary>
        /// Copies the double-clicked command's Tag (the CODE_n template text) into the current row.
        /// If that row is the last one, a new row is appended and focused so the next pick goes on
        /// a fresh line.
        /// </summary>
        private void listViewDeviceCommandsTable_DoubleClick(object sender, EventArgs e)
        {
            SetContentToCurrentLine((string)listViewDeviceCommandsTable.Items[
                listViewDeviceCommandsTable.SelectedIndices[0]].Tag);

            if (listView_TextCommandList.Items.Count - 1 == _CurrentRow)
            {
                AddExtraLine(true);

            }

            // The status bar shows column 2 of the picked command, which LoadATCommands fills from
            // FORMAT_n.
            toolStripStatusLabel.Text = "The Command [ " +
                listViewDeviceCommandsTable.Items[listViewDeviceCommandsTable.SelectedIndices[0]].SubItems[2].Text +
                    " ] has been set to command list , you should modify it's parameters later";
        }

        /// <summary>
        /// Saves the MQTT settings, the text-image size, the font and the language to the registry,
        /// then disposes the connection. Any exception from Dispose is caught, and myComm ends up
        /// null either way.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.myRegistry.WriteString("CONFIG", "MQQTserver", dlgMqtt.txtMqttIP);
            Program.myRegistry.WriteInt("CONFIG", "MQQTport", dlgMqtt.iMqttPort);

            Program.myRegistry.WriteString("CONFIG", "MQQTssid", dlgMqtt.txtSSID);
            Program.myRegistry.WriteString("CONFIG", "MQQTuserid", dlgMqtt.txtID);

            Program.myRegistry.WriteInt("CONFIG", "TextImage_Width", _BoxSize.Width);
            Program.myRegistry.WriteInt("CONFIG", "TextImage_Height", _BoxSize.Height);

            Program.myRegistry.WriteString("CONFIG", "TextImage_FontName", _fontName);
            Program.myRegistry.WriteInt("CONFIG", "LANGUAGE", _LanguageIndex);


            if (myComm != null)
            {
                try
                {
                    myComm.Dispose();
                    myComm = null;
                }
                catch (Exception)
                {
                    myComm = null;
                }

            }
        }

        public string AppUserFolder = string.Empty;
        public string PathResCfg = string.Empty;
        /// <summary>
        /// Prepares the form: resolution list, registry, the seven pages, fonts, colour mode,
        /// language, thread delegates, sketch arrays, port list, page buttons, brightness bar,
        /// effect combos and MQTT defaults. Order matters: the registry must exist before
        /// comboLanguage is set, and myPages before cb_ColorSet is checked, because both of those
        /// assignments run handlers that use them.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            AppUserFolder = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
            PathResCfg = System.IO.Path.Combine(AppUserFolder, "ResCfg.dat");

            // On first run, ResCfg.dat is copied from the working folder into the user's AppData
            // folder, and from then on the resolution table is read from and saved to that copy.
            if (!System.IO.File.Exists(PathResCfg))
                System.IO.File.Copy("ResCfg.dat", PathResCfg);


            // ResolutionMatrix is created only when ResCfg.dat opens. It must contain at least one
            // entry, because every page starts at entry 0.
            ReloadResolutionConfig();

            Program.myRegistry = new tons.EzRegistry("Tons", "EzDisplay");

            myPages = new GraphPageContent[_TotalPages];

            for (byte i = 0; i < _TotalPages; i++)
            {
                // Every page starts unmodified, in resolution mode 0 with the first resolution
                // entry.
                myPages[i] = new GraphPageContent(i, false, 0, ResolutionMatrix[0]);
            }

            // Reading Handle creates the window handle if it does not exist yet, so the colour
            // selector always gets a valid target.
            meHandle = this.Handle;

            invRect = new Rectangle(_FontMatrixGridZeroPointX, _FontMatrixGridZeroPointY, 826, 606);

            _fontName = Program.myRegistry.GetString("CONFIG", "TextImage_FontName", "Arial");
            _fontStyle = FontStyle.Regular;
            _BoxSize = new Size(
                Program.myRegistry.GetInt("CONFIG", "TextImage_Width", _DrawGridMatrixZeroPointX1),
                Program.myRegistry.GetInt("CONFIG", "TextImage_Height", 120));


            // Tab selection is cleared here and set to 0 later. The change back to 0 then raises
            // SelectedIndexChanged once everything it uses has been set up.
            tabControlMain.SelectedIndex = -1;

            int fontIndex = 0;
            // Lists every installed font family and remembers where the saved font appears. If the
            // saved font is not installed, index 0 is used.
            foreach (FontFamily item in FontFamily.Families)
            {
                comboBox_FontNames.Items.Add(item.Name);
                if (item.Name == _fontName)
                {
                    _fontNameIndexDefault = fontIndex;
                }
                fontIndex++;
            }
            comboBox_FontNames.SelectedIndex = _fontNameIndexDefault;


            // Colour mode starts on. Checking cb_ColorSet further down runs its handler, which
            // sets the matching palette byte, page flags and selector visibility.
            _SystemUsingColorMode = true;

            if (_SystemUsingColorMode == true)
                _ImageColorFormat = PixelFormat.Format8bppIndexed;
            else
                _ImageColorFormat = PixelFormat.Format1bppIndexed;

            // Selecting the saved language runs comboLanguage_SelectedIndexChanged, which loads
            // the command table for that language and sets the window title.
            comboLanguage.SelectedIndex = Program.myRegistry.GetInt("CONFIG", "LANGUAGE", 0);


            xfGetLVItemsCheck = _fGetLVItemsCheck;
            xfGetLVItemsCount = _fGetLVItemsCount;
            xfGetLVItemText = _fGetLVItemText;
            xfAddLogLVItem = _fAddLogLVItem;
            xfSetStripText = _fSetStripText;
            xfEndProcess = _fEndProcess;

            // Both arrays hold 64×64 = 4096 entries, filled row by row so that entry row*64+column
            // describes that cell.
            xFontMaker = new structFontMakerInfo[_DrawGridMatrixHeightMax * _DrawGridMatrixHeightMax];
            xSketchMaker = new structFontMakerInfo[_DrawGridMatrixHeightMax * _DrawGridMatrixHeightMax];

            for (int i1 = 0; i1 < _DrawGridMatrixHeightMax; i1++)
            {
                for (int jj = 0; jj < _DrawGridMatrixHeightMax; jj++)
                {
                    int dk = i1 * _DrawGridMatrixHeightMax + jj;
                    xFontMaker[dk] = new structFontMakerInfo(i1, jj);
                    xSketchMaker[dk] = new structFontMakerInfo(i1, jj);

                }
            }
            tabControlMain.SelectedIndex = 0;

            // Entries 0 and 1 are always TCP and MQTT, and serial ports start at index 2.
            // button_Connect_Click and comboBox_UartPort_SelectedIndexChanged depend on this
            // order.
            comboBox_UartPort.Items.Clear();

            comboBox_UartPort.Items.Add("[TCP / IP Connection]");
            comboBox_UartPort.Items.Add("[MQTT Connection]");

            List<string> portNames = Comm_UART_Module.GetActivePortsFullName();
            if (portNames != null)
            {
                foreach (string item in portNames)
                {
                    comboBox_UartPort.Items.Add(item);
                }
            }

            btCurrentPage = btPageSet_1;

            btPagePtr = new Button[_TotalPages];
            btPagePtr[0] = btPageSet_1;
            btPagePtr[1] = btPageSet_2;
            btPagePtr[2] = btPageSet_3;
            btPagePtr[3] = btPageSet_4;
            btPagePtr[4] = btPageSet_5;
            btPagePtr[5] = btPageSet_6;
            btPagePtr[6] = btPageSet_7;

            cb_ColorSet.Checked = true;

            this.DoubleBuffered = true;



            // tabPage2 is a myPageClass. doPage2Paint is subscribed to its xc_CallByOnPaint event
            // and redraws the grid, drag outline and preview.
            this.tabPage2.xc_CallByOnPaint += doPage2Paint;
            for (int iLoop = 0; iLoop < _TotalPages; iLoop++)
            {
                btPagePtr[iLoop].Click += btPageSet_Click;
            }

            // Baud entries come from resources. Index 1 is the one selected by default.
            cbBaudRate.SelectedIndex = 1;

            // The bar has three positions, 0 to 2, which brightnessBar_ValueChanged maps to levels
            // 1, 6 and 11.
            brightnessBar = new TrackBar();
            brightnessBar.Location = new Point(241, 110 + 14);
            brightnessBar.Height = 36;
            brightnessBar.Maximum = 2;
            brightnessBar.Value = 1;
            brightnessBar.LargeChange = 2;
            brightnessBar.Width = 128;

            brightnessBar.ValueChanged += brightnessBar_ValueChanged;

            groupBox2.Controls.Add(brightnessBar);

            BrightnessbarText = new Label();
            BrightnessbarText.Name = "BrightnessbarText";
            BrightnessbarText.Text = GetRscString("BrightnessbarText.Text");
            BrightnessbarText.Location = new Point(241, 110);
            groupBox2.Controls.Add(BrightnessbarText);

            // A blank first item means no effect. The effect handlers ignore index 0 and send
            // SelectedIndex-1, so the item labelled 0 sends 0.
            combo_AnimationEffect.Items.Add(" ");
            for (int iLoop = 0; iLoop < 8; iLoop++)
            {
                combo_AnimationEffect.Items.Add(iLoop.ToString());
            }

            combo_ColorEffect.Items.Add(" ");
            for (int iLoop = 0; iLoop < 10; iLoop++)
            {
                combo_ColorEffect.Items.Add(iLoop.ToString());
            }

            dlgMqtt.txtMqttIP = Program.myRegistry.GetString("CONFIG", "MQQTserver", "broker.hivemq.com");
            dlgMqtt.iMqttPort = Program.myRegistry.GetInt("CONFIG", "MQQTport", 1883);

            dlgMqtt.txtSSID = Program.myRegistry.GetString("CONFIG", "MQQTssid", "SSID");

            // The default client ID is "PC_" followed by the hash code of the product name.
            dlgMqtt.txtID = Program.myRegistry.GetString("CONFIG", "MQQTuserid", "PC_" +
                        System.Windows.Forms.Application.ProductName.GetHashCode().ToString());

        }

        /// <summary>
        /// Sends ATbf with the spinner value, 0 to 10, each time the spinner changes. SendCommand
        /// does nothing when there is no connection.
        /// </summary>
        private void ncSingleAniSpeed_ValueChanged(object sender, EventArgs e)
        {
            int miAnispeed = (int)nudSingleAniSpeed.Value;
            string cmd = string.Format("ATbf=({0})", miAnispeed);
            SendCommand(cmd);

        }

        /// <summary>
        /// Uses the same ATbf command as the single-page speed, but takes its value from the
        /// multi-page spinner.
        /// </summary>
        private void ncMultiAniSpeed_ValueChanged(object sender, EventArgs e)
        {
            int miAnispeed = (int)nudMultiAniSpeed.Value;
            string cmd = string.Format("ATbf=({0})", miAnispeed);

            SendCommand(cmd);

        }

        private void ncMultiPageInterval_ValueChanged(object sender, EventArgs e)
        {

            int miInterval = (int)nudMultiPageInterval.Value;
            // Interval value 0 to 10, taken straight from the spinner.
            string cmd = string.Format("ATbe=({0})", miInterval);

            SendCommand(cmd);
        }

        void brightnessBar_ValueChanged(object sender, EventArgs e)
        {

            // Maps the bar position to a level: 0→1, 1→6, 2→11.
            int Level = (brightnessBar.Value * 5) + 1;
            string cmd = string.Format("ATf2=({0})", Level);
            SendCommand(cmd);
        }

        /// <summary>
        /// Paints a 10-pixel ring straight onto the button's window. The ring is not part of the
        /// button's own painting, so the next repaint removes it.
        /// </summary>
        void CircleButton_MouseHover(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (!btn.Enabled)
                return;

            Pen pen = new Pen(Color.BlueViolet, 10);
            Graphics g = Graphics.FromHwnd(btn.Handle);
            g.DrawArc(pen, 3, 3, btn.Width - 7, btn.Height - 7, 0, 360);
            pen.Dispose();
            g.Dispose();
        }

        void CircleButton_MouseLeave(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            if (!btn.Enabled)
                return;

            // Covers the hover ring by drawing the same arc in the button's back colour.
            Pen pen = new Pen(btn.BackColor, 10);
            Graphics g = Graphics.FromHwnd(btn.Handle);
            g.DrawArc(pen, 3, 3, btn.Width - 7, btn.Height - 7, 0, 360);
            pen.Dispose();
            g.Dispose();
        }

        [DllImport("user32.dll", CharSet = CharSet.Unicode)]
        public static extern int PostMessage(IntPtr hwnd, uint wMsg, int wParam, int lParam);

        /// <summary>
        /// Matches a System.Timers.Timer Elapsed handler, which runs on a pool thread. PostMessage
        /// only queues the message, so the form handles it later on its own thread.
        /// </summary>
        private void fDoSync(Object source, ElapsedEventArgs e)
        {
            PostMessage(meHandle, 0xF001, 0, 0);

        }


        private void comboBox_FontNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Rebuilds the preview image only when there is text to render.
            _fontName = comboBox_FontNames.Text;
            if (textBox_Text2Image.Text.Length > 0)
                SetPictureCursor(true);
        }

        /// <summary>
        /// Renders the text box content in the current font, style and size, and returns null when
        /// the box is empty. In colour mode the inversion flag is flipped, so by default the text
        /// gets the chosen colour on pure black, which DrawBmpOnMatrix treats as empty. Palette
        /// byte 0 is drawn with fakeBlack so that it still shows.
        /// </summary>
        private Bitmap GetTextImage(bool cinv = false)
        {
            if (textBox_Text2Image.Text.Length == 0)
            {
                return null;
            }

            Bitmap imagebmp;

            if (_SystemUsingColorMode == true)
            {
                cinv = !cinv;
            }

            Color dColor;
            Color bColor;

            // In colour mode with the default argument, bColor is black and dColor is the chosen
            // colour, or fakeBlack for byte 0. In monochrome the two roles are swapped.
            if (cinv == true)
            {
                bColor = Color.Black;
                if (iUsedColor == 0)
                {
                    dColor = fakeBlack;
                }
                else
                {
                    dColor = exTools.ConvertByteToColor(iUsedColor);
                }
            }
            else
            {

                if (iUsedColor == 0)
                {
                    bColor = fakeBlack;
                }
                else
                {
                    bColor = exTools.ConvertByteToColor(iUsedColor);
                }

                dColor = Color.Black;
            }

            imagebmp = exTools.CreateImageFromText(
                exTools.GetTextImageSize(
                    textBox_Text2Image.Text, _fontName, _fontStyle, _fontSize),
                textBox_Text2Image.Text, dColor, bColor,
                _fontName, _fontStyle, _fontSize, false);

            return imagebmp;
        }

        /// <summary>
        /// With bModify set, disposes the old BmpCursor and renders a new one from the text. Any
        /// non-empty text marks the image ready to place; empty text clears that state and resets
        /// the preview box cursor.
        /// </summary>
        void SetPictureCursor(bool bModify)
        {
            if (textBox_Text2Image.Text.Length > 0)
            {
                if (bModify == true)
                {
                    if (CursorDrawString != null)
                    {
                        CursorDrawString = null;
                    }
                    if (BmpCursor != null) BmpCursor.Dispose();
                    BmpCursor = GetTextImage();
                }

                bImageReadyForPlace = true;
            }
            else
            {
                bImageReadyForPlace = false;
                pictureBox_PageA.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Paints tabPage2: the grid and stored cells first, then the drag outline while a Ctrl
        /// drag is active, then the text preview at ptx. Both the outline and the preview are drawn
        /// over the grid.
        /// </summary>
        private void doPage2Paint(PaintEventArgs e)
        {
            if (e == null)
                return;

            DrawGrids(e);

            if (_bFillBlockAction == true)
            {
                Graphics myGraphics = e.Graphics;

                int x, y, w, h;
                // Same corner maths as MouseMove. ptStart (410,50) and ptEnd (400,60) give x=400,
                // y=50, w=11, h=11; the +1 counts both end pixels.
                x = ptStart.X > ptEnd.X ? ptEnd.X : ptStart.X;
                y = ptStart.Y > ptEnd.Y ? ptEnd.Y : ptStart.Y;

                w = ptEnd.X - ptStart.X;
                if (w < 0)
                    w = -w;
                w += 1;

                h = ptEnd.Y - ptStart.Y;
                if (h < 0)
                    h = -h;
                h += 1;

                rectFillblock = new Rectangle(x, y, w, h);

                if (bDrawCircle == true)
                    myGraphics.DrawEllipse(exSelPen, rectFillblock);
                else
                    myGraphics.DrawRectangle(exSelPen, rectFillblock);
            }

            if (textBox_Text2Image.Text.Length > 0 && ptx != null)
            {
                DrawBmpOnMatrix(e, BmpCursor, ptx.Col, ptx.Row);
            }
        }

        /// <summary>
        /// Overlays bmp on the grid with its top-left at column pc, row pr. Drawing stops at the
        /// page edge or the bitmap edge, and cells at negative positions are skipped, since the -10
        /// preview offset can push the corner off the grid. Colour mode draws every pixel that is
        /// not pure black in iUsedColor; monochrome draws every pixel whose R is not 255 as 255.
        /// </summary>
        private void DrawBmpOnMatrix(PaintEventArgs e, Bitmap bmp, int pc, int pr)
        {
            // The guard tests BmpCursor while the loop reads the bmp argument. The only caller
            // passes BmpCursor, so the two are the same.
            if (BmpCursor == null)
            {
                return;
            }

            Color pixel;
            int myWidth = myPages[CurrentPageNo].ResolutionInfo.Width;
            int myHeight = myPages[CurrentPageNo].ResolutionInfo.Height;

            for (int row = pr; row < myHeight; row++)
            {
                if (row - pr >= bmp.Height)
                    break;

                for (int col = pc; col < myWidth; col++)
                {
                    if (col - pc >= bmp.Width)
                        break;

                    if (col >= 0 && row >= 0)
                    {
                        pixel = bmp.GetPixel(col - pc, row - pr);
                        if (_SystemUsingColorMode == true)
                        {
                            if (pixel.R != 0 || pixel.G != 0 || pixel.B != 0)
                                DrawDataBox(e, col, row, true, iUsedColor);
                        }
                        else if (pixel.R != 255)
                        {
                            DrawDataBox(e, col, row, true, 255);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the visible grid area black, then draws myHeight+1 horizontal and myWidth+1
        /// vertical lines with width capped at 256. For a 16×32 page with GridSize 10 and PosY 30,
        /// horizontal lines run from y=30 to y=350, each from x=400 to x=560.
        /// </summary>
        private void DrawGrids(PaintEventArgs e)
        {
            int X, Y;
            Graphics myGraphics = e.Graphics;

            if (myPages == null)
            {
                return;
            }

            int myWidth = myPages[CurrentPageNo].ResolutionInfo.Width;
            if (myWidth > _DrawGridMatrixWidthMax)
            {
                myWidth = _DrawGridMatrixWidthMax;
            }

            int myHeight = myPages[CurrentPageNo].ResolutionInfo.Height;

            myGraphics.FillRectangle(bbgc, gridBlocks);
            for (Y = 0; Y <= myHeight; Y++)
            {

                myGraphics.DrawLine(spen,
                    new Point(_DrawGridMatrixZeroPointX1,
                        myPages[CurrentPageNo].ResolutionInfo.PosY +
                        Y * myPages[CurrentPageNo].ResolutionInfo.GridSize),
                    new Point(_DrawGridMatrixZeroPointX1 +
                        myWidth * myPages[CurrentPageNo].ResolutionInfo.GridSize,
                        myPages[CurrentPageNo].ResolutionInfo.PosY +
                        Y * myPages[CurrentPageNo].ResolutionInfo.GridSize));

            }

            for (X = 0; X <= myWidth; X++)
            {

                myGraphics.DrawLine(spen,
                    new Point(_DrawGridMatrixZeroPointX1 +
                        X * myPages[CurrentPageNo].ResolutionInfo.GridSize,
                        myPages[CurrentPageNo].ResolutionInfo.PosY),
                    new Point(_DrawGridMatrixZeroPointX1 +
                        X * myPages[CurrentPageNo].ResolutionInfo.GridSize,
                        myPages[CurrentPageNo].ResolutionInfo.PosY +
                        myHeight * myPages[CurrentPageNo].ResolutionInfo.GridSize));

            }

            // Cells are read at column X plus the scroll offset, so a wide page shows the slice
            // that the scroll bar has selected.
            if (_DoReDrawGridDots == true)
            {
                for (Y = 0; Y < myHeight; Y++)
                {
                    for (X = 0; X < myWidth; X++)
                    {
                        if (myPages[CurrentPageNo].xSketchMaker[X + _xSlidePositionOffset, Y] != 0)
                        {
                            DrawDataBox(e, X, Y, true, myPages[CurrentPageNo].xSketchMaker[X + _xSlidePositionOffset, Y]);
                        }
                    }
                }
            }
        }

        void ActHScrollbarSliding(object sender, EventArgs e)
        {
            // Only the grid area is invalidated, and DrawGrids redraws it from the new offset.
            _xSlidePositionOffset = theScrollBar.Value;
            tabPage2.Invalidate(gridBlocks);

            theLabel.Text = "Position : " + _xSlidePositionOffset.ToString();
        }

        /// <summary>
        /// Applies a resolution to all seven pages. It resets the pattern position and scroll
        /// offset, decides whether EEPROM save is allowed, rebuilds the preview box, grid rectangle
        /// and scroll bar, recolours the page buttons, and reports the size to the device when
        /// patterns are enabled. When the new choice matches the board's own resolution, it reads
        /// the display back.
        /// </summary>
        private void comboBox_Resolution_SelectedIndexChanged(object sender, EventArgs e)
        {
            byte resIndex = 0;

            // btPageSet_Click sets the index to -1 before choosing the page's mode, so this event
            // fires even when the index ends up the same. The -1 pass returns here.
            if (comboBox_Resolution.SelectedIndex < 0)
                return;

            bStarted = true;

            resIndex = (byte)comboBox_Resolution.SelectedIndex;

            _PatternPosX = 0;
            _PatternPosY = 0;
            _xSlidePositionOffset = 0;

            // ReNew writes 0 into numUDX and numUDY. If a value actually changes, their handlers
            // send AT21 or AT22 to the device.
            ReNew();

            // EEPROM save is enabled only for 16×32 or for square sizes 5, 8, 12, 16, 24 or 32.
            // 24×24 enables it; 32×16 does not.
            EnableSaveToEeprom(
                (ResolutionMatrix[resIndex].Width == 16 && ResolutionMatrix[resIndex].Height == 32) ||
                (
                ResolutionMatrix[resIndex].Width == ResolutionMatrix[resIndex].Height &&
                (
                ResolutionMatrix[resIndex].Width == 5 ||
                ResolutionMatrix[resIndex].Width == 8 ||
                ResolutionMatrix[resIndex].Width == 12 ||
                ResolutionMatrix[resIndex].Width == 16 ||
                ResolutionMatrix[resIndex].Width == 32 ||
                ResolutionMatrix[resIndex].Width == 24))
                );



            // All pages share one resolution, so switching resolution here changes every page, not
            // only the current one.
            for (byte jj = 0; jj < _TotalPages; jj++)
            {
                myPages[jj].SetResolution(resIndex, ResolutionMatrix[resIndex], _SystemUsingColorMode);
            }
            BuildNewPictureBox();
            textBox_Text2Image.Text = string.Empty;
            int X = myPages[CurrentPageNo].ResolutionInfo.Width;
            if (X > _DrawGridMatrixWidthMax)
            {
                X = _DrawGridMatrixWidthMax;
            }
            int Y = myPages[CurrentPageNo].ResolutionInfo.Height;

            // Pixel area of the visible grid. GridSize 10, PosY 30 and a 16×32 page give (400, 30,
            // 160, 320).
            gridBlocks = new Rectangle(_DrawGridMatrixZeroPointX1, myPages[CurrentPageNo].ResolutionInfo.PosY,
                myPages[CurrentPageNo].ResolutionInfo.GridSize * X,
                myPages[CurrentPageNo].ResolutionInfo.GridSize * Y);

            if (ResolutionMatrix[resIndex].bUseScrollBar == true)
            {
                if (theScrollBar == null)
                {
                    theScrollBar = new HScrollBar();
                    tabPage2.Controls.Add(theScrollBar);

                    theLabel = new Label();
                    tabPage2.Controls.Add(theLabel);
                }

                theScrollBar.Location = new Point(

ResolutionMatrix[resIndex].ScrollX,
ResolutionMatrix[resIndex].ScrollY

                    );
                theScrollBar.SmallChange = 1;
                theScrollBar.LargeChange = 5;

                theScrollBar.ValueChanged += ActHScrollbarSliding;
                theScrollBar.Width = 768;
                theScrollBar.Minimum = 0;
                // HScrollBar can only reach Maximum-LargeChange+1, so LargeChange is added back.
                // For width 320: Maximum = 63+5 = 68, the reachable value is 64 = 320-256, and the
                // last visible column is 319.
                theScrollBar.Maximum = ResolutionMatrix[resIndex].Width - _DrawGridMatrixWidthMax - 1;
                theScrollBar.Maximum = theScrollBar.Maximum + theScrollBar.LargeChange;
                theScrollBar.Value = 0;
                theScrollBar.Visible = true;

                theLabel.Location = new Point(ResolutionMatrix[resIndex].ScrollX,
    ResolutionMatrix[resIndex].ScrollY + theScrollBar.Height + 2);

                theLabel.Width = 100;
                theLabel.Text = "Position : 0";
                theLabel.Visible = true;
            }
            else
            {
                if (theScrollBar != null)
                {
                    theScrollBar.Visible = false;
                    theLabel.Visible = false;
                }
            }

            UpdateAllPageButtons();
            this.Refresh();

            // With patterns enabled and a connection open, the device is told the new width and
            // height.
            if (_PatternEnabled == true)
            {

                if (myComm != null)
                {
                    SendCommand("AT23=(" +
                        ResolutionMatrix[resIndex].Width.ToString() + "," +
                        ResolutionMatrix[resIndex].Height.ToString() + ")");
                }
            }

            // Reads the display back only when the selection changed since the last call and
            // matches the board's width and height.
            if (iLastResolutionIndex != comboBox_Resolution.SelectedIndex)
            {
                if (ResolutionMatrix[resIndex].Width == _BoardInfo.Width
                        && ResolutionMatrix[resIndex].Height == _BoardInfo.Height)
                {
                    DoActReadFromDisplay();
                }
            }
            iLastResolutionIndex = comboBox_Resolution.SelectedIndex;
        }

        /// <summary>
        /// The current page's button is yellow, or orange once edited; the other buttons are white,
        /// or cyan once edited. Only the other buttons are repainted right away.
        /// </summary>
        void UpdateAllPageButtons()
        {
            for (byte m = 0; m < _TotalPages; m++)
            {
                if (CurrentPageNo != m)
                {
                    if (myPages[m].Modified)
                        btPagePtr[m].BackColor = (Color.Cyan);
                    else
                        btPagePtr[m].BackColor = (Color.White);

                    btPagePtr[m].Update();
                }
                else
                {
                    if (myPages[m].Modified)
                        btPagePtr[m].BackColor = (Color.Orange);
                    else
                        btPagePtr[m].BackColor = (Color.Yellow);
                }
            }
        }

        /// <summary>
        /// When the resolution asks for a picture box, shows the current page at one screen pixel
        /// per pixel, 2 pixels larger for the border. Otherwise the box is hidden.
        /// </summary>
        void BuildNewPictureBox()
        {
            if (myPages[CurrentPageNo].ResolutionInfo.bUsePicBox == true)
            {
                this.pictureBox_PageA.Visible = true;
                this.pictureBox_PageA.Image = null;

                this.pictureBox_PageA.Location = new
                    Point(myPages[CurrentPageNo].ResolutionInfo.PicBoxX,
                    myPages[CurrentPageNo].ResolutionInfo.PicBoxY);

                this.pictureBox_PageA.Image = myPages[CurrentPageNo].GetBitmap();
                this.pictureBox_PageA.Width = myPages[CurrentPageNo].ResolutionInfo.Width + 2;
                this.pictureBox_PageA.Height = myPages[CurrentPageNo].ResolutionInfo.Height + 2;
                this.pictureBox_PageA.Invalidate();
            }
            else
                this.pictureBox_PageA.Visible = false;
        }

        private void textBox_Text2Image_TextChanged(object sender, EventArgs e)
        {
            // Any text edit rebuilds the preview image and makes the next paint redraw the stored
            // cells.
            SetPictureCursor(true);
            _DoReDrawGridDots = true;
        }

        /// <summary>
        /// Switches between monochrome and colour. Monochrome forces palette byte 255 and hides the
        /// selector; colour starts at byte 12 and shows it. The change applies to every page,
        /// clears the preview text, picks the matching image format, and tells the device the bit
        /// depth (8 or 1) when patterns are enabled.
        /// </summary>
        private void cb_ColorSet_CheckedChanged(object sender, EventArgs e)
        {
            _SystemUsingColorMode = cb_ColorSet.Checked;

            if (_SystemUsingColorMode == false)
            {
                iUsedColor = 255;
                if (colorbox.IsDisposed == false)
                {
                    colorbox.Hide();
                }
            }
            else
            {
                if (colorbox == null)
                {
                    this.colorbox = new myColorSelector();
                }
                if (colorbox.IsDisposed == false)
                {
                    colorbox.Show();
                }
                iUsedColor = 12;
            }
            pb_Color.Enabled = _SystemUsingColorMode;
            labelColor.Enabled = _SystemUsingColorMode;

            // The colour swatch always shows the byte now in use, so it also updates when
            // monochrome forces 255.
            pb_Color.BackColor = exTools.ConvertByteToColor(iUsedColor);

            for (byte x = 0; x < _TotalPages; x++)
            {
                myPages[x].bIsColorData = _SystemUsingColorMode;
            }

            textBox_Text2Image.Text = string.Empty;

            BuildNewPictureBox();

            UpdateAllPageButtons();

            tabPage2.Invalidate();

            if (_SystemUsingColorMode == true)
            {
                _ImageColorFormat = PixelFormat.Format8bppIndexed;
            }
            else
            {
                _ImageColorFormat = PixelFormat.Format1bppIndexed;
            }

            if (_PatternEnabled == true)
                if (myComm != null)
                {
                    if (_SystemUsingColorMode == true)
                        SendCommand("AT24=(8)");
                    else SendCommand("AT24=(1)");

                }

        }

        private void pb_Color_Click(object sender, EventArgs e)
        {
            // The user may have closed the selector, so a new one is built before it gets the
            // handle and is shown.
            if (colorbox.IsDisposed == true)
            {
                this.colorbox = new myColorSelector();
            }

            this.colorbox.mainformHandle = meHandle;
            this.colorbox.Show();
        }

        private void numericUpDown_FontSzie_ValueChanged(object sender, EventArgs e)
        {
            // Rebuilds the preview only when the integer size really changed. Any exception from
            // rendering is caught and ignored, so the size still changes.
            if (_fontSize != Convert.ToInt32(numericUpDown_FontSzie.Value))
            {
                _fontSize = Convert.ToInt32(numericUpDown_FontSzie.Value);
                try
                {
                    if (textBox_Text2Image.Text.Length > 0)
                    {
                        SetPictureCursor(true);
                    }

                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Rebuilds _fontStyle from the check boxes, starting from Regular. Item 2 stands alone:
        /// choosing it unchecks items 0, 1, 3 and 4 and leaves Regular. Otherwise item 2 is
        /// unchecked and items 0, 1, 3 and 4 add Bold, Italic, Strikeout and Underline, so items 0
        /// and 4 give Bold|Underline.
        /// </summary>
        private void checkedListBox_Style_SelectedValueChanged(object sender, EventArgs e)
        {
            _fontStyle = FontStyle.Regular;
            if (checkedListBox_Style.SelectedIndex == 2)
            {
                checkedListBox_Style.SetItemCheckState(0, CheckState.Unchecked);
                checkedListBox_Style.SetItemCheckState(1, CheckState.Unchecked);

                checkedListBox_Style.SetItemCheckState(3, CheckState.Unchecked);
                checkedListBox_Style.SetItemCheckState(4, CheckState.Unchecked);

                checkedListBox_Style.SetItemCheckState(2, CheckState.Checked);
            }
            else
            {
                if (checkedListBox_Style.GetItemCheckState(2) == CheckState.Checked)
                {
                    checkedListBox_Style.SetItemCheckState(2, CheckState.Unchecked);
                }

                for (int i = 0; i < 5; i++)
                {

                    if (checkedListBox_Style.GetItemCheckState(i) == CheckState.Checked)
                    {
                        switch (i)
                        {
                            case 0:
                                _fontStyle |= FontStyle.Bold;
                                break;
                            case 1:
                                _fontStyle |= FontStyle.Italic;
                                break;
                            case 3:
                                _fontStyle |= FontStyle.Strikeout;
                                break;
                            case 4:
                                _fontStyle |= FontStyle.Underline;
                                break;
                        }
                    }
                }

            }
            if (textBox_Text2Image.Text.Length > 0)
            {
                SetPictureCursor(true);
            }
        }

        /// <summary>
        /// Sends ATfa=() and reads the reply into res. If the first byte read is 0x45, it sends the
        /// two-byte probe and reads again. The call counts as a success when the first byte finally
        /// differs from 0x45. Returns false with no log when there is no connection.
        /// </summary>
        private bool RequestResolution(ref byte[] res)
        {
            bool b;
            string resSendstr;
            b = false;
            resSendstr = string.Empty;

            string req = "ATfa=()";
            byte[] probe = new byte[4];
            probe[0] = 0xFA;
            probe[1] = 0;

            if (myComm == null)
                return false;

            if (myComm.SendText(req, -1))
            {
                if (myComm.GetByte(ref res, 0, 0x45, 0) > 0)
                {
                    if (res[0] == 0x45)
                    {
                        myComm.SendBinary(probe, 0, 2);
                        myComm.GetByte(ref res, 0, 0x45, 0);
                    }

                    if (res[0] != 0x45)
                    {
                        b = true;
                        resSendstr = GetRscString("Message_savecommlog11") + req;
                    }
                }
                else
                    resSendstr = GetRscString("Message_savecommlog12") + req;

            }
            else
            {
                resSendstr = GetRscString("Message_savecommlog13") + req;
            }

            SaveCommLog(resSendstr);

            return b;
        }

        /// <summary>
        /// Opens any file, with no filter, and loads it into the current page after clearing it.
        /// How the file is decoded is up to the page's Load.
        /// </summary>
        private void button_TxtImageLoad_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.InitialDirectory = _lastWorkPath;
            openFileDialog.CheckPathExists = true;
            openFileDialog.CheckFileExists = true;
            openFileDialog.FilterIndex = 1;
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                _DoReDrawGridDots = true;
                _lastWorkPath = Path.GetDirectoryName(openFileDialog.FileName);

                myPages[CurrentPageNo].Clear();
                myPages[CurrentPageNo].Load(openFileDialog.FileName);

                BuildNewPictureBox();
                tabPage2.Invalidate();
            }
        }

        /// <summary>
        /// Saves the current page as a BMP through the page's Save, not through saveGraphImage.
        /// </summary>
        private void button_TxtImageSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.InitialDirectory = _lastWorkPath;
            saveFileDialog.AddExtension = true;
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.Filter = "Bitmap files (*.BMP)|*.BMP";
            saveFileDialog.FilterIndex = 1;
            saveFileDialog.DefaultExt = "bmp";
            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                _lastWorkPath = Path.GetDirectoryName(saveFileDialog.FileName);

                myPages[CurrentPageNo].Save(saveFileDialog.FileName);
            }
        }

        private void button_Fnt_Clear_Click(object sender, EventArgs e)
        {
            // Only the current page is cleared, and only after the user confirms.
            if (MessageBox.Show(GetRscString("MessageBox_ClearDrawing"), GetRscString("MessageBox_ClearDrawing_Title"),
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
            {

                myPages[CurrentPageNo].Clear();

                BuildNewPictureBox();
                tabPage2.Invalidate();
            }
        }

        /// <summary>
        /// Sends the current page to the device as raw data. Colour mode sends one byte per pixel;
        /// monochrome packs those bytes into bits with ConvertByteToBit, using the page's width and
        /// height.
        /// </summary>
        private void button_ImageSend_Click(object sender, EventArgs e)
        {
            byte[] bmpBuffer = null;

            if (myComm == null)
            {
                MessageBox.Show(GetRscString("MessageBox_imagesendclick"), GetRscString("MessageBox_imagesendclick_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            button_ImageSend.Enabled = false;


            if (_SystemUsingColorMode == true)
                bmpBuffer = myPages[CurrentPageNo].GetByteArray(false, 0xff, 0);
            else
            {
                byte[] tmp = myPages[CurrentPageNo].GetByteArray(false, 0xff, 0);
                bmpBuffer = exTools.ConvertByteToBit(
                    tmp, 0,
                    myPages[CurrentPageNo].ResolutionInfo.Width,
                    myPages[CurrentPageNo].ResolutionInfo.Height);
            }

            SendHex(bmpBuffer, 0, bmpBuffer.Length);

            bmpBuffer = null;


            button_ImageSend.Enabled = true;
        }

        private void StopSingleAnimation_Click(object sender, EventArgs e)
        {
            //Linkup Animation stop
            SendCommand("ATfd=(0)");
            // Resetting the combo to 0 selects the entry that its handler ignores, so no second
            // command is sent.
            SinglePageAnimation.SelectedIndex = 0;
        }

        private void StopMultiAnimation_Click(object sender, EventArgs e)
        {
            //Linkup Animation stop
            SendCommand("ATfd=(0)");
            MultiPageAnimation.SelectedIndex = 0;
        }

        private void MultiPageAnimation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (MultiPageAnimation.SelectedIndex > 0)
            {
                // Multi-page items 1 to 15 send 16 to 30, while single-page items send 1 to 15.
                // Item 0 sends nothing and serves as the reset position.
                string cmd = string.Format("ATfd=({0})", MultiPageAnimation.SelectedIndex + 15);

                SendCommand(cmd);
            }
        }

        private void SinglePageAnimation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SinglePageAnimation.SelectedIndex > 0)
            {
                string cmd = string.Format("ATfd=({0})", SinglePageAnimation.SelectedIndex);

                SendCommand(cmd);
            }
        }



        private void cb_OFFLine_CheckedChanged(object sender, EventArgs e)
        {
            // Offline mode locks the connection controls. It also lets
            // tabControlMain_SelectedIndexChanged open the other tabs without a connection.
            button_Connect.Enabled = !cb_OFFLine.Checked;
            comboBox_UartPort.Enabled = !cb_OFFLine.Checked;
            cbBaudRate.Enabled = !cb_OFFLine.Checked;
        }

        private void comboBox_UartPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The TCP and MQTT entries do not use a baud rate, so its combo and label are hidden.
            if (comboBox_UartPort.SelectedIndex == 0)
            {
                cbBaudRate.Visible = false;
                label1.Visible = false;

                return;
            }

            if (comboBox_UartPort.SelectedIndex == 1)
            {
                cbBaudRate.Visible = false;
                label1.Visible = false;

                return;
            }

            cbBaudRate.Visible = true;
            label1.Visible = true;
        }

        private void StartPageSliding_Click(object sender, EventArgs e)
        {
            // The spinner limits the count to 2 to 7. The decimal value is written into the
            // command as text.
            SendCommand("ATdf=(" + MultiPagesSwitchingCounter.Value + ")");
        }

        private void button_Append_Click(object sender, EventArgs e)
        {
            AddExtraLine(true);
        }

        private void button_Insert_Click(object sender, EventArgs e)
        {
            InsertExtraLine(true);
        }

        private void button_Delete_Click(object sender, EventArgs e)
        {
            DeleteLine();
        }

        private void butAdc_Click(object sender, EventArgs e)
        {
            SendCommand("ATf3=()");
        }

        private void combo_ColorEffect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_ColorEffect.SelectedIndex > 0)
            {
                // Blank item 0 sends nothing; item "0" at index 1 sends 0, and so on up to 9.
                string cmd = string.Format("ATcd=({0})", combo_ColorEffect.SelectedIndex - 1);
                SendCommand(cmd);
            }
        }

        private void tabControl1_Selecting(object sender, TabControlCancelEventArgs e)
        {
            //如果tabPage2被選取到，就去取消選取的動作，直接終止這個事件
            if (_PatternEnabled == false && e.TabPageIndex == 2)
            {
                // Without PATTERN_EX the third sub-tab cannot be selected.
                // comboLanguage_SelectedIndexChanged also blanks its caption.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Builds a QR image of the text box content with error correction level Q, using the
        /// spinner value 1 to 10 as pixels per module, and makes it the image to place. MouseDown
        /// places an image only while the text box is not empty, and editing the text replaces
        /// BmpCursor with a text image again.
        /// </summary>
        private void btQRCode_Click(object sender, EventArgs e)
        {
            QRCodeGenerator qrGenerator = new QRCodeGenerator();
            QRCode qrc = new QRCode(qrGenerator.CreateQrCode(textBox_Text2Image.Text, QRCodeGenerator.ECCLevel.Q, false, false, QRCodeGenerator.EciMode.Default, -1));

            BmpCursor = qrc.GetGraphic(Convert.ToInt16(nmQRSize.Value));
            bImageReadyForPlace = true;
        }

        /// <summary>
        /// Returns the text between the first symbolS at or after iStartPos and its matching
        /// symbolE, with nested pairs counted, or an empty string when no match is found. For
        /// "x{1,{2},3}y" from 0 it returns "1,{2},3". When the two symbols are equal, depth simply
        /// flips, so the next occurrence closes the block.
        /// </summary>
        public string fGetMatchedBlock(string data, int iStartPos, char symbolS, char symbolE)
        {
            int openPos, index, depth;
            string tmp = string.Empty;
            char[] checkchars = new char[] { symbolS, symbolE };

            openPos = data.IndexOf(symbolS, iStartPos);
            index = iStartPos;
            depth = 0;
            while (true)
            {
                index = data.IndexOfAny(checkchars, index);
                if (index >= 0)
                {
                    if (symbolS == symbolE)
                    {
                        depth = 1 - depth;
                    }
                    else
                    {
                        if (data[index] == symbolS)
                            depth++; // forward
                        else
                            depth--; // backward
                    }
                }
                else
                {
                    tmp = "";
                    break;
                }

                if (depth == 0)
                {
                    tmp = data.Substring(openPos + 1, index - openPos - 1);
                    break;
                }
                index++;
            }
            return tmp;
        }

        /// <summary>
        /// Converts one hex digit by its character code. Digits subtract 48, upper-case letters 55,
        /// lower-case letters 87, so 'b' (98) gives 11. There is no validation.
        /// </summary>
        public int fGetHexVal(char hex)
        {
            int val = hex;

            return val - (val < 58 ? 48 : (val < 97 ? 55 : 87));
        }

        /// <summary>
        /// Accumulates hex digits four bits at a time: "1F" gives 1*16+15 = 31. Digits past the
        /// eighth shift earlier ones out of the int.
        /// </summary>
        private int fGetHexval(string codes)
        {
            int i = 0;
            int val = 0;

            for (int j = 0; j < codes.Length; j++)
            {
                val <<= 4;
                i = codes[j];
                val += (i) - (i < 58 ? 48 : (i < 97 ? 55 : 87));

            }
            return val;
        }

        /// <summary>
        /// Accumulates decimal digits by character code: "255" gives 255. Signs or other characters
        /// are not rejected and produce unrelated values.
        /// </summary>
        private int fGetDecimal(string codes)
        {
            int i = 0;
            int val = 0;

            for (int j = 0; j < codes.Length; j++)
            {
                val *= 10;
                i = codes[j];
                val += (i) - 48;

            }
            return val;
        }


        /// <summary>
        /// Turns text such as "0x1f, 20, 0AH" into bytes {31, 20, 10}. Entries are split on
        /// sepChar, and the text is upper-cased first. A 0X prefix, a \X prefix (two hex digits
        /// taken) or an H suffix marks hex, anything else is decimal, and the cast keeps the low 8
        /// bits. Returns null when nothing is left after trimming.
        /// </summary>
        public byte[] fGetBinFromArrayTxt(string cbtxt, char sepChar = ',')
        {
            int iCount, cpos, ei;
            char[] delim = new char[] { ' ', '\t', '\n', '\r' };// 定義分解字元(不作分解字元但會從Split結果被去除)
            char[] delim2;
            string tmp;
            byte[] buf;

            bool bused0x;
            int header;

            delim2 = new char[] { sepChar };

            cbtxt = cbtxt.ToUpper();
            //****************** step 1: cutoff valid here **********************
            cbtxt = cbtxt.Trim(delim);
            // Dropping trailing separators keeps "1,2," at two entries instead of three with an
            // empty last one.
            cbtxt = cbtxt.TrimEnd(delim2);
            //********************** step 2 : split *****************************

            if (cbtxt.Length == 0)
                return null;

            iCount = 0;

            foreach (char c in cbtxt)
            {
                if (c == sepChar)
                    iCount++;
            }
            // Number of entries = separators + 1, counted after trimming, so "1, 2, 3" allocates
            // three bytes.
            iCount++;

            buf = new byte[iCount];

            cpos = 0;

            for (int j = 0; j < iCount; j++)
            {
                bused0x = false;
                ei = cbtxt.IndexOf(sepChar, cpos);
                if (ei == -1)
                    ei = cbtxt.Length;

                tmp = cbtxt.Substring(cpos, ei - cpos);
                tmp = tmp.Trim(delim);


                // Tested in order, so an entry containing 0X is never read as an H-suffixed value.
                if ((header = tmp.IndexOf("0X")) >= 0)
                {
                    bused0x = true;
                    tmp = tmp.Substring(header + 2);
                }
                else if ((header = tmp.IndexOf("\\X")) >= 0)//c syntax
                {
                    bused0x = true;
                    tmp = tmp.Substring(header + 2, 2);
                }
                else if ((header = tmp.IndexOf("H")) >= 0)
                {
                    bused0x = true;
                    tmp = tmp.Substring(0, header);
                }
                if (bused0x == true)
                {
                    buf[j] = (byte)fGetHexval(tmp);
                }
                else
                {
                    buf[j] = (byte)fGetDecimal(tmp);
                }
                cpos = ei + 1;
            }
            return buf;
        }

        /// <summary>
        /// Loads a source file holding a byte array into the current page. The array text is the
        /// first {...} block, otherwise the first [...] block, otherwise the whole file. It is
        /// split on commas if any are present, otherwise on spaces. Text of two characters or fewer
        /// leaves the page untouched.
        /// </summary>
        private void but_LoadCode_Click(object sender, EventArgs e)
        {
            string arrayText = string.Empty;
            byte[] data;

            OpenFileDialog openFileDialog = new OpenFileDialog();
            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                StreamReader myReader = new StreamReader(openFileDialog.FileName);

                string fileText = myReader.ReadToEnd();
                myReader.Close();
                myReader.Dispose();

                if (fileText.IndexOf('{') >= 0)
                {
                    arrayText = fGetMatchedBlock(fileText, 0, '{', '}');
                }
                else if (fileText.IndexOf('[') >= 0)
                {
                    arrayText = fGetMatchedBlock(fileText, 0, '[', ']');
                }
                else
                {
                    arrayText = fileText;
                }

                if (arrayText.Length > 2)
                {
                    if (arrayText.IndexOf(',') >= 0)
                    {
                        data = fGetBinFromArrayTxt(arrayText, ',');
                    }
                    else
                    {
                        data = fGetBinFromArrayTxt(arrayText, ' ');
                    }

                    myPages[CurrentPageNo].Clear();
                    myPages[CurrentPageNo].SetDataToMatrix(data, false);
                    BuildNewPictureBox();
                    tabPage2.Invalidate();
                }
            }
        }

        private void combo_AnimationEffect_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (combo_AnimationEffect.SelectedIndex > 0)
            {
                // Same offset as the colour effect combo: index 1 sends 0, up to index 8 sending
                // 7.
                string cmd = string.Format("ATce=({0})", combo_AnimationEffect.SelectedIndex - 1);
                SendCommand(cmd);
            }
        }

        /// <summary>
        /// Opens a FormContent window with the current page's bytes: one byte per pixel in colour
        /// mode, packed bits in monochrome.
        /// </summary>
        private void buttonShowCCode_Click(object sender, EventArgs e)
        {
            FormContent f1 = new FormContent();
            if (_SystemUsingColorMode == true)
                f1.dataPtr = myPages[CurrentPageNo].GetByteArray(false, 0xff, 0);
            else
                f1.dataPtr =
                    Utility.exTools.ConvertByteToBit(
                        myPages[CurrentPageNo].GetByteArray(false, 0xff, 0), 0,
                        myPages[CurrentPageNo].ResolutionInfo.Width,
                        myPages[CurrentPageNo].ResolutionInfo.Height);

            f1.dataType = 0;
            f1.Show();
            f1.DoDisplay();
        }


        /// <summary>
        /// Kept as a field so buttonResolutionConfig_Click can rewrite the same CONFIG section that
        /// ReloadResolutionConfig read.
        /// </summary>
        EzINI rescfg = new EzINI();
        /// <summary>
        /// Each key in CONFIG holds 11 comma-separated values: width, height, grid size (a byte),
        /// PosX, PosY, use-picture-box flag, its X and Y, use-scrollbar flag, its X and Y.
        /// buttonResolutionConfig_Click writes them in this same order. Entries are sorted by
        /// width, and each one becomes a combo item "W * H", the text GetResolution matches
        /// against.
        /// </summary>
        private void ReloadResolutionConfig()
        {
            resolutionset EachResolutionValue;
            if (rescfg.Open(PathResCfg) == true)
            {
                List<string> Keys = rescfg.GetAllKeyNames("CONFIG");

                ResolutionMatrix = new List<resolutionset>();

                for (int i = 0; i < Keys.Count; i++)
                {
                    string[] o = tons.ExtTools.SplitStringToArray(rescfg.GetString("CONFIG", Keys[i], "*"), ',');

                    EachResolutionValue = new resolutionset(Convert.ToInt32(o[0]), Convert.ToInt32(o[1]),
                            Convert.ToByte(o[2]),
                                Convert.ToInt32(o[3]), Convert.ToInt32(o[4]),
                                Convert.ToBoolean(o[5]),
                                Convert.ToInt32(o[6]), Convert.ToInt32(o[7]),
                                Convert.ToBoolean(o[8]),
                                Convert.ToInt32(o[9]), Convert.ToInt32(o[10])
                    );

                    ResolutionMatrix.Add(EachResolutionValue);
                }
                // List.Sort is not stable, so entries with equal widths may change order, and with
                // it their combo indexes.
                ResolutionMatrix.Sort((x, y) => x.Width.CompareTo(y.Width));
            }

            comboBox_Resolution.Items.Clear();

            string d;
            foreach (resolutionset item in ResolutionMatrix)
            {
                d = item.Width.ToString() + " * " + item.Height.ToString();
                comboBox_Resolution.Items.Add(d);
            }
        }


        /// <summary>
        /// Opens the resolution editor. If it reports changes, the CONFIG section is cleared and
        /// rewritten from ResolutionMatrix with keys 1 to n, then flushed. The list and combo are
        /// reloaded in every case.
        /// </summary>
        private void buttonResolutionConfig_Click(object sender, EventArgs e)
        {
            FormResCfg frc = new FormResCfg();
            frc.ShowDialog();

            if (frc.bModified)
            {
                int i = 1;
                string rl;
                rescfg["CONFIG"].Section.Clear();
                for (int jj = 0; jj < ResolutionMatrix.Count; jj++)
                {
                    rl = ResolutionMatrix[jj].Width.ToString() + "," +
                    ResolutionMatrix[jj].Height.ToString() + "," +
                    ResolutionMatrix[jj].GridSize.ToString() + "," +
                    ResolutionMatrix[jj].PosX.ToString() + "," +
                    ResolutionMatrix[jj].PosY.ToString() + "," +
                    ResolutionMatrix[jj].bUsePicBox.ToString() + "," +
                    ResolutionMatrix[jj].PicBoxX.ToString() + "," +
                    ResolutionMatrix[jj].PicBoxY.ToString() + "," +
                    ResolutionMatrix[jj].bUseScrollBar.ToString() + "," +
                    ResolutionMatrix[jj].ScrollX.ToString() + "," +
                    ResolutionMatrix[jj].ScrollY.ToString();

                    rescfg.WriteKey("CONFIG", i.ToString(), rl);
                    i++;
                }
                rescfg.Flush();
            }
            ReloadResolutionConfig();
        }


        /// <summary>
        /// Opens a link of the selected kind: entry 0 TCP through the IP dialog, entry 1 MQTT
        /// (awaited), any other entry a serial port at the chosen baud rate. On success it reads
        /// the board's resolution and sends ATfd=(0); on failure it explains why unless the dialog
        /// was cancelled. The new clsCommSet is disposed whenever no link was made.
        /// </summary>
        private async void button_Connect_Click(object sender, EventArgs e)
        {
            string tmp = string.Empty;
            DialogResult ret = DialogResult.Cancel;

            // Monochrome with byte 255 is set first. GetResolution switches colour back on if the
            // board reports it.
            cb_ColorSet.Checked = _SystemUsingColorMode = false;
            iUsedColor = 255;

            int iBaudRateValue;

            // A baud rate must be selected even for TCP and MQTT, where it is not used.
            if (comboBox_UartPort.SelectedIndex < 0
                || cbBaudRate.SelectedIndex < 0)
            {
                return;
            }

            myComm = new clsCommSet();

            bool connected = false;

            if (comboBox_UartPort.SelectedIndex == 0)
            {
                dlgIP.Top = this.Top + 60;
                dlgIP.Left = this.Left + 60;

                ret = dlgIP.ShowDialog();
                if (ret == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    tmp = dlgIP.txtIPAddress + ":" + dlgIP.iPortNum.ToString();
                    connected = myComm.TcpConnect(dlgIP.txtIPAddress, dlgIP.iPortNum);

                    if (connected)
                        propertyGrid_Comm.SelectedObject = myComm.tcp.Client;
                }
            }
            else if (comboBox_UartPort.SelectedIndex == 1)
            {
                dlgMqtt.Top = this.Top + 60;
                dlgMqtt.Left = this.Left + 60;

                ret = dlgMqtt.ShowDialog();
                if (ret == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;

                    connected = await myComm.MqttConnect(dlgMqtt.txtMqttIP, dlgMqtt.iMqttPort, dlgMqtt.txtID, dlgMqtt.txtSSID);
                    if (connected)
                        propertyGrid_Comm.SelectedObject = myComm.myMqtt.Entity;
                }
            }
            else
            {
                // The port name is taken from between the last "(" and the last ")" of the item
                // text, so "USB Serial Device (COM5)" gives COM5.
                tmp = comboBox_UartPort.Text.Substring(comboBox_UartPort.Text.LastIndexOf("(") + 1);
                tmp = tmp.Substring(0, tmp.LastIndexOf(")"));

                // The baud rate is parsed from the combo item's text.
                iBaudRateValue = Convert.ToInt32(cbBaudRate.SelectedItem.ToString());

                connected = myComm.UartConnect(tmp, iBaudRateValue);
                if (connected)
                    propertyGrid_Comm.SelectedObject = myComm.uart.GetDevice();
            }

            Cursor = Cursors.Default;

            if (connected)
            {
                bShouldSaveTemp = true;

                bGraphModeCatched = false;
                cbBaudRate.Enabled = false;

                button_Connect.Enabled = false;
                button_ClosePort.Enabled = true;

                propertyGrid_Comm.Refresh();

                // GetResolution may select a resolution, which runs its handler and can read the
                // display back over the new link.
                GetResolution();

                //Linkup Animation stop
                SendCommand("ATfd=(0)");
            }
            else if (ret != DialogResult.Cancel)
            {
                // The message names the target (host:port for TCP, the port name for serial) and
                // the connection's last exception.
                if (myComm.lastException != null)
                {
                    msg = string.Format(GetRscString("MessageBox_resolutionComprtError"),
                        tmp, myComm.lastException == null ? "" : myComm.lastException.Message);

                }
                else
                {
                    msg = "Can not connect to the specified target";
                }

                MessageBox.Show(msg, GetRscString("MessageBox_resolutionComprtError_title"), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            if (!connected)
            {
                myComm.Dispose();
                myComm = null;
            }
        }


        private void FormMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Saves the selector's position while it still exists, before the form closes.
            if (colorbox.IsDisposed == false)
            {
                Program.myRegistry.WriteInt("CONFIG", "COLORBOXPOSX", colorbox.Left);
                Program.myRegistry.WriteInt("CONFIG", "COLORBOXPOSY", colorbox.Top);
            }
        }

        /// <summary>
        /// Clears the property grid and disposes the link. myComm must not be null here, which
        /// holds while the button is enabled only after a successful connect.
        /// </summary>
        private void button_ClosePort_Click(object sender, EventArgs e)
        {
            propertyGrid_Comm.SelectedObject = null;
            propertyGrid_Comm.Refresh();

            myComm.Dispose();
            myComm = null;

            button_Connect.Enabled = true;
            button_ClosePort.Enabled = false;
            cbBaudRate.Enabled = true;
        }

        private void butDec_Click(object sender, EventArgs e)
        {
            SendCommand("ATf4=()");
        }

        /// <summary>
        /// Same send, check and log pattern as SendCommand, with the mode index placed in ATf7=(n).
        /// myComm must be set before calling.
        /// </summary>
        private void SendGraphicModeCode(int modeIdx)
        {
            string result;
            string data = "ATf7=(" + (modeIdx).ToString() + ")";

            if (myComm.SendText(data, -1) == true)
            {
                if (myComm.CheckForResponse(true, 0x45, 5))
                {
                    result = GetRscString("Message_savecommlog11") + data;
                }
                else
                {
                    result = GetRscString("Message_savecommlog12") + data;
                }
            }
            else
            {
                result = GetRscString("Message_savecommlog13") + data;
            }

            SaveCommLog(result);
        }

        /// <summary>
        /// Same as SendGraphicModeCode but sends ATf6=(n).
        /// </summary>
        private void SendTextModeCode(int modeIdx)
        {
            string result;
            string data = "ATf6=(" + (modeIdx).ToString() + ")";

            if (myComm.SendText(data, -1) == true)
            {
                if (myComm.CheckForResponse(true, 0x45, 5))
                {
                    result = GetRscString("Message_savecommlog11") + data;
                }
                else
                {
                    result = GetRscString("Message_savecommlog12") + data;
                }
            }
            else
            {
                result = GetRscString("Message_savecommlog13") + data;
            }

            SaveCommLog(result);

        }

        /// <summary>
        /// Rebuilds the port list in the order FormMain_Load uses, with TCP and MQTT first, and
        /// clears the selection so a stale port cannot be connected.
        /// </summary>
        private void But_ReCheck_Click(object sender, EventArgs e)
        {
            bGraphModeCatched = false;
            comboBox_UartPort.Items.Clear();
            comboBox_UartPort.SelectedIndex = -1;

            comboBox_UartPort.Items.Add("[TCP / IP Connection]");
            comboBox_UartPort.Items.Add("[MQTT Connection]"); 

            List<string> portNames = Comm_UART_Module.GetActivePortsFullName();
            if (portNames != null)
            {
                foreach (string item in portNames)
                {
                    comboBox_UartPort.Items.Add(item);
                }
            }
        }

        /// <summary>
        /// Returns a cell's inner pixel rectangle, inset by 1 so the grid lines stay visible. Cells
        /// outside the page give width 0, which the DrawDataBox overloads check. GridSize 10, PosY
        /// 30 and cell (2,3) give (421, 61, 9, 9).
        /// </summary>
        private Rectangle GetBoxRect(int c, int r)
        {
            Rectangle DrawRect = new Rectangle(-1, -1, 0, 0);

            int X = myPages[CurrentPageNo].ResolutionInfo.Width;
            int Y = myPages[CurrentPageNo].ResolutionInfo.Height;

            int x = c;
            int y = r;
            if (y < 0 || y >= Y) return DrawRect;
            if (x < 0 || x >= X) return DrawRect;

            DrawRect = new Rectangle(_DrawGridMatrixZeroPointX1 + x * myPages[CurrentPageNo].ResolutionInfo.GridSize + 1,
                myPages[CurrentPageNo].ResolutionInfo.PosY + y * myPages[CurrentPageNo].ResolutionInfo.GridSize + 1,
                myPages[CurrentPageNo].ResolutionInfo.GridSize - 1,
                myPages[CurrentPageNo].ResolutionInfo.GridSize - 1);

            return DrawRect;
        }

        private void DrawDataBox(PaintEventArgs e, int c, int r, bool bDrawOrClear, byte color)
        {
            Graphics formGraphics = e.Graphics;
            Rectangle DrawRect = GetBoxRect(c, r);

            // Off-page cells have width 0 and are skipped. Clearing paints black, the grid's
            // background.
            if (DrawRect.Width > 0)
            {
                if (bDrawOrClear)
                {
                    Brush aBrush = new SolidBrush(Utility.exTools.ConvertByteToColor(color));

                    formGraphics.FillRectangle(aBrush, DrawRect);
                    aBrush.Dispose();
                }
                else
                {
                    formGraphics.FillRectangle(blackBrush, DrawRect);
                }
            }
        }

        /// <summary>
        /// Paints one cell straight onto tabPage2's window outside of Paint, for immediate feedback
        /// while drawing. The next repaint redraws it from the sketch only when _DoReDrawGridDots
        /// is set.
        /// </summary>
        private void DrawDataBox(int c, int r, bool bDrawOrClear, byte color)
        {
            Graphics g;
            g = Graphics.FromHwnd(tabPage2.Handle);

            if (g == null)
                return;

            Rectangle DrawRect = GetBoxRect(c, r);
            if (DrawRect.Width > 0)
            {
                if (bDrawOrClear)
                {
                    Brush aBrush = new SolidBrush(Utility.exTools.ConvertByteToColor(color));
                    g.FillRectangle(aBrush, DrawRect);
                    aBrush.Dispose();
                }
                else
                {
                    g.FillRectangle(blackBrush, DrawRect);
                }
            }
            g.Dispose();
        }

        /// <summary>
        /// Maps a pixel to a grid cell by integer division from the grid origin: GridSize 10 and
        /// x=425 give column 2. With verify, points off the grid return null. Without verify it
        /// never returns null, and since division truncates toward zero, pixels up to one cell left
        /// of or above the grid still map to column or row 0.
        /// </summary>
        private clsGridPosCR CalculatePosition(int x, int y, bool verify = true)
        {
            bool positionOk = false;
            int iY = 0;
            int iX;

            int WidthX = myPages[CurrentPageNo].ResolutionInfo.Width;
            int HeightY = myPages[CurrentPageNo].ResolutionInfo.Height;

            if (verify == true)
            {
                if (x >= _DrawGridMatrixZeroPointX1 &&
                    x <= _DrawGridMatrixZeroPointX1 + WidthX * myPages[CurrentPageNo].ResolutionInfo.GridSize &&
                    y >= myPages[CurrentPageNo].ResolutionInfo.PosY &&
                    y <= myPages[CurrentPageNo].ResolutionInfo.PosY +
                    HeightY * myPages[CurrentPageNo].ResolutionInfo.GridSize)
                {
                    positionOk = true;
                }

                if (positionOk == false) return null;
            }

            iX = (x - _DrawGridMatrixZeroPointX1) / myPages[CurrentPageNo].ResolutionInfo.GridSize;
            iY = (y - myPages[CurrentPageNo].ResolutionInfo.PosY) / myPages[CurrentPageNo].ResolutionInfo.GridSize;

            if (verify == true)
            {
                if (iX < 0 || iY < 0) return null;
                // The bounds test above includes the right and bottom edge pixel, which maps to
                // column Width or row Height. This second test rejects those.
                if (iX >= WidthX || iY >= HeightY) return null;

            }

            return new clsGridPosCR(iX, iY);
        }

        /// <summary>
        /// Switches the edited page. Both buttons are recoloured, the resolution combo is set to -1
        /// and then to the page's mode so the grid is rebuilt, the page's colour mode is restored,
        /// and ATfc=(page) is sent. The preview text is cleared even when the same page is clicked
        /// again.
        /// </summary>
        private void btPageSet_Click(object sender, EventArgs e)
        {
            btLastPage = btCurrentPage;
            btCurrentPage = (Button)sender;

            if (btLastPage != btCurrentPage)
            {
                LastPageNo = CurrentPageNo;
                CurrentPageNo = Convert.ToByte(btCurrentPage.Tag);

                btLastPage.BackColor = myPages[LastPageNo].Modified ? Color.Cyan : Color.White;
                btLastPage.Update();

                btCurrentPage.BackColor = myPages[CurrentPageNo].Modified ? Color.Orange : Color.Yellow;
                btCurrentPage.Update();

                comboBox_Resolution.SelectedIndex = -1;
                comboBox_Resolution.SelectedIndex = myPages[CurrentPageNo].ResolutionMode;

                cb_ColorSet.Checked = myPages[CurrentPageNo].bIsColorData;

                string cmd = string.Format("ATfc=({0})", CurrentPageNo);
                SendCommand(cmd);
            }
            textBox_Text2Image.Text = string.Empty;
        }

        /// <summary>
        /// The base class runs first, then three custom messages are read. 0xF010 carries a palette
        /// byte in WParam and becomes the drawing colour. 0xF020 and 0xF030 switch the wait cursor
        /// on and off.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);

            switch (m.Msg)
            {
                case 0xF010:
                    iUsedColor = (byte)(int)m.WParam;
                    pb_Color.BackColor = exTools.ConvertByteToColor(iUsedColor);
                    rbru = new SolidBrush(pb_Color.BackColor);
                    break;
                case 0xF020:
                    this.Cursor = Cursors.WaitCursor;
                    break;
                case 0xF030:
                    this.Cursor = Cursors.Default;
                    break;
            }
        }

        /// <summary>
        /// Fills the cells covered by the Ctrl-drag rectangle, or by its inscribed ellipse, with
        /// iUsedColor. A corner off the grid is taken as cell (0,0) or (Width,Height). A cell is
        /// filled when its CenterPos lies inside the shape, so with GridSize 10 a drag from x=405
        /// to x=434 tests columns 0 to 3 by their centres.
        /// </summary>
        private void doExtraActions()
        {
            GraphicsPath curve = null;

            if (bDrawCircle == true)
            {
                curve = new System.Drawing.Drawing2D.GraphicsPath();
                curve.AddEllipse(rectFillblock);
            }

            clsGridPosCR ca = CalculatePosition(rectFillblock.X, rectFillblock.Y, true);
            if (ca == null)
            {
                ca = new clsGridPosCR(0, 0);
            }

            clsGridPosCR cb = CalculatePosition(rectFillblock.X + rectFillblock.Width, rectFillblock.Y + rectFillblock.Height, true);
            if (cb == null)
            {
                cb = new clsGridPosCR(myPages[CurrentPageNo].ResolutionInfo.Width, myPages[CurrentPageNo].ResolutionInfo.Height);
            }

            if (cb.Row > myPages[CurrentPageNo].ResolutionInfo.Height)
                cb.Row = myPages[CurrentPageNo].ResolutionInfo.Height;

            if (cb.Col > myPages[CurrentPageNo].ResolutionInfo.Width)
                cb.Col = myPages[CurrentPageNo].ResolutionInfo.Width;

            // The loops stop before Width and Height, so the clamped far corner cannot index past
            // the page.
            for (int i = ca.Col; i <= cb.Col && i < myPages[CurrentPageNo].ResolutionInfo.Width; i++)
            {
                for (int j = ca.Row; j <= cb.Row && j < myPages[CurrentPageNo].ResolutionInfo.Height; j++)
                {
                    if (bDrawCircle == true)
                    {
                        if (curve.IsVisible(myPages[CurrentPageNo].CenterPos[i, j]) == true)
                            myPages[CurrentPageNo].xSketchMaker[i + _xSlidePositionOffset, j] = iUsedColor;
                    }
                    else
                    {
                        if (rectFillblock.Contains(myPages[CurrentPageNo].CenterPos[i, j]))
                            myPages[CurrentPageNo].xSketchMaker[i + _xSlidePositionOffset, j] = iUsedColor;
                    }
                }
            }

            tabPage2.Invalidate();
        }

        #region Mouse_Events
        /// <summary>
        /// Handles a click on the drawing tab. With preview text present it stamps the image at the
        /// same -10 cell offset the preview uses. With Ctrl held it starts a rectangle drag (left
        /// button) or an ellipse drag (other buttons). Otherwise the left button paints a cell and
        /// the right erases it. The first edit marks the page modified and turns its button orange.
        /// </summary>
        private void tabPage2_MouseDown(object sender, MouseEventArgs e)
        {
            // Not verified, so a click anywhere on the tab gives a cell. The bounds checks further
            // down keep sketch writes on the page.
            clsGridPosCR gp = CalculatePosition(e.X, e.Y, false);

            if (gp == null)
                return;

            if (myPages[CurrentPageNo].Modified == false)
            {
                myPages[CurrentPageNo].Modified = true;
                btPagePtr[CurrentPageNo].BackColor = Color.Orange;
                btPagePtr[CurrentPageNo].Update();
            }
            if (textBox_Text2Image.Text.Length > 0)
            {
                gp.Col = gp.Col - 10;
                gp.Row = gp.Row - 10;
                myPages[CurrentPageNo].SetBmpToMatrix(BmpCursor, iUsedColor, gp.Col + _xSlidePositionOffset, gp.Row);
                // Clearing the text ends placement, so each image is stamped once.
                textBox_Text2Image.Text = string.Empty;
                pictureBox_PageA.Image = myPages[CurrentPageNo].GetBitmap();
                pictureBox_PageA.Update();
                return;
            }


            // The high bit of GetAsyncKeyState means the key is down right now. Only the left Ctrl
            // key is tested.
            if ((WinAPI.USER.GetAsyncKeyState((int)Keys.LControlKey) & 0x8000) != 0)
            {
                _bStartDrawDot = false;
                _bFillBlockAction = true;

                ptStart = e.Location;
                if (e.Button == MouseButtons.Left)
                {
                    bDrawCircle = false;
                }
                else
                {
                    bDrawCircle = true;
                }

                return;
            }

            _bStartDrawDot = true;

            if (gp == null)
            {
                return;
            }

            _DoReDrawGridDots = true;


            int X = myPages[CurrentPageNo].ResolutionInfo.Width;
            int Y = myPages[CurrentPageNo].ResolutionInfo.Height;

            if (e.Button == MouseButtons.Left)
            {
                // The column plus scroll offset must lie inside the full page width, and the row
                // inside its height, before the sketch is written.
                if (gp.Col >= 0 && gp.Col + _xSlidePositionOffset < X
                    && gp.Row >= 0 && gp.Row < Y)
                {
                    myPages[CurrentPageNo].xSketchMaker[gp.Col + _xSlidePositionOffset, gp.Row] = iUsedColor;
                    DrawDataBox(gp.Col, gp.Row, true, iUsedColor);
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                if (gp.Col >= 0 && gp.Col + _xSlidePositionOffset < X
                    && gp.Row >= 0 && gp.Row < Y)
                {
                    myPages[CurrentPageNo].xSketchMaker[gp.Col + _xSlidePositionOffset, gp.Row] = 0;
                    DrawDataBox(gp.Col, gp.Row, false, 0);
                }

            }
        }

        /// <summary>
        /// During a Ctrl drag it only updates the rectangle and invalidates the old outline. During
        /// a plain drag it paints or erases each verified cell under the pointer. With no button
        /// pressed and preview text present, it moves the preview and repaints the grid only when
        /// the target cell changes.
        /// </summary>
        private void tabPage2_MouseMove(object sender, MouseEventArgs e)
        {
            if (_bFillBlockAction == true)
            {
                this.tabPage2.Invalidate(InvalidateZone);
                ptEnd = e.Location;

                int x, y, w, h;
                x = ptStart.X > ptEnd.X ? ptEnd.X : ptStart.X;
                y = ptStart.Y > ptEnd.Y ? ptEnd.Y : ptStart.Y;

                w = ptEnd.X - ptStart.X;

                if (w < 0)
                    w = -w;

                w += 1;
                h = ptEnd.Y - ptStart.Y;
                if (h < 0)
                    h = -h;
                h += 1;

                rectFillblock.X = x;
                rectFillblock.Y = y;
                rectFillblock.Width = w;
                rectFillblock.Height = h;

                // Growing by 3 on each side covers the 2-pixel outline, so the next move erases it
                // completely.
                InvalidateZone.X = x - 3;
                InvalidateZone.Y = y - 3;
                InvalidateZone.Width = w + 6;
                InvalidateZone.Height = h + 6;

                return;
            }
            else if (_bStartDrawDot == true)
            {
                clsGridPosCR gp = CalculatePosition(e.X, e.Y, true);

                if (gp != null)
                {
                    int X = myPages[CurrentPageNo].ResolutionInfo.Width;
                    int Y = myPages[CurrentPageNo].ResolutionInfo.Height;

                    if (e.Button == MouseButtons.Left)
                    {
                        if (gp.Col >= 0 && gp.Col + _xSlidePositionOffset < X && gp.Row >= 0 && gp.Row < Y)
                        {
                            myPages[CurrentPageNo].xSketchMaker[gp.Col + _xSlidePositionOffset, gp.Row] = iUsedColor;
                            DrawDataBox(gp.Col, gp.Row, true, iUsedColor);
                        }
                    }
                    else if (e.Button == MouseButtons.Right)
                    {
                        if (gp.Col >= 0 && gp.Col + _xSlidePositionOffset < X && gp.Row >= 0 && gp.Row < Y)
                        {
                            myPages[CurrentPageNo].xSketchMaker[gp.Col + _xSlidePositionOffset, gp.Row] = 0;
                            DrawDataBox(gp.Col, gp.Row, false, 0);
                        }
                    }
                }

            }
            else
            {
                if (textBox_Text2Image.Text.Length > 0)
                {
                    if (e.Button == MouseButtons.None)
                    {
                        // Unverified, so the preview can hang partly off the grid. DrawBmpOnMatrix
                        // skips the negative cells.
                        ptx = CalculatePosition(e.X, e.Y, false);

                        ptx.Col = ptx.Col - 10;
                        ptx.Row = ptx.Row - 10;

                        if (oldPlacePosX != ptx.Col || oldPlacePosY != ptx.Row)
                        {
                            oldPlacePosX = ptx.Col;
                            oldPlacePosY = ptx.Row;
                            tabPage2.Invalidate(gridBlocks);
                        }
                    }
                }

            }
        }

        #endregion

        /// <summary>
        /// Ending a Ctrl drag repaints the tab and fills the shape. Ending any other press stops
        /// continuous drawing. In both cases the preview box is refreshed from the page.
        /// </summary>
        private void tabPage2_MouseUp(object sender, MouseEventArgs e)
        {
            if (_bFillBlockAction == true)
            {
                this.tabPage2.Invalidate();
                _bFillBlockAction = false;
                doExtraActions();
            }
            else
            {
                _bStartDrawDot = false;
            }

            pictureBox_PageA.Image = myPages[CurrentPageNo].GetBitmap();
            pictureBox_PageA.Update();
        }

        /// <summary>
        /// Logs the size, sends the bytes and waits for the response, returning true only when the
        /// response check passes. myComm must be set; callers such as button_ImageSend_Click check
        /// it first.
        /// </summary>
        public bool SendHex(byte[] finalData, int offset, int length)
        {
            bool bRet = false;
            string resSendstr;

            SaveCommLog("Sending Hex Data " + length.ToString() + " bytes");

            if (myComm.SendBinary(finalData, offset, length))
            {
                bRet = myComm.CheckForResponse(true, 0x45, 5);

                if (bRet == true)
                {
                    resSendstr = GetRscString("Message_savecommlog11") + " [Send Binary]";

                }
                else
                {
                    resSendstr = GetRscString("Message_savecommlog12") + " [Send Binary]";
                }

            }
            else
            {
                resSendstr = GetRscString("Message_savecommlog13") + " [Send Binary]";
            }

            SaveCommLog(resSendstr);
            return bRet;
        }

        /// <summary>
        /// Returns false without logging when not connected. Otherwise it logs the command, sends
        /// it, and logs and returns the result of the response check.
        /// </summary>
        public bool SendCommand(string cmd)
        {
            bool bret = false;

            if (myComm == null)
                return false;

            SaveCommLog("Sending Command [ " + cmd + " ]");

            if (myComm.SendText(cmd, -1))
            {

                bret = myComm.CheckForResponse(true, 0x45, 5);

                if (bret == true)
                {
                    SaveCommLog(GetRscString("Message_savecommlog11") + cmd);
                }
                else
                {
                    SaveCommLog(GetRscString("Message_savecommlog12") + cmd);
                }

            }
            else
            {
                SaveCommLog(GetRscString("Message_savecommlog13") + cmd);
            }

            return bret;
        }

        /// <summary>
        /// Sends a command, reads up to exlen reply bytes into buf (logging how many arrived), then
        /// checks for the response. The return value reflects only that final check, not how many
        /// bytes were read.
        /// </summary>
        public bool SendCmdGet(string cmd, ref byte[] buf, int exlen)
        {
            int readLen = 0;
            bool bret = false;
            string resSendstr;

            if (myComm == null)
                return false;

            SaveCommLog("Sending Command [ " + cmd + " ]");
            if (myComm.SendText(cmd, -1))
            {


                readLen = myComm.GetByte(ref buf, 0, -1, exlen);

                resSendstr = string.Format("Received {0} bytes !", readLen);
                SaveCommLog(resSendstr);


                bret = myComm.CheckForResponse(true, 0x45, 5);

                if (bret == true)
                {
                    resSendstr = GetRscString("Message_savecommlog11") + cmd;
                }
                else
                {
                    resSendstr = GetRscString("Message_savecommlog12") + cmd;
                }

            }
            else
            {
                resSendstr = GetRscString("Message_savecommlog13") + cmd;
            }
            SaveCommLog(resSendstr);
            return bret;
        }

        /// <summary>
        /// Asks the board for its size and colour mode. Reply byte 0 equal to 1 means colour; bytes
        /// 1–2 and 3–4 are width and height, high byte first. For example 1,0,64,0,32 means colour
        /// 64×32, which selects the combo item "64 * 32". Three outcomes: request failed, size not
        /// in the list, size matched.
        /// </summary>
        private void GetResolution()
        {
            int bret = 0;
            bool colorMode = false;
            byte[] resolutionReply = new byte[8];


            if (RequestResolution(ref resolutionReply) == true)
            {
                colorMode = resolutionReply[0] == 1;

                _SystemUsingColorMode = colorMode;
                // Setting the check box runs cb_ColorSet_CheckedChanged, which applies the mode to
                // every page.
                cb_ColorSet.Checked = colorMode;

                Thread.Sleep(0);
                Thread.Sleep(10);


                dtModeResolutionX = resolutionReply[1] * 0x100 + resolutionReply[2];
                dtModeResolutionY = resolutionReply[3] * 0x100 + resolutionReply[4];


                string rText;
                rText = dtModeResolutionX.ToString() + " * " + dtModeResolutionY.ToString();

                for (int i = 0; i < comboBox_Resolution.Items.Count; i++)
                {
                    if (rText == (string)comboBox_Resolution.Items[i])
                    {
                        // Selecting the item runs the resolution handler right away. _BoardInfo is
                        // assigned only afterwards, so that handler still compares against the
                        // previous board size.
                        comboBox_Resolution.SelectedIndex = i;
                        Thread.Sleep(0);
                        Thread.Sleep(10);

                        break;
                    }

                }

                // A zero dimension or a size missing from the list triggers a warning. The saved
                // board info and image format stay as they were.
                if (dtModeResolutionX == 0 || dtModeResolutionY == 0
                    || comboBox_Resolution.SelectedIndex == -1)
                {
                    bret = 1;

                    MessageBox.Show(GetRscString("MessageBox_resolution"),
                    GetRscString("MessageBox_resolution_title"),
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else
                {
                    _BoardInfo = ResolutionMatrix[comboBox_Resolution.SelectedIndex];

                    _bSendChangeGraphicsCode = false;

                    bret = 2;
                    if (colorMode)
                    {
                        _ImageColorFormat = PixelFormat.Format8bppIndexed;
                    }
                    else
                    {
                        _ImageColorFormat = PixelFormat.Format1bppIndexed;
                    }

                    bGraphModeCatched = true;

                }
            }

            _bSendChangeGraphicsCode = true;

            if (bret == 0)
            {
                //資訊不明  
                //Cannot get resolution data !
                MessageBox.Show(GetRscString("MessageBox_resolutionError"),
                            GetRscString("MessageBox_resolutionError_title"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Starts at -1 so the first selection always counts as a change.
        /// </summary>
        private int _LanguageIndex = -1;

        /// <summary>
        /// On a real change, saves the index, switches the UI culture (0 en, 1 zh-CN, 2 zh-TW),
        /// relabels the form's controls and retitles the selector. The command table is reloaded on
        /// every call, and the third sub-tab is blanked when patterns are off.
        /// </summary>
        private void comboLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            string language = string.Empty;

            if (_LanguageIndex != comboLanguage.SelectedIndex)
            {
                _LanguageIndex = comboLanguage.SelectedIndex;
                Program.myRegistry.WriteInt("CONFIG", "LANGUAGE", _LanguageIndex);

                switch (comboLanguage.SelectedIndex)
                {
                    case 0:
                        language = "en";
                        break;
                    case 1:
                        language = "zh-CN";
                        break;
                    case 2:
                        language = "zh-TW";
                        break;
                }

                Program.myLanguage = language;
                tons.Globalization.LanguageSwitch.ChangeCurrentThreadUICulture(language);
                tons.Globalization.LanguageSwitch.ChangeLanguage(this, language);

                if (colorbox != null && colorbox.IsDisposed == false)
                {
                    colorbox.UpdateTitle();
                }
            }

            LoadATCommands(false);

            if (_PatternEnabled == false)
            {
                tabControl1.TabPages[2].Text = "";
            }
        }

        private void LoadATCommands(bool useChinese = false)
        {
            string configName;

            Utility.EzINI myConfig = new Utility.EzINI();
            if (comboLanguage.SelectedIndex == 0)
            {
                configName = "urcDat.dbt";
            }
            else if (comboLanguage.SelectedIndex == 1)
            {
                configName = "urcDat.dbts";
            }
            else
            {
                configName = "urcDat.dbtt";
            }

            if (myConfig.Open(Path.Combine(_SystemEnvDir, configName)) == false)
            {
                MessageBox.Show(GetRscString("MessageBox_OpenConfigINI"), GetRscString("MessageBox_resolution_title"),
                            MessageBoxButtons.OK, MessageBoxIcon.Error);

                this.Close();
            }

            listViewDeviceCommandsTable.Groups.Clear();
            listViewDeviceCommandsTable.Items.Clear();

            _PatternEnabled = myConfig.GetBool("APP", "PATTERN_EX", false);
            ClockSendingPeriod = myConfig.GetInt("APP", "CLOCK_PERIOD", 1000);

            configName = myConfig.GetKey("APP", "TITLE", "Alritix EzDisplay");

            configName = configName + " [ V";
            configName = configName + Utility.exTools.GetAssemblyVersion("");
            configName = configName + " ]";

            // The title is TITLE from the config followed by the assembly version in brackets.
            this.Text = configName;

            ListViewItem xt = new ListViewItem("1");
            xt.SubItems.Add("@W");
            xt.SubItems.Add("@Wx");
            xt.SubItems.Add(GetRscString("ATCommand_X"));
            listViewDeviceCommandsTable.Items.Add(xt);


            xt = new ListViewItem("2");
            xt.SubItems.Add("@L");
            xt.SubItems.Add("@Lp");
            xt.SubItems.Add(GetRscString("ATCommand_L"));
            listViewDeviceCommandsTable.Items.Add(xt);


            List<string> groupNames = myConfig.GetAllKeyNames("GROUP");
            if (groupNames == null)
            {
                MessageBox.Show("Can not load predefined AT Command Table",
                    "Warnning",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            else
            {
                ListViewGroup group;
                for (int i = 0; i < groupNames.Count; i++)
                {
                    group = new ListViewGroup(groupNames[i]);
                    group.Tag = myConfig.GetKey("GROUP", groupNames[i], "*");
                    listViewDeviceCommandsTable.Groups.Add(group);
                    group = null;
                }

                for (int i = 0; i < groupNames.Count; i++)
                {
                    if (_PatternEnabled == false)
                    {
                        // Without PATTERN_EX only the first five groups get rows; the later groups
                        // stay empty.
                        if (i == 5)
                            break;
                    }
                    List<string> codeKeys = myConfig.GetAllKeyNames("CODE_" + (i + 1).ToString());

                    for (int j = 0; j < codeKeys.Count; j++)
                    {
                        // Numbering continues after the two built-in rows, so the first configured
                        // command is numbered 3.
                        xt = new ListViewItem((listViewDeviceCommandsTable.Items.Count + 1).ToString());
                        xt.SubItems.Add(codeKeys[j].ToUpper());

                        xt.Tag = myConfig.GetKey("CODE_" + (i + 1).ToString(), codeKeys[j], "*");

                        xt.SubItems.Add(myConfig.GetKey("FORMAT_" + (i + 1).ToString(), codeKeys[j], "*"));
                        xt.SubItems.Add(myConfig.GetKey("DEFINITION_" + (i + 1).ToString(), codeKeys[j], "*"));

                        // Group i pairs with section CODE_(i+1), so the order of the GROUP keys
                        // must match the section numbers.
                        xt.Group = listViewDeviceCommandsTable.Groups[i];

                        listViewDeviceCommandsTable.Items.Add(xt);

                        xt = null;
                    }

                    codeKeys = null;
                }
            }
            myConfig.Close();
            myConfig = null;
        }

        /// <summary>
        /// Sends AT32 with the current width, height and pattern ID and expects a 2-byte reply.
        /// Byte 1 goes into numUDY while bArrowPressed stops its handler from sending the value
        /// back. The R and L arrows use byte 0 for X, and the D arrow uses byte 1.
        /// </summary>
        private void Arrow_U_Click(object sender, EventArgs e)
        {
            if (comboBox_Resolution.SelectedIndex >= 0)
            {
                string cmd = string.Format("AT32=({0},{1},{2})",
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                    _PatternID);

                byte[] tmp = new byte[4];

                bArrowPressed = true;
                if (SendCmdGet(cmd, ref tmp, 2))
                {
                    // Assigning a byte to the spinner goes through Minimum and Maximum, which
                    // EnableSaveToEeprom can narrow.
                    this.numUDY.Value = tmp[1];
                }
                bArrowPressed = false;
            }
        }

        private void Arrow_R_Click(object sender, EventArgs e)
        {
            if (comboBox_Resolution.SelectedIndex >= 0)
            {
                string cmd = string.Format("AT35=({0},{1},{2})",
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                    _PatternID);
                byte[] tmp = new byte[4];

                bArrowPressed = true;
                if (SendCmdGet(cmd, ref tmp, 2))
                {
                    this.numUDX.Value = tmp[0];

                }
                bArrowPressed = false;

            }
        }

        private void Arrow_L_Click(object sender, EventArgs e)
        {
            if (comboBox_Resolution.SelectedIndex >= 0)
            {
                string cmd = string.Format("AT34=({0},{1},{2})",
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                    _PatternID);
                byte[] tmp = new byte[4];

                bArrowPressed = true;
                if (SendCmdGet(cmd, ref tmp, 2))
                {
                    this.numUDX.Value = tmp[0];
                }
                bArrowPressed = false;
            }

        }

        private void Arrow_D_Click(object sender, EventArgs e)
        {
            if (comboBox_Resolution.SelectedIndex >= 0)
            {
                string cmd = string.Format("AT33=({0},{1},{2})",
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                    ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                    _PatternID);
                byte[] tmp = new byte[4];

                bArrowPressed = true;
                if (SendCmdGet(cmd, ref tmp, 2))
                {
                    this.numUDY.Value = tmp[1];
                }
                bArrowPressed = false;
            }

        }

        private void but_SaveToEeprom_Click(object sender, EventArgs e)
        {
            // The page data follows this command and is packed the same way as
            // button_ImageSend_Click packs it.
            SendCommand("AT25=(1)");

            byte[] bmpBuffer;

            if (_SystemUsingColorMode == true)
                bmpBuffer = myPages[CurrentPageNo].GetByteArray(false, 0xff, 0);
            else
            {
                byte[] tmp = myPages[CurrentPageNo].GetByteArray(false, 0xff, 0);

                bmpBuffer = exTools.ConvertByteToBit(
                    tmp, 0,
                    myPages[CurrentPageNo].ResolutionInfo.Width,
                myPages[CurrentPageNo].ResolutionInfo.Height);
            }

            SendHex(bmpBuffer, 0, bmpBuffer.Length);

        }

        /// <summary>
        /// Requests Width×Height bytes starting at the pattern position and loads them into the
        /// current page. The buffer holds one byte per pixel in both colour modes.
        /// </summary>
        private void DoActReadFromDisplay()
        {
            string cmd;
            byte[] tmp;

            if (comboBox_Resolution.SelectedIndex < 0)
                return;

            int num = ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width *
                   ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height;
            tmp = new byte[num];

            cmd = string.Format("AT8A=({0},{1},{2},{3})",
                _PatternPosX, _PatternPosY,
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height);
            SendCmdGet(cmd, ref tmp, num);

            myPages[CurrentPageNo].Clear();
            myPages[CurrentPageNo].SetDataToMatrix(tmp, false);

            BuildNewPictureBox();
            tabPage2.Invalidate();
        }

        private void but_ReadFromDisplay_Click(object sender, EventArgs e)
        {
            DoActReadFromDisplay();
        }


        /// <summary>
        /// Like DoActReadFromDisplay, but sends AT2A with the size and pattern ID instead of a
        /// position.
        /// </summary>
        private void but_ReadFromEeprom_Click(object sender, EventArgs e)
        {
            string cmd;

            byte[] tmp;

            if (comboBox_Resolution.SelectedIndex < 0)
                return;

            int num = ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width *
                   ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height;
            tmp = new byte[num];

            cmd = string.Format("AT2A=({0},{1},{2})",
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                _PatternID);

            SendCmdGet(cmd, ref tmp, num);

            myPages[CurrentPageNo].Clear();
            myPages[CurrentPageNo].SetDataToMatrix(tmp, false);

            BuildNewPictureBox();
            tabPage2.Invalidate();
        }

        private void but_UpdateBG_Click(object sender, EventArgs e)
        {
            SendCommand("AT2C=()");
        }

        private void but_RestoreBG_Click(object sender, EventArgs e)
        {
            SendCommand("AT2D=()");
        }




        /// <summary>
        /// Stores the new X. AT21 is sent only for user edits, not for values set from an arrow
        /// reply. The flag is cleared here as well as by the arrow handler.
        /// </summary>
        private void numUDX_ValueChanged(object sender, EventArgs e)
        {
            _PatternPosX = Convert.ToInt16(numUDX.Value);
            if (bArrowPressed == false)
            {
                string cmd = string.Format("AT21=({0})", _PatternPosX);
                SendCommand(cmd);
            }
            bArrowPressed = false;
        }

        private void numUDY_ValueChanged(object sender, EventArgs e)
        {
            _PatternPosY = Convert.ToInt16(numUDY.Value);

            if (bArrowPressed == false)
            {
                string cmd = string.Format("AT22=({0})", _PatternPosY);
                SendCommand(cmd);
            }
            bArrowPressed = false;
        }

        /// <summary>
        /// The ID is sent on every change, with no arrow suppression.
        /// </summary>
        private void numUDID_ValueChanged(object sender, EventArgs e)
        {
            _PatternID = Convert.ToInt16(numUDID.Value);
            string cmd = string.Format("AT26=({0})", _PatternID);
            SendCommand(cmd);
        }

        /// <summary>
        /// Pushes the stored pattern position back into the spinners. Each value change runs its
        /// handler, which can send a command. Update repaints at once when requested.
        /// </summary>
        public void ReNew(bool bupdate = true)
        {
            numUDX.Value = _PatternPosX;
            numUDY.Value = _PatternPosY;
            if (bupdate)
                Update();
        }

        /// <summary>
        /// Enables or disables EEPROM save. When disabled and the resolution is at least 64 wide,
        /// the position spinners are limited to Width-1 and Height-1, so 128×32 gives 127 and 31.
        /// </summary>
        public void EnableSaveToEeprom(bool enable)
        {
            if (enable == true)
                but_SaveToEeprom.Enabled = true;
            else
            {
                but_SaveToEeprom.Enabled = false;
                if (ResolutionMatrix[(byte)comboBox_Resolution.SelectedIndex].Width
                                    >= _DrawGridMatrixHeightMax)
                {
                    numUDX.Maximum = ResolutionMatrix[(byte)comboBox_Resolution.SelectedIndex].Width - 1;
                    numUDY.Maximum = ResolutionMatrix[(byte)comboBox_Resolution.SelectedIndex].Height - 1;
                }
            }
        }
        private void but_ClearDisplay_Click(object sender, EventArgs e)
        {
            SendCommand("ATd0=()");
        }


        /// <summary>
        /// Sends position, size, and the old and new colour bytes (0 to 255), then reads the
        /// display back so the page shows the result. A resolution must be selected, because its
        /// index is used directly.
        /// </summary>
        private void but_ReplaceColor_Click(object sender, EventArgs e)
        {
            string cmd = string.Format("ATcf=({0},{1},{2},{3},{4},{5})",
                numUDX.Value, numUDY.Value,
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Width,
                ResolutionMatrix[comboBox_Resolution.SelectedIndex].Height,
                nud_OldColor.Value, nud_NewColor.Value);

            SendCommand(cmd);

            DoActReadFromDisplay();
        }
    }
}
