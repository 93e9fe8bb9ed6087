using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Security.Permissions;
using Microsoft.VisualBasic;
using FileSearcher;
using DDJProgressDlg;
using EDLMark;

namespace ZenraVo
{
	public partial class Form1 : Form
	{

		#region Assets
		//controls paint variables
		static float MAX_VOLUME;											//audio volume(Max value)
		static int RGB_VOLUME;												//color of the current audio volume tag
		static int RGB_CURSOR;												//color of the play cursor tag
		static int RGB_EXPANDING_RANGE;										//color of the tag indicating the current position in the expanding range
		static int RGB_MIXEDLR_EXPANDING_RANGE;								//color of the tag indicating the current position in the expanding range of mixed L+R waveform
		static int RGB_MARKER;												//color of Marker tag
		static int RGB_MARKER_TEXT;											//color of Marker's text
		static int RGB_SELECTED_MARKER;										//color of Selected Marker tag
		static int RGB_MAIN_WINDOW_BG;										//main window arter
		static int RGB_MENU_BG;												//menu strip area
		static int RGB_MENU_TEXT;											//menu strip text
		static int RGB_TITLE_DIRECTORY_NAME_BG;								//directory name title area
		static int RGB_TITLE_DIRECTORY_NAME_TEXT;							//directory name title text
		static int RGB_DIRECTORY_NAME_BG;									//directory name area
		static int RGB_DIRECTORY_NAME_TEXT;									//directory name text
		static int RGB_TITLE_FILELIST_BG;									//file list title
		static int RGB_TITLE_FILELIST_TEXT;									//file list title text
		static int RGB_TITLE_MARKLIST_BG;									//mark list
		static int RGB_TITLE_MARKLIST_TEXT;									//mark list text
		static int RGB_DGV_ROW0_BG;											//file list & mark point line
		static int RGB_DGV_ROW0_TEXT;										//file list & mark point text
		static int RGB_DGV_ROW1_BG;											//fime list line & mark point line
		static int RGB_DGV_ROW1_TEXT;										//file list & mark point text
		static int RGB_DGV_SELECTED_ROW_BG;									//file list selected line
		static int RGB_DGV_SELECTED_ROW_TEXT;								//file list selected text
		static int RGB_DGV_CELLLINE;										//dgv cell line
		static int RGB_PLAYER_TEXT;											//player text
		static int RGB_PLAYER_TITLE_TEXT;									//player title text
		static int RGB_SPLITCONTAINER3_BG;									//SplitContainer3 background
		static int RGB_SPLITCONTAINER3_PANEL1_BG;							//SplitContainer3 1's panel
		static int RGB_SPLITCONTAINER4_BG;									//SplitContainer4 background
		static int RGB_TITLE_MIXEDLR_TEXT;									//mixedLR waveform title's text
		static int RGB_WAVEDATA_BG;											//wave data background
		static int RGB_TITLE_L_BG;											//L waveform title
		static int RGB_TITLE_L_TEXT;										//L waveform title's text
		static int RGB_TITLE_R_BG;											//R waveform title
		static int RGB_TITLE_R_TEXT;										//R waveform title's text

		static int MIN_MAGNIFICATION;										//min magnification
		static int MAX_MAGNIFICATION;										//max magnification
		static int MAX_NUM_MARKERS;											//max number of markers
		static int WIDTH_MARKER_TAG;										//width of marker tag
		static int HEIGHT_MARKER_TAG;										//height of marker tag		
		static int HEIGHT_MIXEDLR;											//height of mixedLR waveform
		
		static float BASE_DPI;
		static double LENGTH_ONE_FRAME;										//one frame

		//about icon bitmap
		object syncState;													// resource synchronization object
		Status state;														// Main instance status
		AudioPlayer player;														// audio player control instance
		CreateBitmapCallback createBitmapCallback;										// asynchronous-I/O completion callback function(create bitmap to use drawing waveform)
		DrawBitmapCallback drawBitmapCallback;										// asynchronous-I/O completion callback function(draw waveform)
		Bitmap bitmap_musicIcon;											// music icon
		Bitmap bitmap_playIcon;												// play icon
		Bitmap bitmap_pauseIcon;											// pause icon

		//about audio-volume component bitmap
		Bitmap bitmap_volume;												// audio-volume tag bitmap
		VolumeBar seekBar_volume;											// SeekBar instance for audio volume setting

		//about audio volume
		float oldVolume;													// old audio volume

		//about waveform bitmap
		//mixedLR
		Bitmap bitmap_mixedLR;												// mixedLR waveform bitmap
		BarOverlay seekBar_mixedLR;										// SeekBar instance for mixedLR waveform
		int magnification;													// zoom magnification of the window
		MarkerOverlay seekBar_expandingRange;							// SeekBar instance for range indicator bitmap of expanded waveform 
		long seekBar_L_startPos;											// left  position(on seek bar) of play cursor in depicting range waveform
		long seekBar_L_endPos;												// right position(on seek bar) of play cursor in depicting range waveform
		long seekBar_L_duration;											// length(longitude) of range waveform to depict

		//L
		Bitmap bitmap_L;													//        L waveform bitmap
		OverlayBase seekBar_L;													// SeekBar instance for L waveform

