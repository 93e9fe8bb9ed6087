/*
 * Sets up the main form's fixed values and handlers, and defines the settings object and enums the
 * form shares. A static constructor fills the form's color, zoom, marker, volume, DPI and
 * frame-length values once, before the form is first used. Most event handlers pass straight to
 * form methods; rewind and forward first reject presses while the open-file dialog state is set,
 * then record the player status in a field both of them share. ConfigData holds window, splitter,
 * volume, directory and column-width settings, starts from its own static defaults, and stores any
 * window state as Normal.
 */
using System;
using System.Windows.Forms;

namespace ZenraVo
{	
    public partial class Form1 : System.Windows.Forms.Form
    {
        #region Initialization of Constants

        /// <summary>
        /// Runs once, before the first instance of Form1 is created or any of its static members is
        /// read, so these values are in place before any instance code that reads them runs.
        /// </summary>
        static Form1()
        {
            //
            // ColorRef
            //
            RGB_VOLUME = -24769;
            // Several entries below hold the same number, such as the title backgrounds. They are
            // still separate fields, so changing one color changes no other and each must be
            // edited on its own.
            RGB_CURSOR = -3092272;
            RGB_EXPANDING_RANGE = -2762275;
            RGB_MIXEDLR_EXPANDING_RANGE = 2134594685;
            RGB_MARKER = -506812;
            RGB_MARKER_TEXT = -1;
            RGB_SELECTED_MARKER = -881097;
            RGB_MAIN_WINDOW_BG = -14803426;

            // Holds the same value as RGB_MAIN_WINDOW_BG, so the menu background matches the
            // window background.
            RGB_MENU_BG = -14803426;
            RGB_MENU_TEXT = -3618616;
            RGB_TITLE_DIRECTORY_NAME_BG = -13487566;
            RGB_TITLE_DIRECTORY_NAME_TEXT = -3618616;
            RGB_DIRECTORY_NAME_BG = -11776948;
            RGB_DIRECTORY_NAME_TEXT = -1776412;
            RGB_TITLE_FILELIST_BG = -13487566;
            RGB_TITLE_FILELIST_TEXT = -3618616;
            RGB_TITLE_MARKLIST_BG = -13487566;
            RGB_TITLE_MARKLIST_TEXT = -3618616;
            RGB_DGV_ROW0_BG = -11776948;
            RGB_DGV_ROW0_TEXT = -3618616;
            RGB_DGV_ROW1_BG = -10724260;
            RGB_DGV_ROW1_TEXT = -3618616;
            RGB_DGV_SELECTED_ROW_BG = -3553083;
            RGB_DGV_SELECTED_ROW_TEXT = -12829636;
            RGB_DGV_CELLLINE = -13487566;

            RGB_PLAYER_TEXT = -3618616;
            RGB_PLAYER_TITLE_TEXT = -7895161;
            RGB_SPLITCONTAINER3_BG = -14803426;
            RGB_SPLITCONTAINER3_PANEL1_BG = -13487566;
            RGB_SPLITCONTAINER4_BG = -14803426;
            RGB_TITLE_MIXEDLR_TEXT = -3618616;
            RGB_WAVEDATA_BG = -14079703;

            RGB_TITLE_L_BG = -13487566;
            RGB_TITLE_L_TEXT = -3618616;
            RGB_TITLE_R_BG = -13487566;
            RGB_TITLE_R_TEXT = -3618616;

            // magnification
            MIN_MAGNIFICATION = 1;
            // With MIN_MAGNIFICATION this sets the allowed zoom range, 1 through 1024.
            MAX_MAGNIFICATION = 1024;

            // maximum number of markers
            MAX_NUM_MARKERS = 30;

            // marker tag's size
            WIDTH_MARKER_TAG = 17;
            HEIGHT_MARKER_TAG = 17;
            HEIGHT_MIXEDLR = 32;

            // The default volume in ConfigData is 0.5, half of this maximum.
            MAX_VOLUME = 1f;

            // 96 is the logical DPI that Windows uses at 100% scaling.
            BASE_DPI = 96f;

            // length of 1 frame
            LENGTH_ONE_FRAME = 13.333333333333334;
        }

