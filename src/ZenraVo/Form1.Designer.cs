using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FileSearcher;
using DDJProgressDlg;
using Microsoft.Win32;

namespace ZenraVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds all controls; layouts are suspended first so the final ResumeLayout/PerformLayout
        /// lays everything out once.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveAsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.divideToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.divideByEachMarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.divideByPlayingPositionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.combineToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importOldMarkToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.versionInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.textBox_directoryName = new System.Windows.Forms.TextBox();
            this.label_title_directoryName = new System.Windows.Forms.Label();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.label_title_fileList = new System.Windows.Forms.Label();
            this.dataGridView_fileList = new System.Windows.Forms.DataGridView();
            this.label_title_markList = new System.Windows.Forms.Label();
            this.dataGridView_markPoint = new MarkPointGridView();
            this.splitContainer3 = new System.Windows.Forms.SplitContainer();
            this.label_title_mixedLR = new System.Windows.Forms.Label();
            this.pictureBox_mixedLR = new System.Windows.Forms.PictureBox();
            this.label_expandingRange = new System.Windows.Forms.Label();
            this.panel_markEditor = new System.Windows.Forms.Panel();
            this.label_zoomIcon = new System.Windows.Forms.Label();
            this.label_enlarge = new System.Windows.Forms.Label();
            this.label_reduce = new System.Windows.Forms.Label();
            this.label_title_markEditor = new System.Windows.Forms.Label();
            this.label_magnification = new System.Windows.Forms.Label();
            this.splitContainer4 = new System.Windows.Forms.SplitContainer();
            this.label_title_L = new System.Windows.Forms.Label();
            this.pictureBox_peakLevelMeter_L = new System.Windows.Forms.PictureBox();
            this.pictureBox_L = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip_L = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.label_title_R = new System.Windows.Forms.Label();
            this.pictureBox_peakLevelMeter_R = new System.Windows.Forms.PictureBox();
            this.pictureBox_R = new System.Windows.Forms.PictureBox();
            this.panel_player = new System.Windows.Forms.Panel();
            this.label_rewind = new System.Windows.Forms.Label();
            this.label_forward = new System.Windows.Forms.Label();
            this.label_f = new System.Windows.Forms.Label();
            this.label_s = new System.Windows.Forms.Label();
            this.label_m = new System.Windows.Forms.Label();
            this.label_h = new System.Windows.Forms.Label();
            this.label_play = new System.Windows.Forms.Label();
            this.label_pause = new System.Windows.Forms.Label();
            this.label_stop = new System.Windows.Forms.Label();
            this.panel_volume = new System.Windows.Forms.Panel();
            this.label_volume = new System.Windows.Forms.Label();
            this.label_mute = new System.Windows.Forms.Label();
            this.label_colon2 = new System.Windows.Forms.Label();
            this.label_colon = new System.Windows.Forms.Label();
            this.label_currentTime_f = new System.Windows.Forms.Label();
            this.label_currentTime_s = new System.Windows.Forms.Label();
            this.label_currentTime_m = new System.Windows.Forms.Label();
            this.label_currentTime_h = new System.Windows.Forms.Label();
            this.label_statusIcon = new System.Windows.Forms.Label();
            this.label_filename = new System.Windows.Forms.Label();
            this.label_musicIcon = new System.Windows.Forms.Label();
            this.panel_fileInfo = new System.Windows.Forms.Panel();
            this.label_type2 = new System.Windows.Forms.Label();
            this.label_type = new System.Windows.Forms.Label();
            this.label_fileLength2 = new System.Windows.Forms.Label();
            this.label_recordedTime2 = new System.Windows.Forms.Label();
            this.label_duration2 = new System.Windows.Forms.Label();
            this.label_samplesPerSec2 = new System.Windows.Forms.Label();
            this.label_bitRate2 = new System.Windows.Forms.Label();
            this.label_fileLength = new System.Windows.Forms.Label();
            this.label_recordedTime = new System.Windows.Forms.Label();
            this.label_bitRate = new System.Windows.Forms.Label();
            this.label_samplesPerSec = new System.Windows.Forms.Label();
            this.label_duration = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.contextMenuStrip_marker = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteMarkerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.label_open = new System.Windows.Forms.Label();
            this.panel_shortCut = new System.Windows.Forms.Panel();
            this.label_logo2 = new System.Windows.Forms.Label();
            this.label_delete = new System.Windows.Forms.Label();
            this.label_combine = new System.Windows.Forms.Label();
            this.label_divide = new System.Windows.Forms.Label();
            this.label_deleteMark = new System.Windows.Forms.Label();
            this.label_mark = new System.Windows.Forms.Label();
            this.label_saveAs = new System.Windows.Forms.Label();
            this.label_save = new System.Windows.Forms.Label();
            this.label_logo = new System.Windows.Forms.Label();
            this.imageList_open = new System.Windows.Forms.ImageList(this.components);
            this.imageList_save = new System.Windows.Forms.ImageList(this.components);
            this.imageList_saveAs = new System.Windows.Forms.ImageList(this.components);
            this.imageList_mark = new System.Windows.Forms.ImageList(this.components);
            this.imageList_deleteMark = new System.Windows.Forms.ImageList(this.components);
            this.imageList_divide = new System.Windows.Forms.ImageList(this.components);
            this.imageList_combine = new System.Windows.Forms.ImageList(this.components);
            this.imageList_reduce = new System.Windows.Forms.ImageList(this.components);
            this.imageList_enlarge = new System.Windows.Forms.ImageList(this.components);
            this.imageList_mute = new System.Windows.Forms.ImageList(this.components);
            this.imageList_play = new System.Windows.Forms.ImageList(this.components);
            this.imageList_stop = new System.Windows.Forms.ImageList(this.components);
            this.imageList_pause = new System.Windows.Forms.ImageList(this.components);
            this.button_dummy = new System.Windows.Forms.Button();
            this.imageList_delete = new System.Windows.Forms.ImageList(this.components);
            this.imageList_forward = new System.Windows.Forms.ImageList(this.components);
            this.imageList_rewind = new System.Windows.Forms.ImageList(this.components);
            this.imageList_marker = new System.Windows.Forms.ImageList(this.components);
            this.imageList_icon = new System.Windows.Forms.ImageList(this.components);
            this.imageList_volumeBar = new System.Windows.Forms.ImageList(this.components);
            this.imageList_logo = new System.Windows.Forms.ImageList(this.components);
            this.imageList_logo2 = new System.Windows.Forms.ImageList(this.components);
            this.ourWebSiteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuStrip.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_fileList)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_markPoint)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mixedLR)).BeginInit();
            this.panel_markEditor.SuspendLayout();
            this.splitContainer4.Panel1.SuspendLayout();
            this.splitContainer4.Panel2.SuspendLayout();
            this.splitContainer4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_peakLevelMeter_L)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_L)).BeginInit();
            this.contextMenuStrip_L.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_peakLevelMeter_R)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_R)).BeginInit();
            this.panel_player.SuspendLayout();
            this.panel_volume.SuspendLayout();
            this.panel_fileInfo.SuspendLayout();
            this.contextMenuStrip_marker.SuspendLayout();
            this.panel_shortCut.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.editToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(7, 2, 0, 2);
            this.menuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.menuStrip.Size = new System.Drawing.Size(867, 24);
            this.menuStrip.TabIndex = 0;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.closeToolStripMenuItem,
            this.saveToolStripMenuItem,
            this.saveAsToolStripMenuItem,
            this.divideToolStripMenuItem,
            this.combineToolStripMenuItem,
            this.deleteToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            this.openToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.openToolStripMenuItem.Text = "Open";
            this.openToolStripMenuItem.Click += new System.EventHandler(this.openToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // saveToolStripMenuItem
            // 
            this.saveToolStripMenuItem.Name = "saveToolStripMenuItem";
            this.saveToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.saveToolStripMenuItem.Text = "Save";
            this.saveToolStripMenuItem.Click += new System.EventHandler(this.saveToolStripMenuItem_Click);
            // 
            // saveAsToolStripMenuItem
            // 
            this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
            this.saveAsToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.saveAsToolStripMenuItem.Text = "Save As...";
            this.saveAsToolStripMenuItem.Click += new System.EventHandler(this.saveAsToolStripMenuItem_Click);
            // 
            // divideToolStripMenuItem
            // 
            this.divideToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.divideByEachMarksToolStripMenuItem,
            this.divideByPlayingPositionToolStripMenuItem});
            this.divideToolStripMenuItem.Name = "divideToolStripMenuItem";
            this.divideToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.divideToolStripMenuItem.Text = "Divide";
            // 
            // divideByEachMarksToolStripMenuItem
            // 
            this.divideByEachMarksToolStripMenuItem.Name = "divideByEachMarksToolStripMenuItem";
            this.divideByEachMarksToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.divideByEachMarksToolStripMenuItem.Text = "Divide by Each Marks";
            this.divideByEachMarksToolStripMenuItem.Click += new System.EventHandler(this.divideByEachMarksToolStripMenuItem_Click);
            // 
            // divideByPlayingPositionToolStripMenuItem
            // 
            this.divideByPlayingPositionToolStripMenuItem.Name = "divideByPlayingPositionToolStripMenuItem";
            this.divideByPlayingPositionToolStripMenuItem.Size = new System.Drawing.Size(214, 22);
            this.divideByPlayingPositionToolStripMenuItem.Text = "Divide by Playing Position";
            this.divideByPlayingPositionToolStripMenuItem.Click += new System.EventHandler(this.divideByPlayingPositionToolStripMenuItem_Click);
            // 
            // combineToolStripMenuItem
            // 
            this.combineToolStripMenuItem.Name = "combineToolStripMenuItem";
            this.combineToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.combineToolStripMenuItem.Text = "Combine";
            this.combineToolStripMenuItem.Click += new System.EventHandler(this.combineToolStripMenuItem_Click);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(127, 22);
            this.exitToolStripMenuItem.Text = "Exit";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // editToolStripMenuItem
            // 
            this.editToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMarkToolStripMenuItem,
            this.deleteMarkToolStripMenuItem,
            this.importOldMarkToolStripMenuItem});
            this.editToolStripMenuItem.Name = "editToolStripMenuItem";
            this.editToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.editToolStripMenuItem.Text = "Edit";
            // 
            // addMarkToolStripMenuItem
            // 
            this.addMarkToolStripMenuItem.Name = "addMarkToolStripMenuItem";
            this.addMarkToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.addMarkToolStripMenuItem.Text = "Add Mark";
            this.addMarkToolStripMenuItem.Click += new System.EventHandler(this.addMarkToolStripMenuItem_Click);
            // 
            // deleteMarkToolStripMenuItem
            // 
            this.deleteMarkToolStripMenuItem.Name = "deleteMarkToolStripMenuItem";
            this.deleteMarkToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.deleteMarkToolStripMenuItem.Text = "Delete Mark";
            this.deleteMarkToolStripMenuItem.Click += new System.EventHandler(this.deleteMarkToolStripMenuItem_Click);
            // 
            // importOldMarkToolStripMenuItem
            // 
            this.importOldMarkToolStripMenuItem.Name = "importOldMarkToolStripMenuItem";
            this.importOldMarkToolStripMenuItem.Size = new System.Drawing.Size(172, 22);
            this.importOldMarkToolStripMenuItem.Text = "Import Old Mark ...";
            this.importOldMarkToolStripMenuItem.Click += new System.EventHandler(this.importOldMarkToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.ourWebSiteToolStripMenuItem,
            this.versionInfoToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(45, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // versionInfoToolStripMenuItem
            // 
            this.versionInfoToolStripMenuItem.Name = "versionInfoToolStripMenuItem";
            this.versionInfoToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.versionInfoToolStripMenuItem.Text = "Version Info";
            this.versionInfoToolStripMenuItem.Click += new System.EventHandler(this.versionInfoToolStripMenuItem_Click);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(14, 100);
            this.splitContainer1.Margin = new System.Windows.Forms.Padding(3, 8, 3, 4);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.textBox_directoryName);
            this.splitContainer1.Panel1.Controls.Add(this.label_title_directoryName);
            this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.splitContainer3);
            this.splitContainer1.Panel2.Controls.Add(this.panel_player);
            this.splitContainer1.Size = new System.Drawing.Size(839, 446);
            this.splitContainer1.SplitterDistance = 176;
            this.splitContainer1.SplitterWidth = 12;
            this.splitContainer1.TabIndex = 0;
            this.splitContainer1.TabStop = false;
            this.splitContainer1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.splitContainer1_PreviewKeyDown);
            this.splitContainer1.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer1_SplitterMoved);
            // 
            // textBox_directoryName
            // 
            this.textBox_directoryName.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox_directoryName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.textBox_directoryName.Location = new System.Drawing.Point(0, 15);
            this.textBox_directoryName.Margin = new System.Windows.Forms.Padding(0);
            this.textBox_directoryName.Name = "textBox_directoryName";
            this.textBox_directoryName.ReadOnly = true;
            this.textBox_directoryName.Size = new System.Drawing.Size(176, 21);
            this.textBox_directoryName.TabIndex = 0;
            this.textBox_directoryName.TabStop = false;
            this.textBox_directoryName.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.textBox_directoryName_PreviewKeyDown);
            // 
            // label_title_directoryName
            // 
            this.label_title_directoryName.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_title_directoryName.Location = new System.Drawing.Point(0, 0);
            this.label_title_directoryName.Name = "label_title_directoryName";
            this.label_title_directoryName.Size = new System.Drawing.Size(176, 15);
            this.label_title_directoryName.TabIndex = 0;
            this.label_title_directoryName.Text = "Folder Name";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.Location = new System.Drawing.Point(0, 48);
            this.splitContainer2.Margin = new System.Windows.Forms.Padding(3, 12, 3, 4);
            this.splitContainer2.Name = "splitContainer2";
            this.splitContainer2.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel1.Controls.Add(this.label_title_fileList);
            this.splitContainer2.Panel1.Controls.Add(this.dataGridView_fileList);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer2.Panel2.Controls.Add(this.label_title_markList);
            this.splitContainer2.Panel2.Controls.Add(this.dataGridView_markPoint);
            this.splitContainer2.Size = new System.Drawing.Size(176, 398);
            this.splitContainer2.SplitterDistance = 192;
            this.splitContainer2.SplitterWidth = 12;
            this.splitContainer2.TabIndex = 0;
            this.splitContainer2.TabStop = false;
            this.splitContainer2.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.splitContainer2_PreviewKeyDown);
            this.splitContainer2.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer2_SplitterMoved);
            // 
            // label_title_fileList
            // 
            this.label_title_fileList.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_title_fileList.Location = new System.Drawing.Point(0, 0);
            this.label_title_fileList.Name = "label_title_fileList";
            this.label_title_fileList.Size = new System.Drawing.Size(176, 15);
            this.label_title_fileList.TabIndex = 0;
            this.label_title_fileList.Text = "File List";
            // 
            // dataGridView_fileList
            // 
            this.dataGridView_fileList.AllowUserToAddRows = false;
            this.dataGridView_fileList.AllowUserToDeleteRows = false;
            this.dataGridView_fileList.AllowUserToResizeRows = false;
            this.dataGridView_fileList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_fileList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_fileList.Location = new System.Drawing.Point(0, 15);
            this.dataGridView_fileList.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridView_fileList.MultiSelect = false;
            this.dataGridView_fileList.Name = "dataGridView_fileList";
            this.dataGridView_fileList.ReadOnly = true;
            this.dataGridView_fileList.RowHeadersVisible = false;
            this.dataGridView_fileList.RowTemplate.Height = 21;
            this.dataGridView_fileList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_fileList.Size = new System.Drawing.Size(176, 177);
            this.dataGridView_fileList.TabIndex = 0;
            this.dataGridView_fileList.TabStop = false;
            this.dataGridView_fileList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_fileList_KeyDown);
            this.dataGridView_fileList.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_fileList_CellDoubleClick);
            this.dataGridView_fileList.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.dataGridView_fileList_PreviewKeyDown);
            this.dataGridView_fileList.SelectionChanged += new System.EventHandler(this.dataGridView_fileList_SelectionChanged);
            // 
            // label_title_markList
            // 
            this.label_title_markList.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_title_markList.Location = new System.Drawing.Point(0, 0);
            this.label_title_markList.Name = "label_title_markList";
            this.label_title_markList.Size = new System.Drawing.Size(176, 15);
            this.label_title_markList.TabIndex = 0;
            this.label_title_markList.Text = "Mark List";
            // 
            // dataGridView_markPoint
            // 
            this.dataGridView_markPoint.AllowUserToAddRows = false;
            this.dataGridView_markPoint.AllowUserToDeleteRows = false;
            this.dataGridView_markPoint.AllowUserToResizeRows = false;
            this.dataGridView_markPoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView_markPoint.CausesValidation = false;
            this.dataGridView_markPoint.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView_markPoint.ImeMode = System.Windows.Forms.ImeMode.Disable;
            this.dataGridView_markPoint.Location = new System.Drawing.Point(0, 15);
            this.dataGridView_markPoint.Margin = new System.Windows.Forms.Padding(0);
            this.dataGridView_markPoint.Name = "dataGridView_markPoint";
            this.dataGridView_markPoint.RowHeadersVisible = false;
            this.dataGridView_markPoint.RowTemplate.Height = 21;
            this.dataGridView_markPoint.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView_markPoint.Size = new System.Drawing.Size(176, 179);
            this.dataGridView_markPoint.TabIndex = 0;
            this.dataGridView_markPoint.TabStop = false;
            this.dataGridView_markPoint.KeyDown += new System.Windows.Forms.KeyEventHandler(this.dataGridView_markPoint_KeyDown);
            this.dataGridView_markPoint.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_markPoint_CellClick);
            this.dataGridView_markPoint.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_markPoint_CellDoubleClick);
            this.dataGridView_markPoint.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.dataGridView_markPoint_PreviewKeyDown);
            this.dataGridView_markPoint.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView_markPoint_CellFormatting);
            this.dataGridView_markPoint.CellParsing += new System.Windows.Forms.DataGridViewCellParsingEventHandler(this.dataGridView_markPoint_CellParsing);
            this.dataGridView_markPoint.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView_markPoint_CellValueChanged);
            this.dataGridView_markPoint.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dataGridView_markPoint_CellValidating);
            this.dataGridView_markPoint.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGridView_markPoint_EditingControlShowing);
            // 
            // splitContainer3
            // 
            this.splitContainer3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer3.Location = new System.Drawing.Point(0, 183);
            this.splitContainer3.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.splitContainer3.Name = "splitContainer3";
            this.splitContainer3.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer3.Panel1
            // 
            this.splitContainer3.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer3.Panel1.Controls.Add(this.label_title_mixedLR);
            this.splitContainer3.Panel1.Controls.Add(this.pictureBox_mixedLR);
            this.splitContainer3.Panel1.Controls.Add(this.label_expandingRange);
            // 
            // splitContainer3.Panel2
            // 
            this.splitContainer3.Panel2.BackColor = System.Drawing.Color.Transparent;
            this.splitContainer3.Panel2.Controls.Add(this.panel_markEditor);
            this.splitContainer3.Panel2.Controls.Add(this.splitContainer4);
            this.splitContainer3.Size = new System.Drawing.Size(651, 263);
            this.splitContainer3.SplitterDistance = 67;
            this.splitContainer3.SplitterWidth = 12;
            this.splitContainer3.TabIndex = 0;
            this.splitContainer3.TabStop = false;
            this.splitContainer3.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.splitContainer3_PreviewKeyDown);
            this.splitContainer3.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer3_SplitterMoved);
            // 
            // label_title_mixedLR
            // 
            this.label_title_mixedLR.BackColor = System.Drawing.Color.Transparent;
            this.label_title_mixedLR.Dock = System.Windows.Forms.DockStyle.Top;
            this.label_title_mixedLR.Location = new System.Drawing.Point(0, 0);
            this.label_title_mixedLR.Name = "label_title_mixedLR";
            this.label_title_mixedLR.Size = new System.Drawing.Size(651, 20);
            this.label_title_mixedLR.TabIndex = 0;
            this.label_title_mixedLR.Text = "Navigator";
            this.label_title_mixedLR.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pictureBox_mixedLR
            // 
            this.pictureBox_mixedLR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_mixedLR.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox_mixedLR.Location = new System.Drawing.Point(0, 20);
            this.pictureBox_mixedLR.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_mixedLR.Name = "pictureBox_mixedLR";
            this.pictureBox_mixedLR.Size = new System.Drawing.Size(651, 32);
            this.pictureBox_mixedLR.TabIndex = 2;
            this.pictureBox_mixedLR.TabStop = false;
            this.pictureBox_mixedLR.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_mixedLR_MouseDown);
            this.pictureBox_mixedLR.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_mixedLR_MouseMove);
            this.pictureBox_mixedLR.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_mixedLR_Paint);
            this.pictureBox_mixedLR.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_mixedLR_MouseUp);
            this.pictureBox_mixedLR.SizeChanged += new System.EventHandler(this.pictureBox_mixedLR_SizeChanged);
            // 
            // label_expandingRange
            // 
            this.label_expandingRange.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label_expandingRange.Location = new System.Drawing.Point(0, 52);
            this.label_expandingRange.Margin = new System.Windows.Forms.Padding(0);
            this.label_expandingRange.Name = "label_expandingRange";
            this.label_expandingRange.Size = new System.Drawing.Size(651, 15);
            this.label_expandingRange.TabIndex = 0;
            this.label_expandingRange.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_expandingRange_MouseDown);
            this.label_expandingRange.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_expandingRange_MouseMove);
            this.label_expandingRange.Paint += new System.Windows.Forms.PaintEventHandler(this.label_expandingRange_Paint);
            this.label_expandingRange.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_expandingRange_MouseUp);
            this.label_expandingRange.SizeChanged += new System.EventHandler(this.label_expandingRange_SizeChanged);
            // 
            // panel_markEditor
            // 
            this.panel_markEditor.Controls.Add(this.label_zoomIcon);
            this.panel_markEditor.Controls.Add(this.label_enlarge);
            this.panel_markEditor.Controls.Add(this.label_reduce);
            this.panel_markEditor.Controls.Add(this.label_title_markEditor);
            this.panel_markEditor.Controls.Add(this.label_magnification);
            this.panel_markEditor.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_markEditor.Location = new System.Drawing.Point(0, 0);
            this.panel_markEditor.Margin = new System.Windows.Forms.Padding(0);
            this.panel_markEditor.Name = "panel_markEditor";
            this.panel_markEditor.Size = new System.Drawing.Size(651, 20);
            this.panel_markEditor.TabIndex = 0;
            // 
            // label_zoomIcon
            // 
            this.label_zoomIcon.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_zoomIcon.Image = ((System.Drawing.Image)(resources.GetObject("label_zoomIcon.Image")));
            this.label_zoomIcon.Location = new System.Drawing.Point(501, 2);
            this.label_zoomIcon.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.label_zoomIcon.Name = "label_zoomIcon";
            this.label_zoomIcon.Size = new System.Drawing.Size(15, 15);
            this.label_zoomIcon.TabIndex = 2;
            // 
            // label_enlarge
            // 
            this.label_enlarge.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_enlarge.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_enlarge.Location = new System.Drawing.Point(607, 2);
            this.label_enlarge.Margin = new System.Windows.Forms.Padding(3, 0, 8, 0);
            this.label_enlarge.Name = "label_enlarge";
            this.label_enlarge.Size = new System.Drawing.Size(36, 16);
            this.label_enlarge.TabIndex = 0;
            this.label_enlarge.Text = "enlarge";
            this.label_enlarge.Click += new System.EventHandler(this.label_enlarge_Click);
            // 
            // label_reduce
            // 
            this.label_reduce.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_reduce.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_reduce.Location = new System.Drawing.Point(565, 2);
            this.label_reduce.Name = "label_reduce";
            this.label_reduce.Size = new System.Drawing.Size(36, 16);
            this.label_reduce.TabIndex = 0;
            this.label_reduce.Text = "reduce";
            this.label_reduce.Click += new System.EventHandler(this.label_reduce_Click);
            // 
            // label_title_markEditor
            // 
            this.label_title_markEditor.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_title_markEditor.Location = new System.Drawing.Point(0, 0);
            this.label_title_markEditor.Margin = new System.Windows.Forms.Padding(0);
            this.label_title_markEditor.Name = "label_title_markEditor";
            this.label_title_markEditor.Size = new System.Drawing.Size(68, 20);
            this.label_title_markEditor.TabIndex = 0;
            this.label_title_markEditor.Text = "Mark Editor";
            this.label_title_markEditor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_magnification
            // 
            this.label_magnification.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.label_magnification.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_magnification.Location = new System.Drawing.Point(519, 2);
            this.label_magnification.Name = "label_magnification";
            this.label_magnification.Size = new System.Drawing.Size(40, 16);
            this.label_magnification.TabIndex = 0;
            this.label_magnification.Text = "x1";
            // 
            // splitContainer4
            // 
            this.splitContainer4.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer4.BackColor = System.Drawing.SystemColors.Control;
            this.splitContainer4.Location = new System.Drawing.Point(0, 20);
            this.splitContainer4.Margin = new System.Windows.Forms.Padding(0);
            this.splitContainer4.Name = "splitContainer4";
            this.splitContainer4.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer4.Panel1
            // 
            this.splitContainer4.Panel1.Controls.Add(this.label_title_L);
            this.splitContainer4.Panel1.Controls.Add(this.pictureBox_peakLevelMeter_L);
            this.splitContainer4.Panel1.Controls.Add(this.pictureBox_L);
            // 
            // splitContainer4.Panel2
            // 
            this.splitContainer4.Panel2.Controls.Add(this.label_title_R);
            this.splitContainer4.Panel2.Controls.Add(this.pictureBox_peakLevelMeter_R);
            this.splitContainer4.Panel2.Controls.Add(this.pictureBox_R);
            this.splitContainer4.Size = new System.Drawing.Size(651, 147);
            this.splitContainer4.SplitterDistance = 67;
            this.splitContainer4.SplitterWidth = 12;
            this.splitContainer4.TabIndex = 0;
            this.splitContainer4.TabStop = false;
            this.splitContainer4.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.splitContainer4_PreviewKeyDown);
            this.splitContainer4.SplitterMoving += new System.Windows.Forms.SplitterCancelEventHandler(this.splitContainer4_SplitterMoving);
            this.splitContainer4.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitContainer4_SplitterMoved);
            this.splitContainer4.SizeChanged += new System.EventHandler(this.splitContainer4_SizeChanged);
            // 
            // label_title_L
            // 
            this.label_title_L.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_title_L.Location = new System.Drawing.Point(0, 0);
            this.label_title_L.Margin = new System.Windows.Forms.Padding(0);
            this.label_title_L.Name = "label_title_L";
            this.label_title_L.Size = new System.Drawing.Size(16, 67);
            this.label_title_L.TabIndex = 2;
            this.label_title_L.Text = "L";
            this.label_title_L.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_peakLevelMeter_L
            // 
            this.pictureBox_peakLevelMeter_L.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_peakLevelMeter_L.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox_peakLevelMeter_L.Location = new System.Drawing.Point(635, 0);
            this.pictureBox_peakLevelMeter_L.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_peakLevelMeter_L.Name = "pictureBox_peakLevelMeter_L";
            this.pictureBox_peakLevelMeter_L.Size = new System.Drawing.Size(16, 67);
            this.pictureBox_peakLevelMeter_L.TabIndex = 1;
            this.pictureBox_peakLevelMeter_L.TabStop = false;
            this.pictureBox_peakLevelMeter_L.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_peakLevelMeter_L_Paint);
            this.pictureBox_peakLevelMeter_L.SizeChanged += new System.EventHandler(this.pictureBox_peakLevelMeter_L_SizeChanged);
            // 
            // pictureBox_L
            // 
            this.pictureBox_L.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_L.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox_L.ContextMenuStrip = this.contextMenuStrip_L;
            this.pictureBox_L.Location = new System.Drawing.Point(16, 0);
            this.pictureBox_L.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_L.Name = "pictureBox_L";
            this.pictureBox_L.Size = new System.Drawing.Size(619, 67);
            this.pictureBox_L.TabIndex = 0;
            this.pictureBox_L.TabStop = false;
            this.pictureBox_L.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_L_MouseDown);
            this.pictureBox_L.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_L_MouseMove);
            this.pictureBox_L.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_L_Paint);
            this.pictureBox_L.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_L_MouseUp);
            this.pictureBox_L.SizeChanged += new System.EventHandler(this.pictureBox_L_SizeChanged);
            // 
            // contextMenuStrip_L
            // 
            this.contextMenuStrip_L.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip_L.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMarkerToolStripMenuItem});
            this.contextMenuStrip_L.Name = "contextMenuStrip_L";
            this.contextMenuStrip_L.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip_L.Size = new System.Drawing.Size(125, 26);
            this.contextMenuStrip_L.Opened += new System.EventHandler(this.contextMenuStrip_L_Opened);
            // 
            // addMarkerToolStripMenuItem
            // 
            this.addMarkerToolStripMenuItem.Enabled = false;
            this.addMarkerToolStripMenuItem.Name = "addMarkerToolStripMenuItem";
            this.addMarkerToolStripMenuItem.Size = new System.Drawing.Size(124, 22);
            this.addMarkerToolStripMenuItem.Text = "Add Mark";
            this.addMarkerToolStripMenuItem.Click += new System.EventHandler(this.addMarkerToolStripMenuItem_Click);
            // 
            // label_title_R
            // 
            this.label_title_R.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_title_R.Location = new System.Drawing.Point(0, 0);
            this.label_title_R.Margin = new System.Windows.Forms.Padding(0);
            this.label_title_R.Name = "label_title_R";
            this.label_title_R.Size = new System.Drawing.Size(16, 68);
            this.label_title_R.TabIndex = 2;
            this.label_title_R.Text = "R";
            this.label_title_R.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // pictureBox_peakLevelMeter_R
            // 
            this.pictureBox_peakLevelMeter_R.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox_peakLevelMeter_R.Dock = System.Windows.Forms.DockStyle.Right;
            this.pictureBox_peakLevelMeter_R.Location = new System.Drawing.Point(635, 0);
            this.pictureBox_peakLevelMeter_R.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_peakLevelMeter_R.Name = "pictureBox_peakLevelMeter_R";
            this.pictureBox_peakLevelMeter_R.Size = new System.Drawing.Size(16, 68);
            this.pictureBox_peakLevelMeter_R.TabIndex = 1;
            this.pictureBox_peakLevelMeter_R.TabStop = false;
            this.pictureBox_peakLevelMeter_R.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_peakLevelMeter_R_Paint);
            this.pictureBox_peakLevelMeter_R.SizeChanged += new System.EventHandler(this.pictureBox_peakLevelMeter_R_SizeChanged);
            // 
            // pictureBox_R
            // 
            this.pictureBox_R.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pictureBox_R.BackColor = System.Drawing.SystemColors.Control;
            this.pictureBox_R.ContextMenuStrip = this.contextMenuStrip_L;
            this.pictureBox_R.Location = new System.Drawing.Point(16, 0);
            this.pictureBox_R.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_R.Name = "pictureBox_R";
            this.pictureBox_R.Size = new System.Drawing.Size(619, 68);
            this.pictureBox_R.TabIndex = 0;
            this.pictureBox_R.TabStop = false;
            this.pictureBox_R.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBox_R_MouseDown);
            this.pictureBox_R.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBox_R_MouseMove);
            this.pictureBox_R.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox_R_Paint);
            this.pictureBox_R.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBox_R_MouseUp);
            this.pictureBox_R.SizeChanged += new System.EventHandler(this.pictureBox_R_SizeChanged);
            // 
            // panel_player
            // 
            this.panel_player.BackColor = System.Drawing.SystemColors.Control;
            this.panel_player.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_player.BackgroundImage")));
            this.panel_player.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panel_player.Controls.Add(this.label_rewind);
            this.panel_player.Controls.Add(this.label_forward);
            this.panel_player.Controls.Add(this.label_f);
            this.panel_player.Controls.Add(this.label_s);
            this.panel_player.Controls.Add(this.label_m);
            this.panel_player.Controls.Add(this.label_h);
            this.panel_player.Controls.Add(this.label_play);
            this.panel_player.Controls.Add(this.label_pause);
            this.panel_player.Controls.Add(this.label_stop);
            this.panel_player.Controls.Add(this.panel_volume);
            this.panel_player.Controls.Add(this.label_mute);
            this.panel_player.Controls.Add(this.label_colon2);
            this.panel_player.Controls.Add(this.label_colon);
            this.panel_player.Controls.Add(this.label_currentTime_f);
            this.panel_player.Controls.Add(this.label_currentTime_s);
            this.panel_player.Controls.Add(this.label_currentTime_m);
            this.panel_player.Controls.Add(this.label_currentTime_h);
            this.panel_player.Controls.Add(this.label_statusIcon);
            this.panel_player.Controls.Add(this.label_filename);
            this.panel_player.Controls.Add(this.label_musicIcon);
            this.panel_player.Controls.Add(this.panel_fileInfo);
            this.panel_player.Location = new System.Drawing.Point(0, 0);
            this.panel_player.Margin = new System.Windows.Forms.Padding(0, 0, 0, 3);
            this.panel_player.Name = "panel_player";
            this.panel_player.Size = new System.Drawing.Size(536, 176);
            this.panel_player.TabIndex = 0;
            // 
            // label_rewind
            // 
            this.label_rewind.Location = new System.Drawing.Point(15, 141);
            this.label_rewind.Name = "label_rewind";
            this.label_rewind.Size = new System.Drawing.Size(64, 28);
            this.label_rewind.TabIndex = 0;
            this.label_rewind.Text = "rewind";
            this.label_rewind.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_rewind_MouseDown);
            this.label_rewind.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_rewind_MouseUp);
            // 
            // label_forward
            // 
            this.label_forward.Location = new System.Drawing.Point(79, 141);
            this.label_forward.Name = "label_forward";
            this.label_forward.Size = new System.Drawing.Size(64, 28);
            this.label_forward.TabIndex = 0;
            this.label_forward.Text = "forward";
            this.label_forward.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_forward_MouseDown);
            this.label_forward.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_forward_MouseUp);
            // 
            // label_f
            // 
            this.label_f.Image = ((System.Drawing.Image)(resources.GetObject("label_f.Image")));
            this.label_f.Location = new System.Drawing.Point(226, 85);
            this.label_f.Name = "label_f";
            this.label_f.Size = new System.Drawing.Size(4, 5);
            this.label_f.TabIndex = 2;
            // 
            // label_s
            // 
            this.label_s.Image = ((System.Drawing.Image)(resources.GetObject("label_s.Image")));
            this.label_s.Location = new System.Drawing.Point(193, 85);
            this.label_s.Name = "label_s";
            this.label_s.Size = new System.Drawing.Size(4, 5);
            this.label_s.TabIndex = 0;
            // 
            // label_m
            // 
            this.label_m.Image = ((System.Drawing.Image)(resources.GetObject("label_m.Image")));
            this.label_m.Location = new System.Drawing.Point(148, 85);
            this.label_m.Name = "label_m";
            this.label_m.Size = new System.Drawing.Size(5, 5);
            this.label_m.TabIndex = 0;
            // 
            // label_h
            // 
            this.label_h.BackColor = System.Drawing.SystemColors.Control;
            this.label_h.Image = ((System.Drawing.Image)(resources.GetObject("label_h.Image")));
            this.label_h.Location = new System.Drawing.Point(104, 85);
            this.label_h.Name = "label_h";
            this.label_h.Size = new System.Drawing.Size(4, 5);
            this.label_h.TabIndex = 0;
            // 
            // label_play
            // 
            this.label_play.Location = new System.Drawing.Point(271, 141);
            this.label_play.Name = "label_play";
            this.label_play.Size = new System.Drawing.Size(64, 28);
            this.label_play.TabIndex = 0;
            this.label_play.Text = "play";
            this.label_play.Click += new System.EventHandler(this.label_play_Click);
            // 
            // label_pause
            // 
            this.label_pause.Location = new System.Drawing.Point(207, 141);
            this.label_pause.Name = "label_pause";
            this.label_pause.Size = new System.Drawing.Size(64, 28);
            this.label_pause.TabIndex = 0;
            this.label_pause.Text = "pause";
            this.label_pause.Click += new System.EventHandler(this.label_pause_Click);
            // 
            // label_stop
            // 
            this.label_stop.Location = new System.Drawing.Point(143, 141);
            this.label_stop.Name = "label_stop";
            this.label_stop.Size = new System.Drawing.Size(64, 28);
            this.label_stop.TabIndex = 0;
            this.label_stop.Text = "stop";
            this.label_stop.Click += new System.EventHandler(this.label_stop_Click);
            // 
            // panel_volume
            // 
            this.panel_volume.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_volume.BackgroundImage")));
            this.panel_volume.Controls.Add(this.label_volume);
            this.panel_volume.Location = new System.Drawing.Point(376, 148);
            this.panel_volume.Name = "panel_volume";
            this.panel_volume.Size = new System.Drawing.Size(102, 13);
            this.panel_volume.TabIndex = 0;
            // 
            // label_volume
            // 
            this.label_volume.BackColor = System.Drawing.Color.Transparent;
            this.label_volume.Location = new System.Drawing.Point(1, 1);
            this.label_volume.Margin = new System.Windows.Forms.Padding(0);
            this.label_volume.Name = "label_volume";
            this.label_volume.Size = new System.Drawing.Size(100, 11);
            this.label_volume.TabIndex = 0;
            this.label_volume.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_volume_MouseDown);
            this.label_volume.MouseMove += new System.Windows.Forms.MouseEventHandler(this.label_volume_MouseMove);
            this.label_volume.Paint += new System.Windows.Forms.PaintEventHandler(this.label_volume_Paint);
            // 
            // label_mute
            // 
            this.label_mute.Location = new System.Drawing.Point(489, 141);
            this.label_mute.Name = "label_mute";
            this.label_mute.Size = new System.Drawing.Size(32, 28);
            this.label_mute.TabIndex = 0;
            this.label_mute.Text = "mute";
            this.label_mute.Click += new System.EventHandler(this.label_mute_Click);
            // 
            // label_colon2
            // 
            this.label_colon2.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_colon2.Location = new System.Drawing.Point(144, 90);
            this.label_colon2.Margin = new System.Windows.Forms.Padding(0);
            this.label_colon2.Name = "label_colon2";
            this.label_colon2.Size = new System.Drawing.Size(17, 22);
            this.label_colon2.TabIndex = 0;
            this.label_colon2.Text = ":";
            // 
            // label_colon
            // 
            this.label_colon.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_colon.Location = new System.Drawing.Point(99, 90);
            this.label_colon.Margin = new System.Windows.Forms.Padding(0);
            this.label_colon.Name = "label_colon";
            this.label_colon.Size = new System.Drawing.Size(17, 22);
            this.label_colon.TabIndex = 0;
            this.label_colon.Text = ":";
            // 
            // label_currentTime_f
            // 
            this.label_currentTime_f.AutoSize = true;
            this.label_currentTime_f.Font = new System.Drawing.Font("Arial", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_currentTime_f.Location = new System.Drawing.Point(197, 94);
            this.label_currentTime_f.Margin = new System.Windows.Forms.Padding(0);
            this.label_currentTime_f.Name = "label_currentTime_f";
            this.label_currentTime_f.Size = new System.Drawing.Size(32, 22);
            this.label_currentTime_f.TabIndex = 0;
            this.label_currentTime_f.Text = "00";
            // 
            // label_currentTime_s
            // 
            this.label_currentTime_s.AutoSize = true;
            this.label_currentTime_s.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_currentTime_s.Location = new System.Drawing.Point(152, 86);
            this.label_currentTime_s.Margin = new System.Windows.Forms.Padding(0);
            this.label_currentTime_s.Name = "label_currentTime_s";
            this.label_currentTime_s.Size = new System.Drawing.Size(45, 32);
            this.label_currentTime_s.TabIndex = 0;
            this.label_currentTime_s.Text = "00";
            // 
            // label_currentTime_m
            // 
            this.label_currentTime_m.AutoSize = true;
            this.label_currentTime_m.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_currentTime_m.Location = new System.Drawing.Point(107, 86);
            this.label_currentTime_m.Margin = new System.Windows.Forms.Padding(0);
            this.label_currentTime_m.Name = "label_currentTime_m";
            this.label_currentTime_m.Size = new System.Drawing.Size(45, 32);
            this.label_currentTime_m.TabIndex = 0;
            this.label_currentTime_m.Text = "00";
            // 
            // label_currentTime_h
            // 
            this.label_currentTime_h.AutoSize = true;
            this.label_currentTime_h.Font = new System.Drawing.Font("Arial", 20.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_currentTime_h.Location = new System.Drawing.Point(47, 86);
            this.label_currentTime_h.Margin = new System.Windows.Forms.Padding(0);
            this.label_currentTime_h.Name = "label_currentTime_h";
            this.label_currentTime_h.Size = new System.Drawing.Size(60, 32);
            this.label_currentTime_h.TabIndex = 0;
            this.label_currentTime_h.Text = "000";
            // 
            // label_statusIcon
            // 
            this.label_statusIcon.Location = new System.Drawing.Point(26, 86);
            this.label_statusIcon.Name = "label_statusIcon";
            this.label_statusIcon.Size = new System.Drawing.Size(18, 18);
            this.label_statusIcon.TabIndex = 0;
            // 
            // label_filename
            // 
            this.label_filename.AutoSize = true;
            this.label_filename.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_filename.Location = new System.Drawing.Point(51, 42);
            this.label_filename.Name = "label_filename";
            this.label_filename.Size = new System.Drawing.Size(0, 19);
            this.label_filename.TabIndex = 0;
            this.label_filename.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label_musicIcon
            // 
            this.label_musicIcon.Location = new System.Drawing.Point(26, 39);
            this.label_musicIcon.Name = "label_musicIcon";
            this.label_musicIcon.Size = new System.Drawing.Size(18, 18);
            this.label_musicIcon.TabIndex = 0;
            // 
            // panel_fileInfo
            // 
            this.panel_fileInfo.BackColor = System.Drawing.Color.Transparent;
            this.panel_fileInfo.Controls.Add(this.label_type2);
            this.panel_fileInfo.Controls.Add(this.label_type);
            this.panel_fileInfo.Controls.Add(this.label_fileLength2);
            this.panel_fileInfo.Controls.Add(this.label_recordedTime2);
            this.panel_fileInfo.Controls.Add(this.label_duration2);
            this.panel_fileInfo.Controls.Add(this.label_samplesPerSec2);
            this.panel_fileInfo.Controls.Add(this.label_bitRate2);
            this.panel_fileInfo.Controls.Add(this.label_fileLength);
            this.panel_fileInfo.Controls.Add(this.label_recordedTime);
            this.panel_fileInfo.Controls.Add(this.label_bitRate);
            this.panel_fileInfo.Controls.Add(this.label_samplesPerSec);
            this.panel_fileInfo.Controls.Add(this.label_duration);
            this.panel_fileInfo.ForeColor = System.Drawing.Color.White;
            this.panel_fileInfo.Location = new System.Drawing.Point(303, 17);
            this.panel_fileInfo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.panel_fileInfo.Name = "panel_fileInfo";
            this.panel_fileInfo.Size = new System.Drawing.Size(233, 99);
            this.panel_fileInfo.TabIndex = 0;
            // 
            // label_type
            // 
            label_type.AutoSize = true;
            label_type.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_type.Location = new System.Drawing.Point(3, 5);
            label_type.Name = "label_type";
            label_type.Size = new System.Drawing.Size(34, 14);
            label_type.TabIndex = 0;
            label_type.Text = "Type:";
            // 
            // label_type2
            // 
            label_type2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            label_type2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label_type2.Location = new System.Drawing.Point(94, 5);
            label_type2.Name = "label_type2";
            label_type2.Size = new System.Drawing.Size(125, 14);
            label_type2.TabIndex = 0;
            // 
            // label_fileLength2
            // 
            this.label_fileLength2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_fileLength2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_fileLength2.Location = new System.Drawing.Point(94, 80);
            this.label_fileLength2.Name = "label_fileLength2";
            this.label_fileLength2.Size = new System.Drawing.Size(125, 14);
            this.label_fileLength2.TabIndex = 0;
            // 
            // label_recordedTime2
            // 
            this.label_recordedTime2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_recordedTime2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_recordedTime2.Location = new System.Drawing.Point(94, 65);
            this.label_recordedTime2.Name = "label_recordedTime2";
            this.label_recordedTime2.Size = new System.Drawing.Size(125, 14);
            this.label_recordedTime2.TabIndex = 0;
            // 
            // label_duration2
            this.label_duration2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_duration2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_duration2.Location = new System.Drawing.Point(94, 50);
            this.label_duration2.Name = "label_duration2";
            this.label_duration2.Size = new System.Drawing.Size(125, 14);
            this.label_duration2.TabIndex = 0;
            // 
            // label_samplesPerSec2
            this.label_samplesPerSec2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_samplesPerSec2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_samplesPerSec2.Location = new System.Drawing.Point(94, 35);
            this.label_samplesPerSec2.Name = "label_samplesPerSec2";
            this.label_samplesPerSec2.Size = new System.Drawing.Size(125, 14);
            this.label_samplesPerSec2.TabIndex = 0;
            // 
            // label_bitRate2
            this.label_bitRate2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label_bitRate2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_bitRate2.Location = new System.Drawing.Point(94, 20);
            this.label_bitRate2.Name = "label_bitRate2";
            this.label_bitRate2.Size = new System.Drawing.Size(125, 14);
            this.label_bitRate2.TabIndex = 0;
            // 
            // label_fileLength
            // 
            this.label_fileLength.AutoSize = true;
            this.label_fileLength.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_fileLength.Location = new System.Drawing.Point(3, 80);
            this.label_fileLength.Name = "label_fileLength";
            this.label_fileLength.Size = new System.Drawing.Size(31, 14);
            this.label_fileLength.TabIndex = 0;
            this.label_fileLength.Text = "Size:";
            // 
            // label_recordedTime
            // 
            this.label_recordedTime.AutoSize = true;
            this.label_recordedTime.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_recordedTime.Location = new System.Drawing.Point(3, 65);
            this.label_recordedTime.Name = "label_recordedTime";
            this.label_recordedTime.Size = new System.Drawing.Size(82, 14);
            this.label_recordedTime.TabIndex = 0;
            this.label_recordedTime.Text = "Recorded Time:";
            // 
            // label_bitRate
            // 
            this.label_bitRate.AutoSize = true;
            this.label_bitRate.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_bitRate.Location = new System.Drawing.Point(3, 20);
            this.label_bitRate.Name = "label_bitRate";
            this.label_bitRate.Size = new System.Drawing.Size(47, 14);
            this.label_bitRate.TabIndex = 0;
            this.label_bitRate.Text = "Bit Rate:";
            // 
            // label_samplesPerSec
            // 
            this.label_samplesPerSec.AutoSize = true;
            this.label_samplesPerSec.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_samplesPerSec.Location = new System.Drawing.Point(3, 35);
            this.label_samplesPerSec.Name = "label_samplesPerSec";
            this.label_samplesPerSec.Size = new System.Drawing.Size(70, 14);
            this.label_samplesPerSec.TabIndex = 0;
            this.label_samplesPerSec.Text = "Sample Rate:";
            // 
            // label_duration
            // 
            this.label_duration.AutoSize = true;
            this.label_duration.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_duration.Location = new System.Drawing.Point(3, 50);
            this.label_duration.Name = "label_duration";
            this.label_duration.Size = new System.Drawing.Size(88, 14);
            this.label_duration.TabIndex = 0;
            this.label_duration.Text = "Track Total Time:";
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // contextMenuStrip_marker
            // 
            this.contextMenuStrip_marker.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip_marker.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteMarkerToolStripMenuItem});
            this.contextMenuStrip_marker.Name = "contextMenuStrip_marker";
            this.contextMenuStrip_marker.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenuStrip_marker.Size = new System.Drawing.Size(140, 26);
            // 
            // deleteMarkerToolStripMenuItem
            // 
            this.deleteMarkerToolStripMenuItem.Name = "deleteMarkerToolStripMenuItem";
            this.deleteMarkerToolStripMenuItem.Size = new System.Drawing.Size(139, 22);
            this.deleteMarkerToolStripMenuItem.Text = "Delete Mark";
            this.deleteMarkerToolStripMenuItem.Click += new System.EventHandler(this.deleteMarkerToolStripMenuItem_Click);
            // 
            // timer2
            // 
            this.timer2.Interval = 10;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // label_open
            // 
            this.label_open.Location = new System.Drawing.Point(150, 2);
            this.label_open.Margin = new System.Windows.Forms.Padding(0);
            this.label_open.Name = "label_open";
            this.label_open.Size = new System.Drawing.Size(70, 64);
            this.label_open.TabIndex = 0;
            this.label_open.Text = "open";
            this.label_open.Click += new System.EventHandler(this.label_open_Click);
            // 
            // panel_shortCut
            // 
            this.panel_shortCut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel_shortCut.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panel_shortCut.BackgroundImage")));
            this.panel_shortCut.Controls.Add(this.label_logo2);
            this.panel_shortCut.Controls.Add(this.label_delete);
            this.panel_shortCut.Controls.Add(this.label_combine);
            this.panel_shortCut.Controls.Add(this.label_divide);
            this.panel_shortCut.Controls.Add(this.label_deleteMark);
            this.panel_shortCut.Controls.Add(this.label_mark);
            this.panel_shortCut.Controls.Add(this.label_saveAs);
            this.panel_shortCut.Controls.Add(this.label_save);
            this.panel_shortCut.Controls.Add(this.label_open);
            this.panel_shortCut.Controls.Add(this.label_logo);
            this.panel_shortCut.Location = new System.Drawing.Point(0, 22);
            this.panel_shortCut.Margin = new System.Windows.Forms.Padding(0);
            this.panel_shortCut.Name = "panel_shortCut";
            this.panel_shortCut.Size = new System.Drawing.Size(867, 70);
            this.panel_shortCut.TabIndex = 0;
            // 
            // label_logo2
            // 
            this.label_logo2.Location = new System.Drawing.Point(710, 2);
            this.label_logo2.Margin = new System.Windows.Forms.Padding(0);
            this.label_logo2.Name = "label_logo2";
            this.label_logo2.Size = new System.Drawing.Size(151, 64);
            this.label_logo2.TabIndex = 0;
            // 
            // label_delete
            // 
            this.label_delete.Location = new System.Drawing.Point(640, 2);
            this.label_delete.Name = "label_delete";
            this.label_delete.Size = new System.Drawing.Size(70, 64);
            this.label_delete.TabIndex = 0;
            this.label_delete.Text = "delete";
            this.label_delete.Click += new System.EventHandler(this.label_delete_Click);
            // 
            // label_combine
            // 
            this.label_combine.Location = new System.Drawing.Point(570, 2);
            this.label_combine.Margin = new System.Windows.Forms.Padding(0);
            this.label_combine.Name = "label_combine";
            this.label_combine.Size = new System.Drawing.Size(70, 64);
            this.label_combine.TabIndex = 0;
            this.label_combine.Text = "combine";
            this.label_combine.Click += new System.EventHandler(this.label_combine_Click);
            // 
            // label_divide
            // 
            this.label_divide.Location = new System.Drawing.Point(500, 2);
            this.label_divide.Margin = new System.Windows.Forms.Padding(0);
            this.label_divide.Name = "label_divide";
            this.label_divide.Size = new System.Drawing.Size(70, 64);
            this.label_divide.TabIndex = 0;
            this.label_divide.Text = "divide";
            this.label_divide.Click += new System.EventHandler(this.label_divide_Click);
            // 
            // label_deleteMark
            // 
            this.label_deleteMark.Location = new System.Drawing.Point(430, 2);
            this.label_deleteMark.Margin = new System.Windows.Forms.Padding(0);
            this.label_deleteMark.Name = "label_deleteMark";
            this.label_deleteMark.Size = new System.Drawing.Size(70, 64);
            this.label_deleteMark.TabIndex = 0;
            this.label_deleteMark.Text = "deleteMark";
            this.label_deleteMark.Click += new System.EventHandler(this.label_deleteMark_Click);
            // 
            // label_mark
            // 
            this.label_mark.Location = new System.Drawing.Point(360, 2);
            this.label_mark.Margin = new System.Windows.Forms.Padding(0);
            this.label_mark.Name = "label_mark";
            this.label_mark.Size = new System.Drawing.Size(70, 64);
            this.label_mark.TabIndex = 0;
            this.label_mark.Text = "mark";
            this.label_mark.Click += new System.EventHandler(this.label_mark_Click);
            // 
            // label_saveAs
            // 
            this.label_saveAs.Location = new System.Drawing.Point(290, 2);
            this.label_saveAs.Margin = new System.Windows.Forms.Padding(0);
            this.label_saveAs.Name = "label_saveAs";
            this.label_saveAs.Size = new System.Drawing.Size(70, 64);
            this.label_saveAs.TabIndex = 0;
            this.label_saveAs.Text = "save as";
            this.label_saveAs.Click += new System.EventHandler(this.label_saveAs_Click);
            // 
            // label_save
            // 
            this.label_save.BackColor = System.Drawing.SystemColors.Control;
            this.label_save.Location = new System.Drawing.Point(220, 2);
            this.label_save.Margin = new System.Windows.Forms.Padding(0);
            this.label_save.Name = "label_save";
            this.label_save.Size = new System.Drawing.Size(70, 64);
            this.label_save.TabIndex = 0;
            this.label_save.Text = "save";
            this.label_save.Click += new System.EventHandler(this.label_save_Click);
            // 
            // label_logo
            // 
            this.label_logo.Location = new System.Drawing.Point(0, 2);
            this.label_logo.Margin = new System.Windows.Forms.Padding(0);
            this.label_logo.Name = "label_logo";
            this.label_logo.Size = new System.Drawing.Size(150, 64);
            this.label_logo.TabIndex = 0;
            // 
            // imageList_open
            // 
            this.imageList_open.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_open.ImageStream")));
            this.imageList_open.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_open.Images.SetKeyName(0, "open_normal.png");
            this.imageList_open.Images.SetKeyName(1, "open_disable.png");
            this.imageList_open.Images.SetKeyName(2, "open_over.png");
            this.imageList_open.Images.SetKeyName(3, "open_down.png");
            // 
            // imageList_save
            // 
            this.imageList_save.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_save.ImageStream")));
            this.imageList_save.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_save.Images.SetKeyName(0, "save_normal.png");
            this.imageList_save.Images.SetKeyName(1, "save_disable.png");
            this.imageList_save.Images.SetKeyName(2, "save_over.png");
            this.imageList_save.Images.SetKeyName(3, "save_down.png");
            // 
            // imageList_saveAs
            // 
            this.imageList_saveAs.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_saveAs.ImageStream")));
            this.imageList_saveAs.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_saveAs.Images.SetKeyName(0, "saveas_normal.png");
            this.imageList_saveAs.Images.SetKeyName(1, "saveas_disable.png");
            this.imageList_saveAs.Images.SetKeyName(2, "saveas_over.png");
            this.imageList_saveAs.Images.SetKeyName(3, "saveas_down.png");
            // 
            // imageList_mark
            // 
            this.imageList_mark.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_mark.ImageStream")));
            this.imageList_mark.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_mark.Images.SetKeyName(0, "mark_normal.png");
            this.imageList_mark.Images.SetKeyName(1, "mark_disable.png");
            this.imageList_mark.Images.SetKeyName(2, "mark_over.png");
            this.imageList_mark.Images.SetKeyName(3, "mark_down.png");
            // 
            // imageList_deleteMark
            // 
            this.imageList_deleteMark.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_deleteMark.ImageStream")));
            this.imageList_deleteMark.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_deleteMark.Images.SetKeyName(0, "delmark_normal.png");
            this.imageList_deleteMark.Images.SetKeyName(1, "delmark_disable.png");
            this.imageList_deleteMark.Images.SetKeyName(2, "delmark_over.png");
            this.imageList_deleteMark.Images.SetKeyName(3, "delmark_down.png");
            // 
            // imageList_divide
            // 
            this.imageList_divide.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_divide.ImageStream")));
            this.imageList_divide.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_divide.Images.SetKeyName(0, "divide_normal.png");
            this.imageList_divide.Images.SetKeyName(1, "divide_disable.png");
            this.imageList_divide.Images.SetKeyName(2, "divide_over.png");
            this.imageList_divide.Images.SetKeyName(3, "divide_down.png");
            // 
            // imageList_combine
            // 
            this.imageList_combine.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_combine.ImageStream")));
            this.imageList_combine.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_combine.Images.SetKeyName(0, "combine_normal.png");
            this.imageList_combine.Images.SetKeyName(1, "combine_disable.png");
            this.imageList_combine.Images.SetKeyName(2, "combine_over.png");
            this.imageList_combine.Images.SetKeyName(3, "combine_down.png");
            // 
            // imageList_reduce
            // 
            this.imageList_reduce.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_reduce.ImageStream")));
            this.imageList_reduce.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_reduce.Images.SetKeyName(0, "zoom_out_normal.png");
            this.imageList_reduce.Images.SetKeyName(1, "zoom_out_disable.png");
            this.imageList_reduce.Images.SetKeyName(2, "zoom_out_over.png");
            this.imageList_reduce.Images.SetKeyName(3, "zoom_out_down.png");
            // 
            // imageList_enlarge
            // 
            this.imageList_enlarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_enlarge.ImageStream")));
            this.imageList_enlarge.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_enlarge.Images.SetKeyName(0, "zoom_in_normal.png");
            this.imageList_enlarge.Images.SetKeyName(1, "zoom_in_disable.png");
            this.imageList_enlarge.Images.SetKeyName(2, "zoom_in_over.png");
            this.imageList_enlarge.Images.SetKeyName(3, "zoom_in_down.png");
            // 
            // imageList_mute
            // 
            this.imageList_mute.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_mute.ImageStream")));
            this.imageList_mute.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_mute.Images.SetKeyName(0, "mute_on_normal.png");
            this.imageList_mute.Images.SetKeyName(1, "mute_on_disable.png");
            this.imageList_mute.Images.SetKeyName(2, "mute_on_over.png");
            this.imageList_mute.Images.SetKeyName(3, "mute_on_down.png");
            this.imageList_mute.Images.SetKeyName(4, "mute_off_normal.png");
            this.imageList_mute.Images.SetKeyName(5, "mute_off_disable.png");
            this.imageList_mute.Images.SetKeyName(6, "mute_off_over.png");
            this.imageList_mute.Images.SetKeyName(7, "mute_off_down.png");
            // 
            // imageList_play
            // 
            this.imageList_play.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_play.ImageStream")));
            this.imageList_play.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_play.Images.SetKeyName(0, "play_normal.png");
            this.imageList_play.Images.SetKeyName(1, "play_disable.png");
            this.imageList_play.Images.SetKeyName(2, "play_over.png");
            this.imageList_play.Images.SetKeyName(3, "play_down.png");
            // 
            // imageList_stop
            // 
            this.imageList_stop.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_stop.ImageStream")));
            this.imageList_stop.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_stop.Images.SetKeyName(0, "stop_normal.png");
            this.imageList_stop.Images.SetKeyName(1, "stop_disable.png");
            this.imageList_stop.Images.SetKeyName(2, "stop_over.png");
            this.imageList_stop.Images.SetKeyName(3, "stop_down.png");
            // 
            // imageList_pause
            // 
            this.imageList_pause.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_pause.ImageStream")));
            this.imageList_pause.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_pause.Images.SetKeyName(0, "pause_normal.png");
            this.imageList_pause.Images.SetKeyName(1, "pause_disable.png");
            this.imageList_pause.Images.SetKeyName(2, "pause_over.png");
            this.imageList_pause.Images.SetKeyName(3, "pause_down.png");
            // 
            // button_dummy
            // 
            this.button_dummy.Location = new System.Drawing.Point(0, 557);
            this.button_dummy.Name = "button_dummy";
            this.button_dummy.Size = new System.Drawing.Size(75, 23);
            this.button_dummy.TabIndex = 0;
            this.button_dummy.TabStop = false;
            this.button_dummy.Text = "dummy";
            this.button_dummy.UseVisualStyleBackColor = true;
            this.button_dummy.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.button_dummy_PreviewKeyDown);
            // 
            // imageList_delete
            // 
            this.imageList_delete.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_delete.ImageStream")));
            this.imageList_delete.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_delete.Images.SetKeyName(0, "delFile_normal.png");
            this.imageList_delete.Images.SetKeyName(1, "delFile_disable.png");
            this.imageList_delete.Images.SetKeyName(2, "delFile_over.png");
            this.imageList_delete.Images.SetKeyName(3, "delFile_down.png");
            // 
            // imageList_forward
            // 
            this.imageList_forward.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_forward.ImageStream")));
            this.imageList_forward.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_forward.Images.SetKeyName(0, "fwd_normal.png");
            this.imageList_forward.Images.SetKeyName(1, "fwd_disable.png");
            this.imageList_forward.Images.SetKeyName(2, "fwd_over.png");
            this.imageList_forward.Images.SetKeyName(3, "fwd_down.png");
            // 
            // imageList_rewind
            // 
            this.imageList_rewind.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_rewind.ImageStream")));
            this.imageList_rewind.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_rewind.Images.SetKeyName(0, "rwd_normal.png");
            this.imageList_rewind.Images.SetKeyName(1, "rwd_disable.png");
            this.imageList_rewind.Images.SetKeyName(2, "rwd_over.png");
            this.imageList_rewind.Images.SetKeyName(3, "rwd_down.png");
            // 
            // imageList_marker
            // 
            this.imageList_marker.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_marker.ImageStream")));
            this.imageList_marker.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_marker.Images.SetKeyName(0, "marker_normal.png");
            this.imageList_marker.Images.SetKeyName(1, "marker_select.png");
            // 
            // imageList_icon
            // 
            this.imageList_icon.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_icon.ImageStream")));
            this.imageList_icon.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_icon.Images.SetKeyName(0, "music_icon.png");
            this.imageList_icon.Images.SetKeyName(1, "play_icon.png");
            this.imageList_icon.Images.SetKeyName(2, "pause_icon.png");
            // 
            // imageList_volumeBar
            // 
            this.imageList_volumeBar.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_volumeBar.ImageStream")));
            this.imageList_volumeBar.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_volumeBar.Images.SetKeyName(0, "volume_bar.png");
            // 
            // imageList_logo
            // 
            this.imageList_logo.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_logo.ImageStream")));
            this.imageList_logo.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_logo.Images.SetKeyName(0, "ralralix_logo.png");
            // 
            // imageList_logo2
            // 
            this.imageList_logo2.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_logo2.ImageStream")));
            this.imageList_logo2.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList_logo2.Images.SetKeyName(0, "selbebex_logo.png");
            // 
            // ourWebSiteToolStripMenuItem
            // 
            this.ourWebSiteToolStripMenuItem.Name = "ourWebSiteToolStripMenuItem";
            this.ourWebSiteToolStripMenuItem.Size = new System.Drawing.Size(152, 22);
            this.ourWebSiteToolStripMenuItem.Text = "Our Web Site";
            this.ourWebSiteToolStripMenuItem.Click += new System.EventHandler(this.ourWebSiteToolStripMenuItem_Click);
            // 
            // Form1
            // 
            this.AllowDrop = true;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(867, 562);
            this.Controls.Add(this.button_dummy);
            this.Controls.Add(this.panel_shortCut);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.menuStrip);
            this.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MinimumSize = new System.Drawing.Size(875, 596);
            this.Name = "Form1";
            this.Text = "QUABETRO Mark Editor";
            this.DragDrop += new System.Windows.Forms.DragEventHandler(this.Form1_DragDrop);
            this.SizeChanged += new System.EventHandler(Form1_SizeChanged);
            this.Shown += new System.EventHandler(Form1_Shown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(this.Form1_DragEnter);
            this.LocationChanged += new System.EventHandler(Form1_LocationChanged);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_fileList)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView_markPoint)).EndInit();
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            this.splitContainer3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_mixedLR)).EndInit();
            this.panel_markEditor.ResumeLayout(false);
            this.splitContainer4.Panel1.ResumeLayout(false);
            this.splitContainer4.Panel2.ResumeLayout(false);
            this.splitContainer4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_peakLevelMeter_L)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_L)).EndInit();
            this.contextMenuStrip_L.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_peakLevelMeter_R)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_R)).EndInit();
            this.panel_player.ResumeLayout(false);
            this.panel_player.PerformLayout();
            this.panel_volume.ResumeLayout(false);
            this.panel_fileInfo.ResumeLayout(false);
            this.panel_fileInfo.PerformLayout();
            this.contextMenuStrip_marker.ResumeLayout(false);
            this.panel_shortCut.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