		//R
		Bitmap bitmap_R;													//        R waveform bitmap
		OverlayBase seekBar_R;													// SeekBar instance for R waveform

		//PeakLevelMeter
		Bitmap bitmap_peakLevelMeter;										// PeakLevelMeter bitmap

		//About mark editor
		List<long> markPoint;												// array saved mark points
		long[] oldMarkPoint;												// array world of the file border to divide
		
		//About mark point list
		DataSet dataSetMarkPoint;											// dataSet for Gridbiew(for mark point)
		DataView dataViewMarkPoint;											// dataView for Gridbiew(for mark point)

		//About marker
		List<Label> marker;													// label control for marker display
		List<Boolean> markerSelected;										// flag indicated whether this marker is selected or not
		bool allowMarkerMove;												// a flag regards whether to allow marker's drag
		Point marker_mouseDownedPoint;										// point mouse was downed on marker
		Bitmap bitmap_marker;												// Marker
		Bitmap bitmap_selectedMarker;										// Selected marker
		Font font_marker;													// font of the marker tag
		
		//About marker tag area
		Point[] markerTagStartPoint;										// coordinate mark tag start
		Point[] markerTagEndPoint;											// mark tag's coordinate End
		Point[] selectedMarkerTagStartPoint;								// selected mark tag's coordinate Start
		Point[] selectedMarkerTagEndPoint;									// mark tag's coordinate End of the selected rectangle

		//About the ContextMenuStrip on the left waveform
		Point contextMenuStrip_L_openedPoint;								// opened point on the ContextMenuStrip on the left waveform

		//Mouse-down point of the waveform
		Point pictureBox_L_mouseDownPoint;									//left		scroll bar  
		Point pictureBox_R_mouseDownPoint;									//right		of waveform 
	
		//About tg time prior to pictureBox's scrolling
		long pictureBox_L_baseTime;											// left  pictureBox
		long pictureBox_R_baseTime;											// right pictureBox
		
		//About file list
		DataSet dataSetFileList;											// DataSet instance for file list
		DataView dataViewFileList;											// DataView instance for file list
		Searcher searcher;													// file searcher
		SearcherCallback searcherCallback;											// callback function for search process

		//About progress dialog (when loading)
		ProgressDlg prgrsDlg;												// progress dialog box for loading
		ProgressCallback progressCallback;											// callback function for progress
		
		//About auto-process					
		Thread autoOpenProc;												// AUTO-open process thread
		bool autoOpenAbort;													// flag to interrupt AUTO-open process thread
		String autoOpenFilename;											// a file name to start AUTO-open

		Thread autoCloseProc;												// AUTO-close process thread 
		bool autoCloseAbort;												// flag to interrupt AUTO-id process thread

		Thread autoExitProc;												//AUTO-exit process thread 

		//State
		int progressCallbackOperationType;									// operation flags of the progress callback (0 is no operation)
		
		//About loading markpoint file.
		bool loadMarkPointSucceeded;

		//About Configuration
		CSharpUtility.SaveSettings config;														// configuration information

		//About buttonLabel
		StatefulImageLabel labelButton_open;										// open button
		StatefulImageLabel labelButton_save;										// save button
		StatefulImageLabel labelButton_saveAs;										// save as button
		StatefulImageLabel labelButton_mark;										// mark button
		StatefulImageLabel labelButton_deleteMark;									// delete mark button
		StatefulImageLabel labelButton_divide;										// divide button
		StatefulImageLabel labelButton_combine;									// combine button
		StatefulImageLabel labelButton_delete;										// delete button
		StatefulImageLabel labelButton_rewind;										// rewind button
		StatefulImageLabel labelButton_forward;									// forward button
		StatefulImageLabel labelButton_stop;										// stop button
		StatefulImageLabel labelButton_pause;										// pause button
		StatefulImageLabel labelButton_play;										// play button
		AlternateImageLabel labelButton_mute;									// mute button
		StatefulImageLabel labelButton_enlarge;									// enlarge button
		StatefulImageLabel labelButton_reduce;										// reduce button

		//About last window-size
		Point lastFormLoc;													// last point of the form
		Size lastFormSize;													// last size of the form
		int lastSplitterDistance0;											// last splitter distance (splitContainer1)
		int lastSplitterDistance1;											// last splitter distance (splitContainer2)
		int lastSplitterDistance2;											// last splitter distance (splitContainer3)
		float lastSplitterDistance3;										// last splitter distance (splitContainer4)

		//Last directory that opened by user
		String lastDirectoryName;

		//SearcherCallback Operation Type
		SearcherCallbackOperationType searcherCallbackOperationType;
		
		//Status the player was previous
		PlayerStatus previousStatusOnRewind;
		PlayerStatus previousStatusOnForward;

		//Accepting Window Message flag
		bool acceptingWindowMessage;

		//Old mark importer
		OldMarkImporter markImporter;										//Mark Importer	
		AudioTrack markLoader;												//marks of the open file

		//Old mark progress dialog
		ProgressDlg importPrgrsDlg;											// progress dialog box for loading
		ProgressCallback importProgressCallback;									// callback function for progress
		
		#endregion