        #endregion

        #region Definition of Delegates

        private delegate bool OpenDelegate();

        private delegate bool OpenAsDelegate(string _filename);

        private delegate bool CloseDelegate();

        /// <summary>
        /// Both rendering callbacks take the renderer that did the work and a flag that tells
        /// whether the work has finished.
        /// </summary>
        private delegate void CreateBitmapCallback(ChartRenderer _gen, bool _isFinish);

        private delegate void DrawBitmapCallback(ChartRenderer _gen, bool _isFinish);

        /// <summary>
        /// Carries a percentage with a finish flag, the same flag that the two rendering callbacks
        /// take.
        /// </summary>
        private delegate void ProgressCallback(int _percentage, bool _isFinish);

        private delegate void CloseProgress();

        private delegate void SearcherCallback();

        private delegate void SetProgressNowValue(int _value);

        private delegate void SetMenuCombineEnabled(bool _enabled);

        private delegate void SetMenuSaveEnabled(bool _enabled);

        private delegate void SetButtonCombineEnabled(bool _enabled);

        private delegate void SetButtonSaveEnabled(bool _enabled);

        private delegate void SetLabelEnlargeEnabled(bool _enabled);

        /// <summary>
        /// The three widths go with the data source, so the file-list columns can be sized in the
        /// same call that binds the data.
        /// </summary>
        private delegate void SetDataGridViewFileListDataSource(object _dataSource, int _width0, int _width1, int _width2);

        private delegate void SetDataGridViewFileListFirstDisplayedScrollingRowIndex(int _idx);

        private delegate void SetDataGridViewFileListCellSelected(System.Windows.Forms.DataGridViewCell _cell, bool _selected);

        private delegate void UpdateDeleteUIEnabledDelegate();

        private delegate void ExitDelegate();

        #endregion

        #region Event Handlers

        /// <summary>
        /// Keys previewed on this container go through the same ShortCutKey handling as the form's
        /// other shortcuts.
        /// </summary>
        private void splitContainer4_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ShortCutKey(e);
        }

        /// <summary>
        /// Shown fires only the first time the form is displayed, so acceptingWindowMessage becomes
        /// true at that point and not while the form is still being built.
        /// </summary>
        private void Form1_Shown(object sender, EventArgs e)
        {
            acceptingWindowMessage = true;
            SetDummyFocus();
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Delete();
        }

        /// <summary>
        /// The label moves focus away with SetDummyFocus before deleting; the menu item's handler
        /// calls Delete without it.
        /// </summary>
        private void label_delete_Click(object sender, EventArgs e)
        {
            SetDummyFocus();
            Delete();
        }

        /// <summary>
        /// Any change in the file-list selection re-checks whether the delete menu item and label
        /// should be enabled.
        /// </summary>
        private void dataGridView_fileList_SelectionChanged(object sender, EventArgs e)
        {
            UpdateDeleteUIEnabled();
        }

        private void label_rewind_MouseDown(object sender, MouseEventArgs e)
        {
            // The state check comes before SetDummyFocus, so a press while the open-file dialog is
            // showing leaves focus where it is.
            if (state == Status.SHOWING_OPEN_FILE_DIALOG)
            {
                return;
            }

            SetDummyFocus();

            // Only the left button counts, and nothing happens when the player is already at the
            // beginning.
            if (e.Button != MouseButtons.Left || player.IsAtBeginning())
            {
                return;
            }

            PlayerStatus status = player.GetStatus();
            // Rewind starts only from Playing or Paused. The status before the rewind is stored
            // first, in the field that forward also writes.
            if (status == PlayerStatus.Playing || status == PlayerStatus.Paused)
            {
                previousStatusOnRewind = status;
                Rewind();
            }
        }

