/*
 * Builds and maintains the main window's controls: image-backed label buttons, fonts sized against
 * the screen DPI, the saved window and splitter layout, and the time readout. It also turns keys
 * into actions (Tab and Shift+Tab move between marks, Space starts or pauses playback) and carries
 * out mark seeks, jumps, volume steps and sending the selected file to the recycle bin. It passes
 * import progress from a worker callback to the progress dialog on its UI thread. State is shared
 * through the player object, the markPoint list, the config object, the lastSplitterDistance
 * fields and Module1's cycle cache. InitControlLayout loads the saved splitter values before it
 * calls InitSplitContainer3and4, which applies them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DDJProgressDlg;

namespace ZenraVo
{
    public partial class Form1
    {

        #region 初期化

        /// <summary>
        /// Label texts are cleared because each StatefulImageLabel shows its state through images from its
        /// image list. All buttons except Open, Delete and Mute start disabled.
        /// </summary>
        private void InitLabelButton()
        {
            this.label_open.Text = "";
            this.label_save.Text = "";
            this.label_saveAs.Text = "";
            this.label_mark.Text = "";
            this.label_deleteMark.Text = "";
            this.label_divide.Text = "";
            this.label_combine.Text = "";
            this.label_delete.Text = "";
            this.label_rewind.Text = "";
            this.label_forward.Text = "";
            this.label_stop.Text = "";
            this.label_pause.Text = "";
            this.label_play.Text = "";
            this.label_mute.Text = "";
            this.label_reduce.Text = "";
            this.label_enlarge.Text = "";

            // Each wrapper is stored in its field so TermLabelButton can dispose it later, and
            // Attach then gives the label its own image list. Every button repeats this construct,
            // store and Attach sequence with its own label and image list.
            StatefulImageLabel labelButton1 = new StatefulImageLabel(this.label_open,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        0,
                                                        "Open");
            this.labelButton_open = labelButton1;
            labelButton1.Attach(this.imageList_open);

            StatefulImageLabel labelButton2 = new StatefulImageLabel(this.label_save,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Save");
            this.labelButton_save = labelButton2;
            labelButton2.Attach(this.imageList_save);

            StatefulImageLabel labelButton3 = new StatefulImageLabel(this.label_saveAs,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        0,
                                                        "Save As...");
            this.labelButton_saveAs = labelButton3;
            labelButton3.Attach(this.imageList_saveAs);

            StatefulImageLabel labelButton4 = new StatefulImageLabel(this.label_mark,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Add Mark");
            this.labelButton_mark = labelButton4;
            labelButton4.Attach(this.imageList_mark);

            StatefulImageLabel labelButton7 = new StatefulImageLabel(this.label_deleteMark,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Delete Mark");
            this.labelButton_deleteMark = labelButton7;
            labelButton7.Attach(this.imageList_deleteMark);

            StatefulImageLabel labelButton5 = new StatefulImageLabel(this.label_divide,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        0,
                                                        "Divide by Playing Position");
            this.labelButton_divide = labelButton5;
            labelButton5.Attach(this.imageList_divide);

            StatefulImageLabel labelButton6 = new StatefulImageLabel(this.label_combine,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        0,
                                                        "Combine");
            this.labelButton_combine = labelButton6;
            labelButton6.Attach(this.imageList_combine);

            StatefulImageLabel labelButton8 = new StatefulImageLabel(this.label_delete,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        0,
                                                        "Delete");
            this.labelButton_delete = labelButton8;
            labelButton8.Attach(this.imageList_delete);

            StatefulImageLabel labelButton9 = new StatefulImageLabel(this.label_rewind,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Rewind");
            this.labelButton_rewind = labelButton9;
            labelButton9.Attach(this.imageList_rewind);

            StatefulImageLabel labelButton10 = new StatefulImageLabel(this.label_forward,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Forward");
            this.labelButton_forward = labelButton10;
            labelButton10.Attach(this.imageList_forward);

            StatefulImageLabel labelButton11 = new StatefulImageLabel(this.label_stop,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Stop");
            this.labelButton_stop = labelButton11;
            labelButton11.Attach(this.imageList_stop);

            StatefulImageLabel labelButton12 = new StatefulImageLabel(this.label_pause,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Pause");
            this.labelButton_pause = labelButton12;
            labelButton12.Attach(this.imageList_pause);

            StatefulImageLabel labelButton13 = new StatefulImageLabel(this.label_play,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Play");
            this.labelButton_play = labelButton13;
            labelButton13.Attach(this.imageList_play);

            // Mute takes a second set of image indices for its toggled state (the alternate set).
            AlternateImageLabel mutableLabelButton1 = new AlternateImageLabel(this.label_mute,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Mute",
                                                        4,
                                                        5,
                                                        6,
                                                        4,
                                                        7,
                                                        6);
            this.labelButton_mute = mutableLabelButton1;
            mutableLabelButton1.Attach(this.imageList_mute);

            StatefulImageLabel labelButton14 = new StatefulImageLabel(this.label_reduce,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Reduce");
            this.labelButton_reduce = labelButton14;
            labelButton14.Attach(this.imageList_reduce);

            StatefulImageLabel labelButton15 = new StatefulImageLabel(this.label_enlarge,
                                                        0,
                                                        1,
                                                        2,
                                                        0,
                                                        3,
                                                        2,
                                                        "Enlarge");
            this.labelButton_enlarge = labelButton15;
            labelButton15.Attach(this.imageList_enlarge);

            // These assignments come after every Attach call. Open, Delete and Mute are left out
            // of this list and so stay enabled.
            this.label_save.Enabled = false;
            this.label_saveAs.Enabled = false;
            this.label_mark.Enabled = false;
            this.label_deleteMark.Enabled = false;
            this.label_divide.Enabled = false;
            this.label_combine.Enabled = false;
            this.label_rewind.Enabled = false;
            this.label_forward.Enabled = false;
            this.label_stop.Enabled = false;
            this.label_pause.Enabled = false;
            this.label_play.Enabled = false;
            this.label_reduce.Enabled = false;
            this.label_enlarge.Enabled = false;

        }
        /// <summary>
        /// Disposes the wrappers for Delete, Combine, Divide, Delete Mark, Mark, Save As, Save and
        /// Open, in that order. Each field is set to null afterwards, so a second call skips what
        /// is already gone.
        /// </summary>
        private void TermLabelButton()
        {
            if (this.labelButton_delete!=null)
            {
                this.labelButton_delete.Dispose();
                this.labelButton_delete = null;
            }
            if (this.labelButton_combine!=null)
            {
                this.labelButton_combine.Dispose();
                this.labelButton_combine = null;
            }
            if (this.labelButton_divide!=null)
            {
                this.labelButton_divide.Dispose();
                this.labelButton_divide = null;
            }
            if (this.labelButton_deleteMark!=null)
            {
                this.labelButton_deleteMark.Dispose();
                this.labelButton_deleteMark = null;
            }
            if (this.labelButton_mark!=null)
            {
                this.labelButton_mark.Dispose();
                this.labelButton_mark = null;
            }
            if (this.labelButton_saveAs!=null)
            {
                this.labelButton_saveAs.Dispose();
                this.labelButton_saveAs = null;
            }
            if (this.labelButton_save!=null)
            {
                this.labelButton_save.Dispose();
                this.labelButton_save = null;
            }
            if (this.labelButton_open!=null)
            {
                this.labelButton_open.Dispose();
                this.labelButton_open = null;
            }
        }

        private void InitControlLayout()
        {
            try
            {
                // Settings live in Params.conf. A fresh ConfigData is assigned before loading, so
                // it supplies the values when loading fails.
                config = new CSharpUtility.SaveSettings("Params.conf");
                config.GenericSettingsObject = new ConfigData();

                try
                {
                    // A missing or unreadable settings file is ignored here. The freshly created
                    // ConfigData then stays as the settings object.
                    config.LoadGeneric(config.GenericSettingsObject.GetType());
                }
                catch (Exception)
                {
                }

                ConfigData confData = (ConfigData)config.GenericSettingsObject;

                // The window state is applied before location and size. The values read back into
                // lastFormLoc and lastFormSize are what the form reports after the assignment, not
                // the raw config values.
                this.WindowState = confData.MainWndState;

                System.Drawing.Point point;
                System.Drawing.Size size;
                point = confData.MainWndLocation;
                this.Location = point;
                size = confData.MainWndSize;
                this.Size = size;
                point = this.Location;
                lastFormLoc = point;
                size = this.Size;
                lastFormSize = size;

                lastSplitterDistance0 = confData.SplitterDistance0;
                lastSplitterDistance1 = confData.SplitterDistance1;
                lastSplitterDistance2 = confData.SplitterDistance2;
                lastSplitterDistance3 = confData.SplitterDistance3;

                // A saved directory that no longer exists is replaced by an empty path. The file
                // list is then filled from String.Empty.
                if (Directory.Exists(confData.DirectoryName))
                {
                    this.textBox_directoryName.Text = confData.DirectoryName;
                    UpdateDataViewFileList(confData.DirectoryName,
                                           SearcherCallbackOperationType.NORMAL);
                }
                else
                {
                    this.textBox_directoryName.Text = String.Empty;
                    UpdateDataViewFileList(String.Empty,
                                           SearcherCallbackOperationType.NORMAL);
                }



                // The colon and unit labels for the time readout are raised above the controls
                // they overlap.
                this.label_colon.BringToFront();
                this.label_currentTime_m.BringToFront();
                this.label_colon2.BringToFront();
                this.label_currentTime_s.BringToFront();
                this.label_h.BringToFront();
                this.label_m.BringToFront();
                this.label_s.BringToFront();
                this.label_f.BringToFront();

                this.panel_fileInfo.BringToFront();
                this.label_type2.BorderStyle = BorderStyle.None;
                this.label_bitRate2.BorderStyle = BorderStyle.None;
                this.label_samplesPerSec2.BorderStyle = BorderStyle.None;
                this.label_duration2.BorderStyle = BorderStyle.None;
                this.label_recordedTime2.BorderStyle = BorderStyle.None;
                this.label_fileLength2.BorderStyle = BorderStyle.None;

                // The saved volume is a fraction of full scale, and the seek bar position is that
                // fraction of its maximum, truncated. For example, a maximum of 200 and a volume
                // of 0.755 give 151. The player and oldVolume receive the same fraction.
                this.seekBar_volume.SetValueProc((int)((double)this.seekBar_volume.GetSeekMax() * (double)confData.Volume));
                this.player.SetVolume(confData.Volume);
                oldVolume = confData.Volume;

                // Column widths saved in the config are handed to the two grid initialisers.
                InitDataGridViewMarkPoint(confData.MarkPointWidth0, confData.MarkPointWidth1);
                InitDataGridViewFileList(confData.FileListWidth0, confData.FileListWidth1, confData.FileListWidth2);

                this.label_title_markEditor.BringToFront();
                this.label_zoomIcon.BorderStyle = BorderStyle.None;
                this.label_magnification.BorderStyle = BorderStyle.None;
                this.label_reduce.BorderStyle = BorderStyle.None;
                this.label_enlarge.BorderStyle = BorderStyle.None;

                // Outer splitters take their saved pixel distances directly. The inner pair is set
                // by InitSplitContainer3and4, which depends on label heights that are already in
                // place at this point.
                splitContainer1.SplitterDistance = lastSplitterDistance0;
                splitContainer2.SplitterDistance = lastSplitterDistance1;
                InitSplitContainer3and4();

                // The dummy button is placed above the client area, at y = -10 minus its width, so
                // it is never visible. It can still receive focus through SetDummyFocus.
                System.Drawing.Point pt = new System.Drawing.Point(0, -10 - button_dummy.Width);
                button_dummy.Location = pt;

            }
            catch (Exception)
            {
                // Any failure while applying the layout leaves config null. Code that saves
                // settings later must allow for that.
                config = null;
            }
        }
        /// <summary>
        /// Sets every font in points scaled by BASE_DPI / dpi. A point size turns into pixels as
        /// points × dpi / 72, so the pixel height stays BASE_DPI × size / 72 whatever the screen
        /// DPI. When dpi equals BASE_DPI the size is exactly 9. At twice that DPI it becomes 4.5.
        /// </summary>
        private void InitFont()
        {
            float dpi;
            // The Graphics object is only needed to read the horizontal DPI and is disposed right
            // away.
            using (System.Drawing.Graphics graphics = this.CreateGraphics())
            {
                dpi = graphics.DpiX;
            }

            this.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            this.menuStrip.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.panel_shortCut.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_logo.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_logo2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_open.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_save.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_saveAs.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_mark.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_deleteMark.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_divide.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_combine.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_delete.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            this.splitContainer1.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_directoryName.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.textBox_directoryName.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.splitContainer2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_fileList.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_markList.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            panel_player.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_musicIcon.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            // The file name, the time digits and the colons use larger base sizes (12, 20.25 and
            // 14.25) than the general 9. The file detail labels use 8.25.
            label_filename.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 12.0 / dpi), FontStyle.Bold);
            label_statusIcon.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_currentTime_h.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 20.25 / dpi));
            label_colon.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 14.25 / dpi), FontStyle.Bold);
            label_currentTime_m.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 20.25 / dpi));
            label_colon2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 14.25 / dpi), FontStyle.Bold);
            label_currentTime_s.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 20.25 / dpi));
            label_currentTime_f.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 14.25 / dpi));
            label_h.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_m.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_s.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_f.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            panel_fileInfo.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_type.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_bitRate.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_samplesPerSec.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_duration.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_recordedTime.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_fileLength.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_type2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_bitRate2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_samplesPerSec2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_duration2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_recordedTime2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_fileLength2.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 8.25 / dpi));
            label_rewind.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_forward.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_stop.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_pause.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_play.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            panel_volume.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_volume.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_mute.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            this.splitContainer3.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_mixedLR.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_expandingRange.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            panel_markEditor.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_title_markEditor.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_zoomIcon.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_magnification.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_reduce.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            label_enlarge.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            this.splitContainer4.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_L.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));
            this.label_title_R.Font = new System.Drawing.Font("Arial", (float)(BASE_DPI * 9.0 / dpi));

            // font_marker is kept in a field rather than assigned to a control. It receives the
            // same DPI scaling at a base size of 6.
            this.font_marker = new System.Drawing.Font("Arial", (float)(BASE_DPI * 6.0 / dpi));
        }
        /// <summary>
        /// Splitter 4's distance is stored as a fraction of its height. For example, a height of
        /// 400 and a fraction of 0.6 give 240.5, which truncates to 240. Splitter 3's lower pane is
        /// given a minimum large enough to hold splitter 4's two minimum panes, its 12-pixel
        /// splitter and whatever else sits in that pane.
        /// </summary>
        private void InitSplitContainer3and4()
        {
            // The upper pane of splitter 3 must fit both of its header labels plus 25 pixels.
            splitContainer3.Panel1MinSize = label_title_mixedLR.Height + label_expandingRange.Height + 25;
            splitContainer4.Panel2MinSize = 25;
            splitContainer4.SplitterWidth = 12;
            splitContainer4.SplitterDistance = (int)((float)splitContainer4.Height * lastSplitterDistance3 + 0.5);
            // This is the part of Panel2 that splitContainer4 does not cover, plus both minimum
            // panes of splitContainer4. For example, a Panel2 of 300, a container of 280 and
            // minimums of 25 and 25 give 20 + 50 = 70. Adding the splitter width of 12 makes 82.
            int minHeightWithoutSplitter = (splitContainer3.Panel2.Height - splitContainer4.Height)
                            + splitContainer4.Panel1MinSize + splitContainer4.Panel2MinSize;
            splitContainer3.Panel2MinSize = splitContainer4.SplitterWidth + minHeightWithoutSplitter;
            // Splitter 3's saved distance is applied last, once both pane minimums are set.
            splitContainer3.SplitterDistance = lastSplitterDistance2;
        }

        #endregion

        #region 画像ロード

        private void LoadLogoBitmap()
        {
            // Each logo label shows the first image in its own image list.
            this.label_logo.Image = this.imageList_logo.Images[0];
            this.label_logo2.Image = this.imageList_logo2.Images[0];
        }

        #endregion

        #region テキスト表示

        /// <summary>
        /// Shows a position in milliseconds as hours, minutes, seconds and a frame count, each in
        /// its own label.
        /// </summary>
        private void DrawCurrentTimeText(long _pos)
        {
            TimeSpan currentSpan = TimeSpan.FromMilliseconds(_pos);
            // As in TimeSpanToHMSF, a millisecond value that rounds to frame 75 is carried into
            // the next second.
            if (MillisecondToFrame(currentSpan.Milliseconds) == 75)
            {
                currentSpan = currentSpan.Add(TimeSpan.FromMilliseconds(1000 - currentSpan.Milliseconds));
            }

            // Days are folded into hours, so hours never wrap at 24. For example, a 25-hour
            // position shows "025". The "#000" format pads to at least three digits.
            int hours = currentSpan.Hours + currentSpan.Days * 24;

            label_currentTime_h.Text = hours.ToString("#000");

            label_currentTime_m.Text = currentSpan.Minutes.ToString("#00");

            label_currentTime_s.Text = currentSpan.Seconds.ToString("#00");

            // The frame is computed after any carry, so a carried value shows frame 00 of the
            // following second.
            label_currentTime_f.Text = MillisecondToFrame(currentSpan.Milliseconds).ToString("#00");

            // The first three labels only have a repaint queued. Update makes the frame label
            // repaint its pending region immediately, because that digit changes most often.
            label_currentTime_h.Invalidate();
            label_currentTime_m.Invalidate();
            label_currentTime_s.Invalidate();
            label_currentTime_f.Update();
        }

        #endregion

        #region マーカー解析

        /// <summary>
        /// Treats pixel (0,0) of each marker bitmap as its background colour. It then stores the
        /// left and right outline of the tag shape, row by row, for the normal and the selected
        /// marker.
        /// </summary>
        private void AnalyzeMarkerTagBitmap()
        {
            List<List<Point>> data;

            Color color_origin = bitmap_marker.GetPixel(0, 0);
            Color color;
            data = AnalyzeBitmap(bitmap_marker, color_origin);
            // data[0] holds the left edges and data[1] the right edges. Each array has one point
            // per bitmap row plus one closing point.
            markerTagStartPoint = data[0].ToArray();
            markerTagEndPoint = data[1].ToArray();

            color = bitmap_selectedMarker.GetPixel(0, 0);
            data = AnalyzeBitmap(bitmap_selectedMarker, color);
            selectedMarkerTagStartPoint = data[0].ToArray();
            selectedMarkerTagEndPoint = data[1].ToArray();
        }

        /// <summary>
        /// Scans each row for its first and last pixel that differs from _transColor. It returns
        /// two lists: the left edges, and the right edges stored one past the last opaque pixel.
        /// The bitmap must have at least one row, because the closing points are copied from the
        /// last row.
        /// </summary>
        private List<List<Point>> AnalyzeBitmap(Bitmap _bitmap, Color _transColor)
        {
            int y;
            int x;

            List<Point> pointFront = new List<Point>();
            List<Point> pointBack = new List<Point>();


            for (y = 0; y < _bitmap.Height; y++)
            {
                // A row made only of the background colour keeps (-1,-1) in both lists.
                Point front = new Point(-1, -1);
                for (x = 0; x < _bitmap.Width; x++)
                {
                    // Because of the break, front.X < 0 is always true at the first match, so the
                    // first differing pixel wins. For example, a row "..##." gives a front of x =
                    // 2.
                    if (_bitmap.GetPixel(x, y) != _transColor
                        &&
                        front.X < 0)
                    {
                        front.X = x;
                        front.Y = y;
                        break;
                    }
                }
                Point back = new Point(-1, -1);
                for (x = _bitmap.Width - 1; x >= 0; x--)
                {
                    if (_bitmap.GetPixel(x, y) != _transColor
                        &&
                        back.X < 0)
                    {
                        // The right edge is exclusive. For the row "..##.", the last opaque pixel
                        // is at x = 3, so back.X is 4.
                        back.X = (x + 1);
                        back.Y = y;
                        break;
                    }
                }

                pointFront.Add(front);
                pointBack.Add(back);
            }
            // A point with the last row's X values, one row below it, closes the outline at the
            // bottom edge of the bitmap.
            Point lastFront = pointFront[pointFront.Count - 1];
            pointFront.Add(new Point(lastFront.X, lastFront.Y + 1));
            Point lastBack = pointBack[pointBack.Count - 1];
            pointBack.Add(new Point(lastBack.X, lastBack.Y + 1));

            List<List<Point>> dataList = new List<List<Point>>();
            dataList.Add(pointFront);
            dataList.Add(pointBack);

            return dataList;
        }

        #endregion

        #region 文字列取得

        /// <summary>
        /// Converts bytes to mebibytes with two decimals and group separators. For example,
        /// 5,242,880 bytes gives "5.00" and 1,610,612,736 gives "1,536.00". The separators follow
        /// the current culture.
        /// </summary>
        private string GetFileLengthString(long _length)
        {
            double valueForDuration = _length * 1.0 / 1024.0 / 1024.0;
            return valueForDuration.ToString("#,##0.00");
        }

        private string GetSampleRateString(uint _sampleRate)
        {
            // Converts hertz to kilohertz and strips trailing '0' characters from the default
            // string form. For example, 44100 gives "44.1".
            return (((double)_sampleRate) / 1000.0).ToString().TrimEnd('0');
        }
        #endregion

        #region カーソル位置移動

        /// <summary>
        /// Does nothing when there are no marks or the player is busy. Otherwise _markerIdx must be
        /// a valid index into markPoint. The player is moved first, then the time readout and
        /// picture box are redrawn at the same position.
        /// </summary>
        private void SeekCursorToMarkerPos(int _markerIdx)
        {
            if (markPoint.Count > 0 && !player.IsBusy())
            {
                long pos = markPoint[_markerIdx];
                player.Seek(pos);
                UpdateCursorUI(pos);
            }
        }

        private void SetDummyFocus() // キーボード入力用にフォーカスを戻す。
        {
            button_dummy.Focus();
        }

        #endregion

        #region ショートカットキー

        /// <summary>
        /// Tells the two event kinds apart by their runtime type name. PreviewKeyDown performs the
        /// actions. KeyDown only marks Tab, and Space while the player is read-only, as handled, so
        /// the default focus change or button press does not also happen.
        /// </summary>
        private void ShortCutKey(EventArgs _e)
        {
            string str = _e.GetType().Name;
            if (str == "PreviewKeyDownEventArgs")
            {
                Debug.Write("PreviewKeyDownEventArgs : ");
                PreviewKeyDownEventArgs pkdea = (PreviewKeyDownEventArgs)_e;
                Keys k = pkdea.KeyCode;
                switch (k)
                {
                    case Keys.Tab:
                        // Only an exact Shift modifier goes backwards. Any other combination,
                        // Ctrl+Shift+Tab included, moves forwards.
                        if (pkdea.Modifiers == Keys.Shift)
                        {
                            Debug.Write("Shift + Tab");
                            CycleTargetMarker(false);
                        }
                        else
                        {
                            Debug.Write("Tab");
                            CycleTargetMarker(true);
                        }
                        break;
                    case Keys.Space:
                        Debug.Write("Space");
                        // Space acts only while the player reports read-only. STOP and READY start
                        // playback, and the other three statuses call Pause.
                        if (player.IsReadOnly())
                        {
                            switch (player.GetStatus())
                            {
                                case PlayerStatus.STOP:
                                case PlayerStatus.READY:
                                    Play();
                                    break;
                                case PlayerStatus.PLAYING:
                                case PlayerStatus.PAUSE:
                                case PlayerStatus.END:
                                    Pause();
                                    break;
                            }
                        }
                        break;
                }
                Debug.WriteLine("");
            }
            else if (str == "KeyEventArgs")
            {
                Debug.Write("KeyEventArgs : ");
                KeyEventArgs kea = (KeyEventArgs)_e;
                Keys k = kea.KeyCode;
                switch (k)
                {
                    case Keys.Tab:
                        if (kea.Modifiers == Keys.Shift)
                        {
                            Debug.Write("Shift + Tab");
                            kea.Handled = true;
                        }
                        else
                        {
                            Debug.Write("Tab");
                            kea.Handled = true;
                        }
                        break;
                    case Keys.Space:
                        Debug.Write("Space");
                        if (player.IsReadOnly())
                        {
                            kea.Handled = true;
                        }
                        break;
                }
                Debug.WriteLine("");
            }
        }

        /// <summary>
        /// Picks a mark, selects it in both the marker view and the grid, and seeks there. Entries
        /// below zero in markPoint are skipped everywhere. On equal positions the lower index wins,
        /// because the comparisons are strict.
        /// </summary>
        private void CycleTargetMarker(bool _ascending)
        {
            if (markPoint.Count > 0)
            {
                int targetMarkerIdx = -1;
                // When stopped, forward picks the earliest mark and backward picks the latest.
                // Pause is then called even when no mark qualified.
                if (player.GetStatus() == PlayerStatus.STOP)
                {
                    if (_ascending)
                    {
                        long minDistance = Int64.MaxValue;
                        for (int i = 0; i < markPoint.Count; i++)
                        {
                            if (markPoint[i] >= 0)
                            {
                                long pos = markPoint[i];
                                if (pos < minDistance)
                                {
                                    minDistance = pos;
                                    targetMarkerIdx = i;
                                }
                            }
                        }
                    }
                    else
                    {
                        long minDistance = Int64.MinValue;
                        for (int i = 0; i < markPoint.Count; i++)
                        {
                            if (markPoint[i] >= 0)
                            {
                                long pos = markPoint[i];
                                if (pos > minDistance)
                                {
                                    minDistance = pos;
                                    targetMarkerIdx = i;
                                }
                            }
                        }
                    }

                    Pause();
                }
                else
                {
                    // During playback, forward picks the nearest mark strictly after the current
                    // time. For example, with marks at 1000, 5000 and 9000 and the time at 5000,
                    // it picks 9000, not 5000.
                    if (_ascending)
                    {
                        long minMarkerDistance = Int64.MaxValue;
                        long currentPos = player.GetCurrentTime();
                        for (int i = 0; i < markPoint.Count; i++)
                        {
                            if (markPoint[i] >= 0)
                            {
                                long pos = markPoint[i];
                                long distance = pos - currentPos;
                                if (distance > 0)
                                {
                                    if (distance < minMarkerDistance)
                                    {
                                        minMarkerDistance = distance;
                                        targetMarkerIdx = i;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        long currentPos;

                        // Backward picks the nearest mark strictly before the reference position.
                        // Without the cache, a press just after landing on 9000 would, with
                        // playback at 9050, pick 9000 again. With the cache, a press within 500 ms
                        // starts from 9000 and moves on to 5000.
                        long minMarkerDistance = Int64.MinValue;
                        int tickCount = System.Environment.TickCount;

                        if (tickCount - Module1.cycleTargetMarkerTickCount <= 500) // 直前にツールを押していた場合(誤操作対策) // _ascendingかどうかは関係ない。
                        {
                            currentPos = Module1.cacheCyclePosition;
                        }
                        else
                        {
                            currentPos = player.GetCurrentTime();
                        }
                        for (int i = 0; i < markPoint.Count; i++)
                        {
                            if (markPoint[i] >= 0)
                            {
                                long pos = markPoint[i];
                                long distance = pos - currentPos;
                                if (distance < 0)
                                {
                                    if (distance > minMarkerDistance)
                                    {
                                        minMarkerDistance = distance;
                                        targetMarkerIdx = i;
                                    }
                                }
                            }
                        }
                        // The tick count and the chosen position are recorded only when a mark was
                        // found. A failed press leaves the previous cache in place.
                        if (targetMarkerIdx >= 0)
                        {
                            Module1.cycleTargetMarkerTickCount = tickCount;
                            Module1.cacheCyclePosition = markPoint[targetMarkerIdx];
                        }
                    }
                }

                if (targetMarkerIdx >= 0)
                {
                    UpdateMarkerSelected(true, targetMarkerIdx);
                    UpdateDataGridViewMarkPointSelected(true, targetMarkerIdx);
                    // When zoomed in, the view is re-centred on the target before the seek, and
                    // the markers are redrawn after the cursor has moved.
                    if (magnification > 1)
                    {
                        UpdateBitmap(UpdateBitmapOperationType.Center, markPoint[targetMarkerIdx]);
                    }

                    SeekCursorToMarkerPos(targetMarkerIdx);

                    if (magnification > 1)
                    {
                        UpdateMarker();
                    }
                }
            }
        }
        #endregion

        #region 削除

        /// <summary>
        /// Returns No without asking when no file row is selected. Callers proceed only on OK, so
        /// Cancel and No have the same effect.
        /// </summary>
        private DialogResult DeleteConfirmationWindow(string _filename)
        {
            if (dataGridView_fileList.SelectedRows.Count <= 0)
            {
                return DialogResult.No;
            }
            return MessageBox.Show(this,
                        @"Hit ""OK"" if you wish to delete the """ + _filename + @""", or hit ""Cancel"".",
                        this.Text, MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
        }

        private void Delete()
        {
            if (dataGridView_fileList.SelectedRows.Count > 0)
            {
                // The name comes from the "FileName" cell of the first selected row and is
                // combined with the directory box text to build the path.
                string fileName = (string)(dataGridView_fileList.SelectedRows[0].Cells["FileName"].Value);

                if (DeleteConfirmationWindow(fileName) == DialogResult.OK)
                {
                    if (player.IsReadOnly())
                    {
                        // Only the file name is compared, not the directory. Close is called
                        // before the deletion so that the file is no longer held.
                        if (Path.GetFileName(player.GetSourcePath()) == fileName)
                        {
                            this.Close(); // ファイルを解放する。
                        }
                    }
                    string fullPath = AdjustDirectory(this.textBox_directoryName.Text) + @"\" + fileName;


                    try
                    {
                        // The file is sent to the recycle bin. Only error dialogs are shown, and a
                        // user cancel raises no exception.
                        Microsoft.VisualBasic.FileIO.FileSystem.DeleteFile(fullPath,
                                                                           Microsoft.VisualBasic.FileIO.UIOption.OnlyErrorDialogs,
                                                                           Microsoft.VisualBasic.FileIO.RecycleOption.SendToRecycleBin,
                                                                           Microsoft.VisualBasic.FileIO.UICancelOption.DoNothing);
                    }
                    catch (FileNotFoundException e2)
                    {
                        // A file that is already gone is reported, but the list is still refreshed
                        // below so the stale row disappears.
                        Debug.WriteLine(e2.Message);
                        FailureNoticeWindow("File not found.");
                    }
                    catch (IOException e3)
                    {
                        // Other I/O errors end the method silently, without refreshing the list.
                        // Any other exception is shown to the user and also ends it.
                        Debug.WriteLine(e3.Message);
                        return;
                    }
                    catch (Exception e1)
                    {
                        FailureNoticeWindow(e1.Message);
                        return;
                    }
                    UpdateDataViewFileList(this.textBox_directoryName.Text, SearcherCallbackOperationType.DELETE);
                }
            }
            return;
        }

        /// <summary>
        /// The Delete menu item and the Delete label button follow whether the file grid has a
        /// selected row.
        /// </summary>
        private void UpdateDeleteUIEnabled()
        {
            if (dataGridView_fileList.SelectedRows.Count <= 0)
            {
                this.deleteToolStripMenuItem.Enabled = false;
                label_delete.Enabled = false;
            }
            else
            {
                this.deleteToolStripMenuItem.Enabled = true;
                label_delete.Enabled = true;
            }
        }

        /// <summary>
        /// Runs UpdateDeleteUIEnabled on the menu strip's UI thread. Invoke waits until it has
        /// finished there.
        /// </summary>
        private void UpdateDeleteUIEnabledOnOtherThread()
        {
            UpdateDeleteUIEnabledDelegate updateDeleteUIEnabled = new UpdateDeleteUIEnabledDelegate(UpdateDeleteUIEnabled);
            menuStrip.Invoke(updateDeleteUIEnabled);
        }
        #endregion

        #region 早送り・巻き戻し

        /// <summary>
        /// Forward and Rewind switch the UI to its playing state before asking the player. The
        /// switch happens whatever the player returns.
        /// </summary>
        private bool Forward()
        {
            UpdatePlayUIEnabled();
            return player.Forward();
        }
        private bool Rewind()
        {
            UpdatePlayUIEnabled();
            return player.Rewind();
        }

        /// <summary>
        /// Starts both timers, disables dividing and saving, and enables Stop and Pause while
        /// disabling Play.
        /// </summary>
        private void UpdatePlayUIEnabled()
        {
                label_statusIcon.Image = bitmap_playIcon;
                timer1.Enabled = true;
                timer2.Enabled = true;
                SetControlEnabled(ControlType.DivideOnCursor, false);
                SetControlEnabled(ControlType.Save, false);
                label_stop.Enabled = true;
                label_pause.Enabled = true;
                label_play.Enabled = false;
        }


        #endregion

        #region ジャンプ移動

        /// <summary>
        /// Moves playback by _distance milliseconds. It refuses when the player is not read-only,
        /// is busy, is paused or has ended, and also for a backward jump while stopped.
        /// </summary>
        private bool Jump(long _distance)
        {
            if(!player.IsReadOnly()) {
                return false;
            }

            if(player.IsBusy())
            {
                return false;
            }
            switch(player.GetStatus())
            {
                case PlayerStatus.STOP:
                    if(_distance < 0)
                    {
                        return false;
                    }
                    // A forward jump from STOP first calls Pause, and the jump then goes ahead.
                    Pause();
                    break;
                case PlayerStatus.READY:
                    break;
                case PlayerStatus.PLAYING:
                    if(_distance >= 0)
                    {
                        // Jumps that stay within 0 to the duration go ahead while playing. One
                        // that would pass either end calls Pause first. For example, with a
                        // duration of 60000, a time of 58000 and a distance of +5000, the target
                        // is 63000, so Pause is called.
                        if(player.GetCurrentTime()+_distance <= player.GetDuration())
                        {
                        }
                        else
                        {
                            Pause();
                        }
                    }
                    else
                    {
                        if(player.GetCurrentTime()+_distance >= 0)
                        {
                        }
                        else
                        {
                            Pause();
                        }
                    }
                    break;
                case PlayerStatus.PAUSE:
                case PlayerStatus.END:
                    return false;
            }

            // The cursor UI is redrawn from the player's own time after the jump, not from the
            // requested distance.
            bool ret = player.Jump(_distance);
            if(ret) {
                UpdateCursorUI(player.GetCurrentTime());
            }
            return ret;
        }
        #endregion

        #region 音量上下

        /// <summary>
        /// A negative _step lowers the volume. Nothing happens while the volume bar is disabled.
        /// </summary>
        private bool VolumeUp(int _step)
        {
            if(!this.seekBar_volume.IsSeekEnable()) {
                return false;
            }

            bool ret = player.SetVolumeStep(player.GetVolumeStep() + _step);
            if(ret) {
                // The bar follows the volume the player actually ended up with, as a fraction of
                // the bar maximum. For example, 0.5 on a bar of 200 gives 100.
                double seekMax = this.seekBar_volume.GetSeekMax();
                seekBar_volume.SetValueProc((int)(player.GetVolume() * seekMax));
                seekBar_volume.Redraw();
            }
            return ret;
        }

        #endregion

        #region UI更新

        /// <summary>
        /// Keeps the time readout and the picture box in step at one position.
        /// </summary>
        private void UpdateCursorUI(long _pos)
        {
            DrawCurrentTimeText(_pos);
            UpdatePictureBox(_pos);
        }

        //解凍クラスの終了元の非同期コールバック関数
        private void ImportProgressCallbackProc(int _percentage, bool _isFinish)
        {
            // This runs on a worker thread. Both dialog calls are marshalled with Invoke onto the
            // dialog's thread.
            if(importPrgrsDlg == null) {
                return;
            }
            try
            {
                // Values outside the dialog's minimum to maximum range are not shown. This
                // includes the -1 that reports failure at the end.
                if((_percentage >= importPrgrsDlg.GetMinimum()) && (_percentage <= importPrgrsDlg.GetMaximum()))
                {
                    {
                        SetProgressNowValue setProgressNowValue = new SetProgressNowValue(SetImportProgressNowValueProc);
                        importPrgrsDlg.Invoke(setProgressNowValue, new object[] { _percentage });
                        if(setProgressNowValue != null) {
                            setProgressNowValue = null;
                        }
                    }
                }
                // When the import finishes, the dialog is closed first. Then any failure is
                // reported, and acceptingWindowMessage is set back to true.
                if(_isFinish)
                {
                    {
                        CloseProgress closeProgress = new CloseProgress(CloseImportProgressProc);
                        importPrgrsDlg.Invoke(closeProgress);
                        if(closeProgress != null) {
                            closeProgress = null;
                        }
                    }
                    if((_percentage < 0) && (_percentage == -1)) {
                        MessageBox.Show(null, "Unable to save the imported file. The file may already be open.", "DMP Mark Editor"
                                       , MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    }
                    this.acceptingWindowMessage = true;
                }
            }
            catch(Exception) { }
        }
        #endregion

        #region UIスレッド制御

        /// <summary>
        /// These two run on the dialog's UI thread, called through Invoke from
        /// ImportProgressCallbackProc.
        /// </summary>
        private void SetImportProgressNowValueProc(int _value)
        {
            importPrgrsDlg.SetValue(_value);
        }

        private void CloseImportProgressProc()
        {
            importPrgrsDlg.CloseDialog();
        }

        #endregion

    }
}