		#region Controls

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.MenuStrip menuStrip;
		private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem editToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.SplitContainer splitContainer2;
		private System.Windows.Forms.SplitContainer splitContainer3;
		private System.Windows.Forms.Panel panel_player;
		private System.Windows.Forms.Label label_volume;
		private System.Windows.Forms.Label label_duration;
		private System.Windows.Forms.Label label_bitRate;
		private System.Windows.Forms.Label label_samplesPerSec;
		private System.Windows.Forms.Label label_recordedTime;
		private System.Windows.Forms.Label label_fileLength;
		private System.Windows.Forms.Panel panel_fileInfo;
		private System.Windows.Forms.Label label_bitRate2;
		private System.Windows.Forms.Label label_fileLength2;
		private System.Windows.Forms.Label label_recordedTime2;
		private System.Windows.Forms.Label label_duration2;
		private System.Windows.Forms.Label label_samplesPerSec2;
		private System.Windows.Forms.Label label_magnification;
		private System.Windows.Forms.PictureBox pictureBox_mixedLR;
		private System.Windows.Forms.SplitContainer splitContainer4;
		private System.Windows.Forms.PictureBox pictureBox_L;
		private System.Windows.Forms.PictureBox pictureBox_R;
		private System.Windows.Forms.Label label_expandingRange;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_L;
		private System.Windows.Forms.ToolStripMenuItem addMarkerToolStripMenuItem;
		private System.Windows.Forms.DataGridView dataGridView_fileList;
		private System.Windows.Forms.DataGridView dataGridView_markPoint;
		private System.Windows.Forms.Label label_type;
		private System.Windows.Forms.Label label_type2;
		private System.Windows.Forms.PictureBox pictureBox_peakLevelMeter_L;
		private System.Windows.Forms.PictureBox pictureBox_peakLevelMeter_R;
		private System.Windows.Forms.ContextMenuStrip contextMenuStrip_marker;
		private System.Windows.Forms.ToolStripMenuItem deleteMarkerToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem openToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem saveAsToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem divideToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem divideByEachMarksToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem divideByPlayingPositionToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem combineToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem addMarkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem deleteMarkToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem versionInfoToolStripMenuItem;
		private System.Windows.Forms.Timer timer2;
		private System.Windows.Forms.Label label_title_markList;
		private System.Windows.Forms.Label label_title_fileList;
		private System.Windows.Forms.Label label_title_directoryName;
		private System.Windows.Forms.Label label_title_L;
		private System.Windows.Forms.Label label_title_R;
		private System.Windows.Forms.Label label_open;
		private System.Windows.Forms.Panel panel_shortCut;
		private System.Windows.Forms.Label label_save;
		private System.Windows.Forms.Label label_logo;
		private System.Windows.Forms.Label label_mark;
		private System.Windows.Forms.Label label_saveAs;
		private System.Windows.Forms.Label label_combine;
		private System.Windows.Forms.Label label_divide;
		private System.Windows.Forms.Label label_deleteMark;
		private System.Windows.Forms.ImageList imageList_open;
		private System.Windows.Forms.ImageList imageList_save;
		private System.Windows.Forms.ImageList imageList_saveAs;
		private System.Windows.Forms.ImageList imageList_mark;
		private System.Windows.Forms.ImageList imageList_deleteMark;
		private System.Windows.Forms.ImageList imageList_divide;
		private System.Windows.Forms.ImageList imageList_combine;
		private System.Windows.Forms.TextBox textBox_directoryName;
		private System.Windows.Forms.Label label_musicIcon;
		private System.Windows.Forms.Label label_filename;
		private System.Windows.Forms.Label label_statusIcon;
		private System.Windows.Forms.Label label_currentTime_h;
		private System.Windows.Forms.Label label_currentTime_f;
		private System.Windows.Forms.Label label_currentTime_s;
		private System.Windows.Forms.Label label_colon2;
		private System.Windows.Forms.Label label_colon;
		private System.Windows.Forms.Label label_currentTime_m;
		private System.Windows.Forms.Label label_title_mixedLR;
		private System.Windows.Forms.Label label_title_markEditor;
		private System.Windows.Forms.Panel panel_markEditor;
		private System.Windows.Forms.ImageList imageList_reduce;
		private System.Windows.Forms.Label label_zoomIcon;
		private System.Windows.Forms.Label label_enlarge;
		private System.Windows.Forms.Label label_reduce;
		private System.Windows.Forms.Label label_mute;
		private System.Windows.Forms.ImageList imageList_mute;
		private System.Windows.Forms.Panel panel_volume;
		private System.Windows.Forms.ImageList imageList_play;
		private System.Windows.Forms.Label label_play;
		private System.Windows.Forms.Label label_pause;
		private System.Windows.Forms.Label label_stop;
		private System.Windows.Forms.ImageList imageList_stop;
		private System.Windows.Forms.ImageList imageList_pause;
		private System.Windows.Forms.Label label_f;
		private System.Windows.Forms.Label label_s;
		private System.Windows.Forms.Label label_m;
		private System.Windows.Forms.Label label_h;
		private System.Windows.Forms.Button button_dummy;
		private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
		private System.Windows.Forms.Label label_delete;
		private System.Windows.Forms.ImageList imageList_delete;
		private System.Windows.Forms.Label label_forward;
		private System.Windows.Forms.Label label_rewind;
		private System.Windows.Forms.ImageList imageList_forward;
		private System.Windows.Forms.ImageList imageList_rewind;
		private System.Windows.Forms.ToolStripMenuItem importOldMarkToolStripMenuItem;
		private System.Windows.Forms.ImageList imageList_marker;
		private System.Windows.Forms.ImageList imageList_icon;
		private System.Windows.Forms.ImageList imageList_volumeBar;
		private System.Windows.Forms.ImageList imageList_logo;
		private System.Windows.Forms.Label label_logo2;
		private System.Windows.Forms.ImageList imageList_logo2;
		private System.Windows.Forms.ToolStripMenuItem ourWebSiteToolStripMenuItem;
		private System.Windows.Forms.ImageList imageList_enlarge;