        private void label_forward_MouseDown(object sender, MouseEventArgs e)
        {
            if (state == Status.SHOWING_OPEN_FILE_DIALOG)
            {
                return;
            }

            SetDummyFocus();

            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            PlayerStatus status = player.GetStatus();
            // Unlike rewind, forward also accepts Stopped and has no at-beginning check. It writes
            // the same previousStatusOnRewind field.
            if (status == PlayerStatus.Stopped || status == PlayerStatus.Playing || status == PlayerStatus.Paused)
            {
                previousStatusOnRewind = status;
                Forward();
            }
        }

        private void importOldMarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ImportOldMark();
        }

        private void ourWebSiteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The address goes to the desktop's opener, which Mono's shell execute does not reach.
            System.Diagnostics.Process.Start("xdg-open", "http://www.vendor.example/");
        }

        #endregion

    }

    /// <summary>
    /// データ保存用クラス。
    /// </summary>
    public class ConfigData : System.IDisposable
    {
        // メインウィンドウの初期位置X。
        public static int DEFAULT_LOCATION_X;
        // メインウィンドウの初期位置Y。
        public static int DEFAULT_LOCATION_Y;
        // メインウィンドウの初期幅。
        public static int DEFAULT_SIZE_W;
        // メインウィンドウの初期高さ。
        public static int DEFAULT_SIZE_H;
        // SplitterDistance0の初期値。
        public static int DEFAULT_SPLITTER_DISTANCE_0;
        // SplitterDistance1の初期値。
        public static int DEFAULT_SPLITTER_DISTANCE_1;
        // SplitterDistance2の初期値。
        public static int DEFAULT_SPLITTER_DISTANCE_2;
        // SplitterDistance3の初期値。
        public static float DEFAULT_SPLITTER_DISTANCE_3;
        // ボリュームの初期値。
        public static float DEFAULT_VOLUME;
        // MarkPoint列の初期値。
        public static int DEFAULT_MARKPOINT_WIDTH;
        // FileList列の初期値。
        public static int DEFAULT_FILELIST_WIDTH;

        // メインウィンドウの状態。
        private System.Windows.Forms.FormWindowState mainWndState;
        // メインウィンドウの位置。
        private System.Drawing.Point mainWndLocation;
        // メインウィンドウのサイズ。
        private System.Drawing.Size mainWndSize;
        // SplitContainer0の位置。
        private int splitterDistance0;
        // SplitContainer1の位置。
        private int splitterDistance1;
        // SplitContainer2の位置。
        private int splitterDistance2;
        // SplitContainer3の位置。
        private float splitterDistance3;
        // 前回開いたディレクトリ・ファイル名。
        private string directoryName;
        // 前回操作時の音量。
        private float volume;
        // MarkPointListの幅。
        private int markPointWidth0;
        /// <summary>
        /// Like markPointWidth0, this starts at DEFAULT_MARKPOINT_WIDTH, which is -1.
        /// </summary>
        private int markPointWidth1;
        // FileListの幅。
        private int fileListWidth0;
        /// <summary>
        /// fileListWidth0 through fileListWidth2 all start at DEFAULT_FILELIST_WIDTH, which is -1.
        /// </summary>
        private int fileListWidth1;
        private int fileListWidth2;

        /// <summary>
        /// Any value other than Normal is stored as Normal. For example, assigning Maximized and
        /// then reading the property gives Normal, so a saved maximized or minimized state never
        /// comes back.
        /// </summary>
        public System.Windows.Forms.FormWindowState MainWndState
        {
            set
            {
                if (System.Windows.Forms.FormWindowState.Normal == value)
                {
                    mainWndState = value;
                }
                else
                {
                    mainWndState = System.Windows.Forms.FormWindowState.Normal;
                }
            }

            get
            {
                return mainWndState;
            }
        }

        public System.Drawing.Point MainWndLocation
        {
            set
            {
                mainWndLocation = value;
            }

            get
            {
                return mainWndLocation;
            }
        }

        public System.Drawing.Size MainWndSize
        {
            set
            {
                mainWndSize = value;
            }

            get
            {
                return mainWndSize;
            }
        }

        public int SplitterDistance0
        {
            set
            {
                splitterDistance0 = value;
            }

            get
            {
                return splitterDistance0;
            }
        }

        public int SplitterDistance1
        {
            set
            {
                splitterDistance1 = value;
            }

            get
            {
                return splitterDistance1;
            }
        }

        public int SplitterDistance2
        {
            set
            {
                splitterDistance2 = value;
            }

            get
            {
                return splitterDistance2;
            }
        }

        /// <summary>
        /// Kept as a float, unlike the three int splitter distances, and it starts from the float
        /// default DEFAULT_SPLITTER_DISTANCE_3.
        /// </summary>
        public float SplitterDistance3
        {
            set
            {
                splitterDistance3 = value;
            }

            get
            {
                return splitterDistance3;
            }
        }

        /// <summary>
        /// Starts as an empty string from the constructor, but the setter takes any value, null
        /// included.
        /// </summary>
        public string DirectoryName
        {
            set
            {
                directoryName = value;
            }

            get
            {
                return directoryName;
            }
        }

        public float Volume
        {
            set
            {
                volume = value;
            }

            get
            {
                return volume;
            }
        }

        /// <summary>
        /// MarkPointWidth0 and MarkPointWidth1 both start at -1. The constructor gives them the
        /// same default, so they can be told apart only after one is set.
        /// </summary>
        public int MarkPointWidth0
        {
            set
            {
                markPointWidth0 = value;
            }

            get
            {
                return markPointWidth0;
            }
        }

        public int MarkPointWidth1
        {
            set
            {
                markPointWidth1 = value;
            }

            get
            {
                return markPointWidth1;
            }
        }

        public int FileListWidth0
        {
            set
            {
                fileListWidth0 = value;
            }

            get
            {
                return fileListWidth0;
            }
        }

        public int FileListWidth1
        {
            set
            {
                fileListWidth1 = value;
            }

            get
            {
                return fileListWidth1;
            }
        }

        public int FileListWidth2
        {
            set
            {
                fileListWidth2 = value;
            }

            get
            {
                return fileListWidth2;
            }
        }

        /// <summary>
        /// The values a new ConfigData starts from.
        /// </summary>
        static ConfigData()
        {
            // The window starts at the top-left corner, position 0,0, with a size of 875 by 596.
            DEFAULT_LOCATION_X = 0;
            DEFAULT_LOCATION_Y = 0;
            DEFAULT_SIZE_W = 875;
            DEFAULT_SIZE_H = 596;
            DEFAULT_SPLITTER_DISTANCE_0 = 176;
            DEFAULT_SPLITTER_DISTANCE_1 = 192;
            DEFAULT_SPLITTER_DISTANCE_2 = 67;
            // The fourth splitter default is a fraction, not a whole number like the other three.
            DEFAULT_SPLITTER_DISTANCE_3 = 0.45578232f;
            DEFAULT_VOLUME = 0.5f;
            // Both width defaults are -1. The constructor copies the mark-point default into two
            // fields and the file-list default into three.
            DEFAULT_MARKPOINT_WIDTH = -1;
            DEFAULT_FILELIST_WIDTH = -1;
        }

        /// <summary>
        /// コンストラクタ。
        /// </summary>
        public ConfigData()
        {
            // Matches what the MainWndState setter allows, since Normal is the only state it
            // keeps.
            mainWndState = System.Windows.Forms.FormWindowState.Normal;

            // Builds the Point and Size from the static defaults, which the static constructor has
            // already set before this instance constructor runs.
            mainWndLocation = new System.Drawing.Point(DEFAULT_LOCATION_X, DEFAULT_LOCATION_Y);

            mainWndSize = new System.Drawing.Size(DEFAULT_SIZE_W, DEFAULT_SIZE_H);

            splitterDistance0 = DEFAULT_SPLITTER_DISTANCE_0;
            splitterDistance1 = DEFAULT_SPLITTER_DISTANCE_1;
            splitterDistance2 = DEFAULT_SPLITTER_DISTANCE_2;

            splitterDistance3 = DEFAULT_SPLITTER_DISTANCE_3;

            // Starts as empty rather than null, so DirectoryName returns a non-null string until
            // something else is assigned.
            directoryName = string.Empty;

            volume = DEFAULT_VOLUME;

            markPointWidth0 = DEFAULT_MARKPOINT_WIDTH;
            markPointWidth1 = DEFAULT_MARKPOINT_WIDTH;

            fileListWidth0 = DEFAULT_FILELIST_WIDTH;
            fileListWidth1 = DEFAULT_FILELIST_WIDTH;
            fileListWidth2 = DEFAULT_FILELIST_WIDTH;
        }

        /// <summary>
        /// Disposeメソッド。
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// Calls the virtual overload with true, so an override in a derived class runs, then tells
        /// the garbage collector it need not run a finalizer for this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            return;
        }
    }

    /// <summary>
    /// コントロール種別。
    /// </summary>
    public enum ControlType : int
    {
        /// <summary>
        /// NONE is 0, which is also the value of a field of this enum type that has not been
        /// assigned.
        /// </summary>
        NONE = 0,                   // なし
        AddMarker = 1,              // MarkPoint追加
        DeleteMarker = 2,           // MarkPoint削除
        Divide = 3,                 // 分割
        DivideOnMarkPoint = 4,      // MarkPointで分割
        DivideOnCursor = 5,         // カーソル位置で分割
        /// <summary>
        /// Save, SaveMenu and SaveButton each name an overwrite save, told apart by the control
        /// that started it. Combine, CombineMenu and CombineButton follow the same pattern.
        /// </summary>
        Save = 6,                   // 上書き保存
        SaveMenu = 7,               // 上書き保存
        SaveButton = 8,             // 上書き保存
        Combine = 9,                // MarkPoint削除した設定で上書き保存
        CombineMenu = 10,           // MarkPoint削除した設定で上書き保存
        CombineButton = 11          // MarkPoint削除した設定で上書き保存
    }

    /// <summary>
    /// Progressのコールバック処理種別。
    /// </summary>
    public enum ProgressCallbackOperationType
    {
        /// <summary>
        /// Each named operation is its own power of two, so values can be combined with bitwise OR
        /// and tested with AND. For example, OPEN | CLOSE is 5.
        /// </summary>
        OPEN = 1,                   // Open処理
        OPENAS = 2,                 // OpenAs処理
        CLOSE = 4,                  // Close処理
        SAVE = 8,                   // Save処理
        DIVIDE = 16,                // Divide処理
        COMBINE = 32,               // Combine処理
        EXIT = 64,                  // 終了処理
        /// <summary>
        /// NONE is 0, the value with no bit set.
        /// </summary>
        NONE = 0
    }

    /// <summary>
    /// FileSearherのコールバック処理種別。
    /// </summary>
    public enum SearcherCallbackOperationType
    {
        NORMAL = 0,             // 通常
        /// <summary>
        /// DELETE has no explicit value, so it takes 1, the next value after NORMAL.
        /// </summary>
        DELETE
    }

    /// <summary>
    /// ステータス。
    /// </summary>
    public enum Status
    {
        NONE = 0,                       // なし
        /// <summary>
        /// The three MOVING_CURSOR states name the view where the cursor is being moved: the mixed
        /// L/R view, L, or R.
        /// </summary>
        MOVING_CURSOR_MIXEDLR = 1,      // MIXEDLR上のカーソル移動中
        MOVING_CURSOR_L = 2,            // L上のカーソル移動中
        MOVING_CURSOR_R = 3,            // R上のカーソル移動中
        /// <summary>
        /// The rewind and forward handlers return at once while the state holds this value.
        /// </summary>
        SHOWING_OPEN_FILE_DIALOG = 4    // OpenFileDialog表示中
    }

    /// <summary>
    /// 描画処理種別。
    /// </summary>
    public enum UpdateBitmapOperationType
    {
        /// <summary>
        /// Names the position kept fixed when the bitmap is updated: the left edge, or the center
        /// with Center.
        /// </summary>
        LeftEdge = 0,               // 左位置を定置
        Center = 1                  // 中央位置を定置
    }
}