		#endregion
		
		#region Constructor & destructor

		/// <summary>
		/// If InitializeComponent or Init throws, the base Dispose runs so that the window handle
		/// and controls are released; Term is not called because the derived resources may not
		/// exist yet.
		/// </summary>
		public Form1()
		{
			bool succeeded = false;
			try
			{
				acceptingWindowMessage = false;								//Not accepting
				InitializeComponent();

				Init();
				succeeded = true;
			}
			finally
			{
				if (!succeeded)
				{
					base.Dispose(true);
				}
			}
		}

		/// <summary>
		/// Term runs once (Application.Exit may dispose the form again), before the designer
		/// components and the base form are disposed, so the player and bitmaps are released while
		/// the controls still exist.
		/// </summary>
		protected override void Dispose(bool _disposing)
		{
			if (_disposing && !IsDisposed)
			{
				Term();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(_disposing);
		}

		#endregion

		#region Window message processing

		// Entry point of all the messages of Windows
		[SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.UnmanagedCode)]
		protected override void WndProc(ref Message _m)
		{
			// Messages in the application-defined range (WM_APP 0x8000 through 0xBFFF) are handled
			// here and never passed to the base WndProc, so they are swallowed even when
			// acceptingWindowMessage is false.
			if (_m.Msg >= 32768 && _m.Msg <= 49151)
			{
				// This flag is false from construction and is set true once a progress operation
				// finishes, so other applications cannot drive playback before the first load
				// completes.
				if (acceptingWindowMessage)
				{
					bool result = false;
					PlayerStatus status = player.GetStatus();
					// Commands are offset from 33024 (0x8100): 0 play, 1 pause, 2 volume up, 3
					// volume down, 4 jump forward 5000, 5 jump back 5000. For example message
					// 33028 gives case 4. Values in the range but outside 0..5 fall to default and
					// return 0.
					switch (_m.Msg - 33024)
					{
					case 0:
						result = this.Play();
						break;
					case 1:
						// Pause is only forwarded when something is loaded in the player;
						// otherwise the reply stays 0.
						if (status != PlayerStatus.NONE)
							result = this.Pause();
						break;
					case 2:
						result = this.VolumeUp(1);
						break;
					case 3:
						result = this.VolumeUp(-1);
						break;
					case 4:
						result = this.Jump(5000L);
						break;
					case 5:
						result = this.Jump(-5000L);
						break;
					default:
						break;
					}
					// The sender sees 1 when the command succeeded and 0 otherwise, including when
					// no case matched.
					_m.Result = result ? (IntPtr)1 : IntPtr.Zero;
				}
			}
			else
			{
				base.WndProc(ref _m);
			}
		}
		#endregion
		
		#region General Initialization &  Cletar up

		// For initialization of internal resources general property
		bool Init()
		{
			//------------Common-------------
			
			// title
			Text = "DMP Mark Editor";
						
			// color on this form
			InitControlColor();

			// Resource load of the bitmap for logo indication
			LoadLogoBitmap();
			
			//initialize labelButton
			InitLabelButton();
			
			//"File" menu's items
			closeToolStripMenuItem.Enabled = false;
			saveToolStripMenuItem.Enabled = false;
			saveAsToolStripMenuItem.Enabled = false;

			//"Edit" menu's items
			divideToolStripMenuItem.Enabled = false;
			combineToolStripMenuItem.Enabled = false;
			addMarkToolStripMenuItem.Enabled = false;
			deleteMarkToolStripMenuItem.Enabled = false;

			pictureBox_mixedLR.Enabled = false;
			label_expandingRange.Enabled = false;
			pictureBox_L.Enabled = false;
			pictureBox_R.Enabled = false;
						
			// Resource load of the bitmap for icon-indication
			LoadIconBitmap();

			// resource synchronization object
			syncState = new object();

			// status control of Main instance
			SetState(Status.NONE);

			//------------AudioPlayer-------------
			
			//Register audio player				
			AudioPlayer.GetDriverCount();
			// The player is bound to this window's handle, so the handle has to exist, and it is
			// created on first access here.
			player = new AudioPlayer(this.Handle.ToInt32());
			
			//------------Create bitmap to use drawing waveform-------------

			// create callback function(create bitmap to use drawing waveform)
			createBitmapCallback = new CreateBitmapCallback(CreateBitmapCallbackProc);
			
			// create callback function(draw waveform)
			drawBitmapCallback = new DrawBitmapCallback(DrawBitmapCallbackProc);

			//------------Audio volume config-------------

			//Load volume-tag bitmap
			LoadVolumeBitmap();

			// Create SeekBar instance for volume of audio
			seekBar_volume = new VolumeBar(label_volume, (long)MAX_VOLUME, bitmap_volume);

			//------------mixedLR waveform config initialization-------------

			// Nullification mixedLR waveform bitmap
			bitmap_mixedLR = null;

			// color of the selected marks on the mixedLR waveform
			Color color_mixedLR_selectedMarker = Color.FromArgb(RGB_SELECTED_MARKER);

			// color of the other marks on the mixedLR waveform
			Color color_mixedLR_marker = Color.FromArgb(RGB_MARKER);

			// color of the play cursor on the mixedLR waveform
			Color color_mixedLR_cursor = Color.FromArgb(RGB_CURSOR);

			// Create SeekBar instance for mixedLR
			seekBar_mixedLR = new BarOverlay(pictureBox_mixedLR, 1, bitmap_mixedLR, color_mixedLR_cursor, null, color_mixedLR_marker, null, color_mixedLR_selectedMarker);
			seekBar_mixedLR.SetPosition(0);

			// magnification initialization
			magnification = MIN_MAGNIFICATION;

			// color of mixedLR waveform range indicator bar
			Color color_expandingBar = Color.FromArgb(RGB_EXPANDING_RANGE);

			// color of mixedLR waveform range indicator bar background
			Color color_expandingBarBg = label_expandingRange.BackColor;

			// Create SeekBar instance for mixedLR waveform background
			seekBar_expandingRange = new MarkerOverlay(label_expandingRange, magnification, 1, color_expandingBarBg, color_expandingBar);
			seekBar_expandingRange.SetPosition(0);

			// Set time of left and right ends of the playing-cursor in displayed range waveform
			seekBar_L_startPos = 0;												// left  play cursor on the displayed range waveform
			seekBar_L_endPos = 0;												// right play cursor on the displayed range waveform

			//------------Initialization to the left waveform config-------------

			//Nullification to the left waveform bitmap
			bitmap_L = null;

			// Create SeekBar instance for the WAVEDATA_L
			Color color_L = Color.FromArgb(RGB_CURSOR);
			seekBar_L = new OverlayBase(pictureBox_L, 1, bitmap_L, color_L);
			seekBar_L.SetPosition(0);

			//------------Initialization to the right waveform config-------------

			//Nullification to the right waveform bitmap
			bitmap_R = null;

			// Create SeekBar instance for the WAVEDATA_R
			Color color_R = Color.FromArgb(RGB_CURSOR);
			seekBar_R = new OverlayBase(pictureBox_R, 1, bitmap_R, color_R);
			seekBar_R.SetPosition(0);

			//------------PeakLevelMeter-------------

			// create peakLevelMeter object
			LevelMeter peakLevelMeter = new LevelMeter(pictureBox_peakLevelMeter_L.Width, 200);
			peakLevelMeter.DrawMeter();

			// Resource load of the bitmap for PeakLevelMeter
			Bitmap bitmap = peakLevelMeter.GetBitmap();
			Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// A clone is kept so that the meter object can be disposed right after. The bitmap's
			// width follows the left meter box, and its height is 200.
			bitmap_peakLevelMeter = bitmap.Clone(rect, bitmap.PixelFormat);

			//free memory 
			if(peakLevelMeter != null)peakLevelMeter.Dispose();

			//------------Edit Marker-------------------------
			markPoint = new List<long>();
			oldMarkPoint = null;
			
			dataSetMarkPoint = new DataSet();
			dataSetMarkPoint.Tables.Add("MarkPoint");
			dataSetMarkPoint.Tables["MarkPoint"].Columns.Add("ID", typeof(int));
			dataSetMarkPoint.Tables["MarkPoint"].Columns.Add("Time(H:M:S.F)", typeof(string));
			dataSetMarkPoint.Tables["MarkPoint"].Columns.Add(" ", typeof(int));

			dataViewMarkPoint = dataSetMarkPoint.Tables["MarkPoint"].DefaultView;
			
			// Passing -1 is used here before any file is loaded.
			AttatchDataGridViewMarkPoint(-1, -1);
			
			//Initialize global variable about marker
			marker = new List<Label>();
			markerSelected = new List<Boolean>();

			allowMarkerMove = false;
			marker_mouseDownedPoint = Point.Empty;
			
			LoadMarkerBitmap();

			//------------Edit initialization-------------
        	//Nullification of the contextMenuStrip opened point;
        	contextMenuStrip_L_openedPoint = Point.Empty;
        	
        	//Nullification of the mouse downed point on pictureBox
        	pictureBox_L_mouseDownPoint = Point.Empty;
        	pictureBox_R_mouseDownPoint = Point.Empty;
        	
			//Nullification of the time value prior to pictureBox's scrolling
			pictureBox_L_baseTime = 0;
			pictureBox_R_baseTime = 0;
			
			//Nullification of the fileList
			dataSetFileList = new DataSet();
			// The column order here is what AttatchDataGridViewFileList receives. The blank-named
			// int column is a spacer column, and the same one appears in the mark table.
			dataSetFileList.Tables.Add("FileList");
			dataSetFileList.Tables["FileList"].Columns.Add("FileName", typeof(String));
			dataSetFileList.Tables["FileList"].Columns.Add("RecordedTime", typeof(DateTime));
			dataSetFileList.Tables["FileList"].Columns.Add("Size(MB)", typeof(double));
			dataSetFileList.Tables["FileList"].Columns.Add(" ", typeof(int));

			dataViewFileList = dataSetFileList.Tables["FileList"].DefaultView;
			AttatchDataGridViewFileList(-1, -1, -1);

			// Now file list construct searcher
			searcher = new Searcher();
			List<string> searchPatternList = new List<string>();

			searchPatternList.Add(".wav");
			searchPatternList.Add(".mp3");
			// Only .wav and .mp3 files directly inside the chosen folder are listed; subfolders
			// are not searched.
			searcher.SetSearchPatterns(searchPatternList.ToArray(), SearchOption.TopDirectoryOnly);
			searchPatternList = null;

			// creat callback function for search process
			searcherCallback = new SearcherCallback(SearcherCallbackProc);
			
			// Initialization of the progress dialog to load
			prgrsDlg = null;
			
			// create callback function for progress
			progressCallback = new ProgressCallback(ProgressCallbackProc);
			player.SetCallbacks(createBitmapCallback, drawBitmapCallback, progressCallback);
			
			//Nullification of the thread of the Auto open processing
			autoOpenProc = null;
			autoOpenAbort = false;
			autoOpenFilename = null;
			
			//Nullification of the thread of the Auto close processing
			autoCloseProc = null;
			autoCloseAbort = false;

			//Nullification of the thread of the Auto exit  processing
			autoExitProc = null;

			//Initialization of the progress callback operation-type
			progressCallbackOperationType = 0;

			//create instance for importing old -mark file.
			markImporter = new OldMarkImporter();
			markLoader = new AudioTrack();

            //IMPORT Progress
            importPrgrsDlg= null;
			importProgressCallback = new ProgressCallback(ImportProgressCallbackProc);

			//Now  Not complete load markpoint file.
			loadMarkPointSucceeded = false;

			InitFont();

			//Initialize controls's layout
			InitControlLayout();
			
			return true;
		}

		// For cleanup of the internal resources general property
		bool Term()
		{
			//------------Common-------------
			
			// 	Cancel fileopen
			Close();
			
			//Resource release about controls layout
			TermControlLayout();
			
			//dispose LabelButton
			TermLabelButton();			

			if (importPrgrsDlg != null)
			{
				importPrgrsDlg.Dispose();
				importPrgrsDlg = null;
			}

			// Dispose of the markImporter 
			if (markImporter != null)
			{
				markImporter.Dispose();
				markImporter = null;
			}
	
			// Dispose of the progress dialog box
			if (prgrsDlg != null)
			{
				prgrsDlg.Dispose();
				prgrsDlg = null;
			}

			// Dispose of the searcher
			if (searcher != null) searcher.Dispose();
			searcher = null;
			
			// Dispose of the DataSetFileList
			if(dataSetFileList != null)dataSetFileList.Dispose();
			dataSetFileList = null;
			
			// Dispose of the dataSetMarkPoint
			if(dataSetMarkPoint != null)dataSetMarkPoint.Dispose();
			dataSetMarkPoint = null;
			
			// Release the markPoint
			markPoint = null;
						
			// Dispose of the waveform bitmap for PeakLevelMeter
			if (bitmap_peakLevelMeter != null) bitmap_peakLevelMeter.Dispose();
			bitmap_peakLevelMeter = null;

			// Dispose of the  the right waveform bitmap
			if (bitmap_R != null) bitmap_R.Dispose();
			bitmap_R = null;

			// Dispose of the the left waveform bitmap
			if (bitmap_L != null) bitmap_L.Dispose();
			bitmap_L = null;

			// Dispose of the seekBar_R instance
			if (seekBar_R != null) seekBar_R.Dispose();
			seekBar_R = null;

			// Dispose of the seekBar_L instance
			if (seekBar_L != null) seekBar_L.Dispose();
			seekBar_L = null;

			// Dispose of the seekBar_mixedLR instance
			if (seekBar_mixedLR != null) seekBar_mixedLR.Dispose();
			seekBar_mixedLR = null;

			// Dispose of the seekBar_volume instance
			if (seekBar_volume != null) seekBar_volume.Dispose();
			seekBar_volume = null;

			// Dispose of the player instance
			if (player != null) player.Dispose();
			player = null;

			// Dispose of the player
			AudioPlayer.ShutdownDriver();

			// Release the object on this instance synchronization resource
			syncState = null;

			return true;
		}
		#endregion

		#region  state control

		// Goes into change of the main instance status
		bool SetState(Status _state)
		{
			// Monitor.Enter and Exit are not wrapped in try/finally; an assignment cannot throw,
			// so the lock is always released.
			Monitor.Enter(syncState);
			state = _state;
			Monitor.Exit(syncState);

			return true;
		}
		#endregion

		#region Open / save

		//controllable Open
		bool Open()
		{
			SetState(Status.SHOWING_OPEN_FILE_DIALOG);

			//Open OpenFileDialog
			OpenFileDialog ofdlg;
			bool success;
			bool result = false;
			
			ofdlg = new OpenFileDialog();
			ofdlg.InitialDirectory = textBox_directoryName.Text;
			ofdlg.Filter = "Mp3 files (*.mp3)|*.mp3|Wave files (*.wav)|*.wav";
			ofdlg.FilterIndex = 0;
			ofdlg.Title = "Open";
			ofdlg.RestoreDirectory = true;
			success = false;

			if(ofdlg.ShowDialog() == DialogResult.OK)
			{
				// Open(string) returning false is treated as success, which makes this method
				// return true. Both the cancelled-dialog path and the load-failed path return
				// false.
				if(!Open(ofdlg.FileName))
					success = true;
			}

			if(ofdlg != null)ofdlg.Dispose();
			
			// The result is the inverse of success.
			if(!success)result =true;

			SetState(Status.NONE);
			return result;
		}
		
		//controllable SaveAs
		bool SaveAs()
		{
			SaveFileDialog sfdlg;
			bool success;
			AudioFormat format;
			
			//Open SaveFileDialog
			format = player.GetSourceFormat();
			sfdlg = new SaveFileDialog();
			sfdlg.InitialDirectory = textBox_directoryName.Text;
			// The save filter matches the loaded source format, so Save As keeps the same
			// container. Any other format leaves the filter empty.
			if(format == AudioFormat.WAVE)
				sfdlg.Filter = "Wave files (*.wav)|*.wav";
			else if(format == AudioFormat.MP3)
				sfdlg.Filter = "Mp3 files (*.mp3)|*.mp3";

			sfdlg.FilterIndex = 0;
			sfdlg.Title = "Save As...";
			sfdlg.RestoreDirectory = true;
			sfdlg.CheckFileExists = false;
			sfdlg.AddExtension = true;
			// Success starts as true, so cancelling the dialog reports success and shows no
			// failure notice.
			success = true;

			if(sfdlg.ShowDialog() == DialogResult.OK)
			{
				success = Save(sfdlg.FileName);
			}
			
			if(sfdlg != null)sfdlg.Dispose();
			
			if(!success)
			{
				FailureNoticeWindow("Unable to save the file.\nThe file may already be open.");
			}		
			return success;						
		}
		#endregion

		#region ProgressDlg

		// a callback function regards processnig of the progress
		void ProgressCallbackProc(int _percentage, bool _isFinish)
		{
			if ((this.prgrsDlg != null))
			{
				try
				{
					//Bar
					if(_percentage >= prgrsDlg.GetMinimum() && _percentage <= prgrsDlg.GetMaximum())
					{
						Form1.SetProgressNowValue setProgressNowValue = new Form1.SetProgressNowValue(SetProgressNowValueProc);
						object[] _args;
                        _args = new object[1];
						_args[0] = _percentage;
						// The bar is updated through the dialog's Invoke because this callback can
						// arrive from a worker thread.
						prgrsDlg.Invoke(setProgressNowValue, _args);
					}

					//Complete
					if(_isFinish)
					{
						//Refresh the file list unless an automatic process follows
						int operationType = progressCallbackOperationType;
						// Bits 1, 2, 4 and 64 mark an automatic open, close or exit that will
						// follow; the file list is refreshed only when none of them is set, so the
						// list is not rebuilt just before the follow-up step changes it again.
						if ((operationType & (int)ProgressCallbackOperationType.OPEN) == 0 && (operationType & (int)ProgressCallbackOperationType.OPENAS) == 0 && (operationType & (int)ProgressCallbackOperationType.CLOSE) == 0 && (operationType & (int)ProgressCallbackOperationType.EXIT) == 0)
						{
							UpdateDataViewFileList(textBox_directoryName.Text, SearcherCallbackOperationType.NORMAL);
						}
						Form1.CloseProgress closeProgress = new Form1.CloseProgress(CloseProgressProc);
						// The dialog is closed on its own thread before any message box is shown.
						prgrsDlg.Invoke(closeProgress);
						
						//Check success or failure;if failure,notice failure
						if(_percentage < 0)
						{
							// Negative percentages report failure: -4 divided save, -3 combined
							// save, -2 and -1 file save. For example -3 + 4 = 1 selects the
							// combine message. Any other negative value shows nothing.
							switch (_percentage + 4)
							{
							case 0:
								System.Windows.Forms.MessageBox.Show(null, "Unable to save the divided file.", "DMP Mark Editor", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
								break;
							case 1:
								System.Windows.Forms.MessageBox.Show(null, "Unable to save the combined file.\nThe file may already be open.", "DMP Mark Editor", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
								break;
							case 2:
								System.Windows.Forms.MessageBox.Show(null, "Unable to save the file.\nThe file may already be open.", "DMP Mark Editor", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
								break;
							case 3:
								System.Windows.Forms.MessageBox.Show(null, "Unable to save the file.\nThe file may already be open.", "DMP Mark Editor", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
								break;
							default:
								break;
							}
							// After any failure the pending operation flags are cleared, so no
							// automatic open, close or exit runs after a failed save.
							progressCallbackOperationType = 0;
						}
						else
						{				
							//success
							//Operation(operation of mark retaining is carried out .)
							if((progressCallbackOperationType & (int)ProgressCallbackOperationType.SAVE) != 0)
							{
								List<long> _markPointBackup;
								_markPointBackup = new List<long>();

								for(int i = 0; i < markPoint.Count; i++)
								{
									if(markPoint[i] >= 0) _markPointBackup.Add(markPoint[i]);
								}

								if(oldMarkPoint != null)
								{
									oldMarkPoint = null;
									oldMarkPoint = null;
								}

								long[] markPointArray = _markPointBackup.ToArray();
								oldMarkPoint = markPointArray;
								// Sorting this array also sorts oldMarkPoint, because they are the
								// same object.
								Array.Sort<long>(markPointArray);
								_markPointBackup = null;
							}	

							//Automatic processing of Auto open/Auto close
							operationType = progressCallbackOperationType;
							// Only one follow-up runs, in this order of priority: open (bit 1 or
							// 2), then close (bit 4), then exit (bit 64). When none applies, the
							// flags are reset to 0.
							if ((operationType & (int)ProgressCallbackOperationType.OPEN) != 0 || (operationType & (int)ProgressCallbackOperationType.OPENAS) != 0)
							{
								AutoOpen();
							}
							else if ((operationType & (int)ProgressCallbackOperationType.CLOSE) != 0)
							{
								AutoClose();
							}
							else if ((operationType & (int)ProgressCallbackOperationType.EXIT) != 0)
							{
								AutoExit();
							}
							else
							{
								progressCallbackOperationType = 0;
							}
						}
						// Window-message control is enabled only after a progress operation has
						// finished, whether it succeeded or failed.
						acceptingWindowMessage = true;
					}
					
				}
				catch(Exception)
				{
				}
			}			
		}


        private void SetProgressNowValueProc(int _value)
        {
            prgrsDlg.SetValue(_value);
        }

        private void CloseProgressProc()
        {
            prgrsDlg.CloseDialog();
        }

        /// <summary>
        /// Cancelling interrupts divide, save and search together because the dialog does not know
        /// which one is running, and it clears the flags so no automatic follow-up starts.
        /// </summary>
        private void ProgressDlg_cancelBtn_Click(object _sender, EventArgs _e)
        {
            player.InterruptDivide(true);
            player.InterruptSave(true);
            player.InterruptSearch(true);
            progressCallbackOperationType = 0;
        }

		#endregion

		#region Divided recording

		//Divide with a mark point of the audio
		bool DivideOnMarkPoint()
		{
			long[] markPointArray = markPoint.ToArray();
			int i, j;
			List<long> PlayTimeMarkPoint = new List<long>();

			Array.Sort<long>(markPointArray);

			long duration = player.GetDuration();

			//remove [-1],[0],[duration]
			for (i = 0; i < markPointArray.Length; i++)
			{
				long temp = markPointArray[i];
				if (temp != -1 && temp != 0 && temp != duration)
				{
					PlayTimeMarkPoint.Add(temp);
				}
			}
			
			//Split the mark points into each divided file
			long[][] divideFrameArray = new long[PlayTimeMarkPoint.Count + 1][];
			for (i = 0; i < divideFrameArray.Length; i++)
			{				
				List<long> recoridngFilePosition = new List<long>();
				// Every piece scans the full sorted mark list, including the cut points, so that
				// boundary marks reach both neighbouring pieces.
				for (j = 0; j < markPointArray.Length; j++)
				{
					if (markPointArray[j] != -1)
					{
						if (i > 0 && i < divideFrameArray.Length - 1)
						{
							// Middle pieces keep marks that fall between the two neighbouring cut
							// points, inclusive. The cut points themselves therefore appear as 0
							// at the start and as the piece length at the end of adjacent pieces.
							if (markPointArray[j] >= PlayTimeMarkPoint[i - 1] && markPointArray[j] <= PlayTimeMarkPoint[i])
							{
								recoridngFilePosition.Add(markPointArray[j] - PlayTimeMarkPoint[i - 1]);
							}
						}
						else if(i == 0)									//  i == 0
						{
							// When there are no interior cut points there is a single piece, and
							// it takes every valid mark unchanged.
							if(PlayTimeMarkPoint.Count > 0)
							{
								long value = markPointArray[j];
								// markPointArray is sorted, so the first mark past the first cut
								// ends the first piece's scan early. Marks at -1 are skipped by
								// the outer check.
								if(value > PlayTimeMarkPoint[0])
								{
									break;
								}
								else
								{
									recoridngFilePosition.Add(value);
								}
							}	
							else
							{
								recoridngFilePosition.Add(markPointArray[j]);
							}			
						}
						else if (i == divideFrameArray.Length - 1)		//  i == divideFrameArray.Length - 1
						{
							long value = markPointArray[j];
							// The last piece keeps marks from the final cut through the end of the
							// file, rebased to that cut. With the example above, 10000 becomes
							// 3000.
							if (value >= PlayTimeMarkPoint[i - 1] && value <= duration)
							{
								recoridngFilePosition.Add(markPointArray[j] - PlayTimeMarkPoint[i - 1]);
							}			
						}
					}
				}
				divideFrameArray[i] = recoridngFilePosition.ToArray();
			}

			// Divide receives the cut points in ascending order along with the per-piece mark
			// arrays.
			bool result = Divide(PlayTimeMarkPoint, divideFrameArray);

			return result;
		}

		#endregion

	}
}
