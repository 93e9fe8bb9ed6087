/*
 * Drives the main form's waveform seek bars, playback controls and draggable marker labels. Mark
 * positions in milliseconds are kept in markPoint; markerSelected and the marker labels are
 * indexed in parallel with it, and an entry of -1 counts as an empty slot. Paired Add, Update and
 * Remove helpers carry each change to seekBar_mixedLR, the data grid's table and the label
 * positions. The L and R seek bars share a zoomed window that starts at seekBar_L_startPos and
 * spans seekBar_L_duration, so player time is shifted by that start before it is drawn there.
 * Timers redraw the cursors and peak meters during playback, and Pause and Stop turn them off and
 * re-enable the editing controls.
 */
using System;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using FileSearcher;

namespace ZenraVo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Splits the file at the playback cursor. Each mark is assigned to the piece it falls in
        /// and rebased to that piece's start, and the pieces go to Divide. Example: cursor 30000,
        /// duration 100000, marks {10000, 50000, -1}. The first piece gets [10000] and the second
        /// gets [20000] (50000 - 30000). A cursor at 0 or at the end gives no split point, so there
        /// is a single piece holding every live mark unchanged.
        /// </summary>
        private bool DivideOnCursor()
        {
            acceptingWindowMessage = false;

            long cursorPos = player.GetCurrentTime();
            List<long> targetList = new List<long>();
            // Splitting at the very start or end would leave an empty piece, so those cursor
            // positions add no split point.
            if (cursorPos != 0 && cursorPos != player.GetDuration())
            {
                targetList.Add(cursorPos);
            }

            // The copy is sorted so the first piece can stop at the first mark past the cursor;
            // the -1 slots sort to the front and are skipped.
            long[] sortedMarkPoint = markPoint.ToArray();
            Array.Sort(sortedMarkPoint);

            // One piece more than there are split points. targetList holds at most one entry here,
            // so pieceMarkPoints has one or two rows, and the middle branch below never runs.
            long[][] pieceMarkPoints = new long[targetList.Count + 1][];
            for (int i = 0; i < pieceMarkPoints.Length; ++i)
            {
                List<long> pieceMarks = new List<long>();
                for (int j = 0; j < sortedMarkPoint.Length; ++j)
                {
                    // A -1 entry is a removed slot and belongs to no piece.
                    if (sortedMarkPoint[j] != -1)
                    {
                        if (i > 0 && i < pieceMarkPoints.Length - 1)
                        {
                            if (sortedMarkPoint[j] >= targetList[i - 1] &&
                                sortedMarkPoint[j] <= targetList[i])
                            {
                                pieceMarks.Add(sortedMarkPoint[j] - targetList[i - 1]);
                            }
                        }
                        else if (i == 0)
                        {
                            if (targetList.Count > 0)
                            {
                                long mark = sortedMarkPoint[j];
                                // The break is valid only because the array is sorted, so every
                                // later mark is also past the cursor. A mark exactly at the cursor
                                // stays in this piece.
                                if (mark > targetList[0])
                                {
                                    break;
                                }
                                pieceMarks.Add(mark);                                
                            }
                            else
                            {
                                pieceMarks.Add(sortedMarkPoint[j]);
                            }
                        }
                        else if (i == pieceMarkPoints.Length - 1)
                        {
                            long mark = sortedMarkPoint[j];
                            // The bound here is >=, so a mark exactly on the cursor also lands in
                            // the second piece, at offset 0.
                            if (mark >= targetList[i - 1] &&
                                mark <= player.GetDuration())
                            {
                                pieceMarks.Add(sortedMarkPoint[j] - targetList[i - 1]);
                            }
                        }
                    }
                }
                pieceMarkPoints[i] = pieceMarks.ToArray();
            }

            return Divide(targetList, pieceMarkPoints);
        }
        private void Exit()
        {
            Application.Exit();
        }
        /// <summary>
        /// Renderer callback that installs new waveform layers. Layer Bit2 goes to the mixed bar,
        /// Bit0 to L and Bit1 to R, and each bar gets a clone so it owns its own copy apart from
        /// the renderer. The cursors are then resynced. A seek bar whose cursor the user is
        /// dragging keeps its own position.
        /// </summary>
        private void CreateBitmapCallbackProc(
            ChartRenderer _gen,
            bool _isFinish)
        {
            if (bitmap_mixedLR != null)
            {
                // The seek bar's reference is cleared before the old bitmap is disposed, so the
                // bar is never left pointing at a disposed image.
                seekBar_mixedLR.SetWaveBitmap(null);
                if (bitmap_mixedLR is IDisposable)
                {
                    (bitmap_mixedLR as IDisposable).Dispose();
                }
                bitmap_mixedLR = null;
            }
            Bitmap b_LR = _gen.GetLayerBitmap(LevelFlags.Bit2);
            seekBar_mixedLR.SetWaveBitmap(
                bitmap_mixedLR = b_LR.Clone(
                    new Rectangle(0, 0, b_LR.Width, b_LR.Height),
                    b_LR.PixelFormat));

            if (bitmap_L != null)
            {
                seekBar_L.SetWaveBitmap(null);
                if (bitmap_L is IDisposable)
                {
                    (bitmap_L as IDisposable).Dispose();
                }
                bitmap_L = null;
            }
            Bitmap b_L = _gen.GetLayerBitmap(LevelFlags.Bit0);
            seekBar_L.SetWaveBitmap(
                bitmap_L = b_L.Clone(
                    new Rectangle(0, 0, b_L.Width, b_L.Height),
                    b_L.PixelFormat));

            if (bitmap_R != null)
            {
                seekBar_R.SetWaveBitmap(null);
                if (bitmap_R is IDisposable)
                {
                    (bitmap_R as IDisposable).Dispose();
                }
                bitmap_R = null;
            }
            Bitmap b_R = _gen.GetLayerBitmap(LevelFlags.Bit1);
            // The R layer may come back null. In that case the R bar keeps no bitmap, because the
            // old one was cleared above.
            if (b_R != null)
            {
                seekBar_R.SetWaveBitmap(
                    bitmap_R = b_R.Clone(
                        new Rectangle(0, 0, b_R.Width, b_R.Height),
                        b_R.PixelFormat));
            }

            long elapsed = player.GetCurrentTime();
            if (state != Status.MOVING_CURSOR_MIXEDLR)
            {
                seekBar_mixedLR.SetCurrentTime(elapsed);
            }

            // The L and R bars show the same zoomed window, so one offset serves both. Outside
            // that window their wave drawing is turned off rather than the cursor being clamped.
            long offset = elapsed - seekBar_L_startPos;
            if (state != Status.MOVING_CURSOR_L)
            {
                if (offset >= 0 && offset <= seekBar_L_duration)
                {
                    seekBar_L.SetIsDrawingWave(true);
                    seekBar_L.SetCurrentTime(offset);
                }
                else
                {
                    seekBar_L.SetIsDrawingWave(false);
                }
            }
            if (state != Status.MOVING_CURSOR_R)
            {
                if (offset >= 0 && offset <= seekBar_L_duration)
                {
                    seekBar_R.SetIsDrawingWave(true);
                    seekBar_R.SetCurrentTime(offset);
                }
                else
                {
                    seekBar_R.SetIsDrawingWave(false);
                }
            }
            seekBar_mixedLR.DrawCursor();
            seekBar_L.DrawCursor();
            seekBar_R.DrawCursor();

            // On the final callback the save controls follow loadMarkPointSucceeded, but only when
            // playback is idle. The enlarge label is enabled in every case. Invoke runs each
            // setter on the thread that owns the control.
            if (_isFinish)
            {
                switch (player.GetFileStatus())
                {
                    case (FileStatus.PLAYING):
                        break;
                    case (FileStatus.PAUSED):
                        break;
                    case (FileStatus.STOPPING):
                        break;
                    default:
                        menuStrip.Invoke(
                            new SetMenuSaveEnabled(SetMenuSaveEnabledProc),
                            loadMarkPointSucceeded);
                        label_save.Invoke(
                            new SetButtonSaveEnabled(SetButtonSaveEnabledProc),
                            loadMarkPointSucceeded);
                        break;
                }
                label_enlarge.Invoke(
                    new SetLabelEnlargeEnabled(SetLabelEnlargeEnabledProc),
                    true);
            }
        }
        /// <summary>
        /// The SetXxxEnabledProc methods are the delegate targets that Invoke needs; each one
        /// forwards a single flag.
        /// </summary>
        private void SetMenuSaveEnabledProc(bool _enabled)
        {
            SetControlEnabled(ControlType.SaveMenu, _enabled);
        }
        private void SetButtonSaveEnabledProc(bool _enabled)
        {
            SetControlEnabled(ControlType.SaveButton, _enabled);
        }
        private void SetMenuCombineEnabledProc(bool _enabled)
        {
            SetControlEnabled(ControlType.CombineMenu, _enabled);
        }
        private void SetButtonCombineEnabledProc(bool _enabled)
        {
            SetControlEnabled(ControlType.CombineButton, _enabled);
        }
        private void SetLabelEnlargeEnabledProc(bool _enabled)
        {
            label_enlarge.Enabled = _enabled;
        }
        /// <summary>
        /// Moves all three cursors to _pos in milliseconds. For the zoomed bars the position is
        /// relative to seekBar_L_startPos. Example: start 10000, duration 60000, _pos 25000 gives
        /// offset 15000, which is drawn. A _pos of 5000 gives an offset below zero, so wave drawing
        /// is turned off on both zoomed bars.
        /// </summary>
        private void UpdatePictureBox(long _pos)
        {
            seekBar_mixedLR.SetCurrentTime(_pos);
            long offset = _pos - seekBar_L_startPos;
            if (offset >= 0 && offset <= seekBar_L_duration)
            {
                seekBar_L.SetIsDrawingWave(true);
                seekBar_R.SetIsDrawingWave(true);
                seekBar_L.SetCurrentTime(offset);
                seekBar_R.SetCurrentTime(offset);
            }
            else
            {
                seekBar_L.SetIsDrawingWave(false);
                seekBar_R.SetIsDrawingWave(false);
            }
            seekBar_mixedLR.DrawCursor();
            seekBar_L.DrawCursor();
            seekBar_R.DrawCursor();
        }
        private void UpdatePictureBox()
        {
            UpdatePictureBox(player.GetCurrentTime());
        }
        /// <summary>
        /// Same layer swap as CreateBitmapCallbackProc, limited to the L and R bars. It does not
        /// check which bar is being dragged before moving their cursors.
        /// </summary>
        private void DrawBitmapCallbackProc(
            ChartRenderer _gen,
            bool _isFinish)
        {
            if (bitmap_L != null)
            {
                seekBar_L.SetWaveBitmap(null);
                if (bitmap_L is IDisposable)
                {
                    (bitmap_L as IDisposable).Dispose();
                }
                bitmap_L = null;
            }
            Bitmap b_L = _gen.GetLayerBitmap(LevelFlags.Bit0);
            seekBar_L.SetWaveBitmap(
                bitmap_L = b_L.Clone(
                    new Rectangle(0, 0, b_L.Width, b_L.Height),
                    b_L.PixelFormat));

            if (bitmap_R != null)
            {
                seekBar_R.SetWaveBitmap(null);
                if (bitmap_R is IDisposable)
                {
                    (bitmap_R as IDisposable).Dispose();
                }
                bitmap_R = null;
            }
            Bitmap b_R = _gen.GetLayerBitmap(LevelFlags.Bit1);
            if (b_R != null)
            {
                seekBar_R.SetWaveBitmap(
                    bitmap_R = b_R.Clone(
                        new Rectangle(0, 0, b_R.Width, b_R.Height),
                        b_R.PixelFormat));
            }

            long offset = player.GetCurrentTime() - seekBar_L_startPos;
            if (offset >= 0 && offset <= seekBar_L_duration)
            {
                seekBar_L.SetIsDrawingWave(true);
                seekBar_R.SetIsDrawingWave(true);
                seekBar_L.SetCurrentTime(offset);
                seekBar_R.SetCurrentTime(offset);
            }
            else
            {
                seekBar_L.SetIsDrawingWave(false);
                seekBar_R.SetIsDrawingWave(false);
            }
            seekBar_L.DrawCursor();
            seekBar_R.DrawCursor();
        }
        /// <summary>
        /// Playback tick that refreshes the time text and the cursors. It runs Stop once the player
        /// reports STOPPED, so the UI resets when the file ends. While streaming only the text is
        /// updated, and the seek bars are left alone.
        /// </summary>
        private void TimerProc()
        {
            long elapsed = player.GetCurrentTime();
            DrawCurrentTimeText(elapsed);

            if (!player.IsStreaming())
            {
                if (state != Status.MOVING_CURSOR_MIXEDLR)
                {
                    seekBar_mixedLR.SetCurrentTime(elapsed);
                    seekBar_mixedLR.DrawCursor();
                }

                long offset = elapsed - seekBar_L_startPos;
                if (state != Status.MOVING_CURSOR_L)
                {
                    if (offset >= 0 && offset <= seekBar_L_duration)
                    {
                        seekBar_L.SetIsDrawingWave(true);
                        seekBar_L.SetCurrentTime(offset);
                    }
                    else
                    {
                        seekBar_L.SetIsDrawingWave(false);
                    }
                    seekBar_L.DrawCursor();
                }
                if (state != Status.MOVING_CURSOR_R)
                {
                    if (offset >= 0 && offset <= seekBar_L_duration)
                    {
                        seekBar_R.SetIsDrawingWave(true);
                        seekBar_R.SetCurrentTime(offset);
                    }
                    else
                    {
                        seekBar_R.SetIsDrawingWave(false);
                    }
                    seekBar_R.DrawCursor();
                }
            }

            if (player.GetFileStatus() == FileStatus.STOPPED)
            {
                Stop();
            }
        }
        /// <summary>
        /// Copies the player's level images for channel 0 (left) and channel 1 (right) straight
        /// onto the meter boxes, stretched to fit. It draws with CreateGraphics outside any Paint
        /// event, so the next repaint replaces the result with the background.
        /// </summary>
        private void PeakLevelMeterTimerProc()
        {
            Bitmap peakLevelBitmap_L = player.GetPeakLevelBitmap(0);
            if (peakLevelBitmap_L != null)
            {
                Graphics g = pictureBox_peakLevelMeter_L.CreateGraphics();
                g.DrawImage(peakLevelBitmap_L,
                    new Rectangle(0, 0, pictureBox_peakLevelMeter_L.Width, pictureBox_peakLevelMeter_L.Height));
                if (g != null)
                {
                    g.Dispose();
                }
            }

            Bitmap peakLevelBitmap_R = player.GetPeakLevelBitmap(1);
            if (peakLevelBitmap_R != null)
            {
                Graphics g = pictureBox_peakLevelMeter_R.CreateGraphics();
                g.DrawImage(peakLevelBitmap_R,
                    new Rectangle(0, 0, pictureBox_peakLevelMeter_R.Width, pictureBox_peakLevelMeter_R.Height));
                if (g != null)
                {
                    g.Dispose();
                }
            }
        }
        /// <summary>
        /// Paint handler for the meter boxes. It draws the static background bitmap only when the
        /// player is not playing, paused or stopping, and otherwise leaves the box to the timer's
        /// live image.
        /// </summary>
        private void DrawPeakLevelMeterBG(
            object _sender, PaintEventArgs _e)
        {
            switch (player.GetFileStatus())
            {
                case (FileStatus.PLAYING):
                    break;
                case (FileStatus.PAUSED):
                    break;
                case (FileStatus.STOPPING):
                    break;
                default:
                    Control control = ((Control)_sender);
                    _e.Graphics.DrawImage(bitmap_peakLevelMeter,
                        new Rectangle(0, 0, control.Width, control.Height));
                    break;
            }
        }
        /// <summary>
        /// Returns false without touching the UI when the player is not enabled. Otherwise it
        /// updates the controls first and returns the player's own result.
        /// </summary>
        private bool Play()
        {
            if (!player.IsEnabled())
            {
                return false;
            }

            UpdatePlayUIEnabled();

            return player.Play();
        }
        /// <summary>
        /// Stops both timers before pausing so no tick redraws against the paused state. Divide is
        /// re-enabled, and Save too unless streaming, each only if the mark points loaded. The
        /// cursors and meters are then redrawn at the paused time.
        /// </summary>
        private bool Pause()
        {
            if (!player.IsEnabled())
            {
                return false;
            }

            label_statusIcon.Image = bitmap_pauseIcon;

            timer1.Enabled = false;
            timer2.Enabled = false;

            SetControlEnabled(ControlType.DivideOnCursor, loadMarkPointSucceeded);
            if (!player.IsStreaming())
            {
                SetControlEnabled(ControlType.Save, loadMarkPointSucceeded);
            }

            label_stop.Enabled = true;
            label_pause.Enabled = false;
            label_play.Enabled = true;

            bool ret = player.Pause();
            long elapsed = player.GetCurrentTime();
            DrawCurrentTimeText(elapsed);
            UpdatePictureBox();
            pictureBox_peakLevelMeter_L.Invalidate();
            pictureBox_peakLevelMeter_R.Invalidate();
            return ret;
        }
        /// <summary>
        /// Mirrors Pause, but it clears the status icon and also disables the stop label. TimerProc
        /// calls it when playback ends on its own.
        /// </summary>
        private bool Stop()
        {
            label_statusIcon.Image = null;

            timer2.Enabled = false;
            timer1.Enabled = false;

            SetControlEnabled(ControlType.DivideOnCursor, loadMarkPointSucceeded);
            if (!player.IsStreaming())
            {
                SetControlEnabled(ControlType.Save, loadMarkPointSucceeded);
            }

            label_stop.Enabled = false;
            label_pause.Enabled = false;
            label_play.Enabled = true;

            // The time is read after player.Stop so the cursors redraw at the player's post-stop
            // position.
            bool ret = player.Stop();
            long elapsed = player.GetCurrentTime();
            DrawCurrentTimeText(elapsed);
            UpdatePictureBox();
            pictureBox_peakLevelMeter_L.Invalidate();
            pictureBox_peakLevelMeter_R.Invalidate();
            return ret;
        }
        /// <summary>
        /// Appends the mark and pushes the whole list to the mixed bar. The return value is always
        /// true.
        /// </summary>
        private bool AddMarkPoint(long _pos)
        {
            markPoint.Add(_pos);

            seekBar_mixedLR.SetValues(markPoint.ToArray());
            seekBar_mixedLR.DrawCursor();

            return true;
        }
        /// <summary>
        /// Adds a grid row whose ID is the 1-based index, _idx + 1. The update and remove helpers
        /// look rows up by that ID. The grid's blank new-row line is offered only while the table
        /// has fewer than MAX_NUM_MARKERS rows.
        /// </summary>
        private bool AddDataViewMarkPoint(long _pos, int _idx)
        {
            object[] row = { _idx + 1, TimeSpanToHMSF(TimeSpan.FromMilliseconds(_pos)) };
            dataViewMarkPoint.Table.Rows.Add(row);
            dataGridView_markPoint.AllowUserToAddRows
                = (dataViewMarkPoint.Table.Rows.Count < MAX_NUM_MARKERS) ? true : false;

            return true;
        }
        /// <summary>
        /// Creates the draggable label for the next index. Its name "Marker" + index is the only
        /// link GetMarkerIdx uses to find the label's slot in markPoint and markerSelected. The
        /// label's left edge is set half its width left of _point.X, which centers the stem on that
        /// x.
        /// </summary>
        private bool AddMarker(Control _control, Point _point)
        {
            int locIdx = marker.Count;
            marker.Add(new Label());
            _control.Controls.Add(marker[locIdx]);
            marker[locIdx].Name = "Marker" + locIdx.ToString();

            marker[locIdx].Size = new Size(WIDTH_MARKER_TAG, HEIGHT_MARKER_TAG);
            int width = marker[locIdx].Width / 2;
            marker[locIdx].Location = new Point(_point.X - width, _point.Y);
            marker[locIdx].BackColor = Color.Transparent;

            marker[locIdx].ContextMenuStrip = contextMenuStrip_marker;

            marker[locIdx].Paint += new PaintEventHandler(marker_Paint);

            marker[locIdx].MouseDown += new MouseEventHandler(marker_MouseDown);
            marker[locIdx].MouseMove += new MouseEventHandler(marker_MouseMove);
            marker[locIdx].MouseUp += new MouseEventHandler(marker_MouseUp);
            marker[locIdx].DoubleClick += new EventHandler(marker_DoubleClick);

            marker[locIdx].BringToFront();

            // Adding is allowed only below MAX_NUM_MARKERS, and dividing on marks only once at
            // least one label exists.
            SetControlEnabled(ControlType.AddMarker,
                (marker.Count < MAX_NUM_MARKERS) ? true : false);
            SetControlEnabled(ControlType.DivideOnMarkPoint,
                (marker.Count > 0) ? true : false);

            return true;
        }
        /// <summary>
        /// Appends a selection flag, keeping markerSelected the same length as markPoint. It
        /// redraws only when the new mark starts out selected.
        /// </summary>
        private bool AddMarkerSelected(bool _selected)
        {
            markerSelected.Add(_selected);

            seekBar_mixedLR.SetFlags(markerSelected.ToArray());
            if (_selected)
            {
                seekBar_mixedLR.DrawCursor();
            }

            return true;
        }
        /// <summary>
        /// Out-of-range indexes are silently ignored.
        /// </summary>
        private void UpdateMarkPoint(long _pos, int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                markPoint[_idx] = _pos;

                seekBar_mixedLR.SetValues(markPoint.ToArray());
                seekBar_mixedLR.DrawCursor();
            }
        }
        /// <summary>
        /// The bounds check uses markPoint, but the row is found by its ID, _idx + 1, not by its
        /// position in the table.
        /// </summary>
        private void UpdateDataViewMarkPoint(long _pos, int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                for (int i = 0; i < dataViewMarkPoint.Table.Rows.Count; ++i)
                {
                    DataRow row = dataViewMarkPoint.Table.Rows[i];
                    if ((int)row["ID"] == _idx + 1)
                    {
                        row[1] =
                            TimeSpanToHMSF(TimeSpan.FromMilliseconds(_pos));
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Places a label over the zoomed bar. Example: draw width 600, start 10000, duration
        /// 60000, mark 25000 gives offset 15000 and posX = 600 * 15000 / 60000 = 150. The point is
        /// mapped from seekBar_L to screen coordinates and then into Panel2, because the label
        /// belongs to Panel2 and not to the seek bar.
        /// </summary>
        private void UpdateMarker(int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                if (markPoint[_idx] >= seekBar_L_startPos &&
                    markPoint[_idx] <= seekBar_L_endPos)
                {
                    int posX;
                    // A zero duration would divide by zero, so the label is pinned to the left
                    // edge instead.
                    if (seekBar_L_duration > 0)
                    {
                        long offset = markPoint[_idx] - seekBar_L_startPos;
                        posX = (int)(seekBar_L.GetDrawRangeWidth() * offset / seekBar_L_duration);
                    }
                    else
                    {
                        posX = 0;
                    }

                    int width = (marker[_idx].Width) / 2;
                    Point point = seekBar_L.PointToScreen(new Point(posX - width, 0));
                    marker[_idx].Location = splitContainer3.Panel2.PointToClient(point);
                    marker[_idx].Update();
                }
                else
                {
                    // A mark outside the zoom window is moved to x = -50, left of the panel's
                    // client origin.
                    marker[_idx].Location = new Point(-50, 0);
                }
            }
        }
        private void UpdateMarker()
        {
            for (int i = 0; i < markPoint.Count; ++i)
            {
                UpdateMarker(i);
            }
        }
        /// <summary>
        /// Makes the selection exclusive: _idx takes _selected and every other mark is cleared. The
        /// delete control follows _selected, and every label is invalidated so it repaints in its
        /// selected or plain style.
        /// </summary>
        private void UpdateMarkerSelected(bool _selected, int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                for (int i = 0; i < markPoint.Count; ++i)
                {
                    if (i != _idx)
                    {
                        markerSelected[i] = false;
                    }
                    else
                    {
                        markerSelected[i] = _selected;
                        SetControlEnabled(ControlType.DeleteMarker, _selected);
                        if (markerSelected[i])
                        {
                            marker[i].BringToFront();
                        }
                    }

                    marker[i].Invalidate();
                }

                seekBar_mixedLR.SetFlags(markerSelected.ToArray());
                seekBar_mixedLR.DrawCursor();
            }
        }
        /// <summary>
        /// Matches the grid selection to a mark. The selected indexes are copied first because
        /// deselecting rows changes SelectedRows during the loop. The grid scrolls only when the
        /// row falls outside about height / rowHeight - 2 rows from the first displayed row.
        /// Example: height 200, row height 20, first row 5 counts rows 5 to 12 as visible.
        /// </summary>
        private void UpdateDataGridViewMarkPointSelected(bool _selected, int _idx)
        {
            List<int> rowIdxes = new List<int>();
            for (int i = 0; i < dataGridView_markPoint.SelectedRows.Count; ++i)
            {
                rowIdxes.Add(dataGridView_markPoint.SelectedRows[i].Index);
            }
            for (int i = 0; i < rowIdxes.Count; ++i)
            {
                dataGridView_markPoint.Rows[rowIdxes[i]].Selected = false;
            }

            int rowIdx = GetDataGridViewMarkPointRowIdx(_idx);
            dataGridView_markPoint.Rows[rowIdx].Selected = _selected;

            if (rowIdx >= dataGridView_markPoint.FirstDisplayedScrollingRowIndex &&
                rowIdx < dataGridView_markPoint.FirstDisplayedScrollingRowIndex +
                dataGridView_markPoint.Height / dataGridView_markPoint.Rows[0].Height - 2);
            else
            {
                dataGridView_markPoint.FirstDisplayedScrollingRowIndex = rowIdx;
            }
        }
        /// <summary>
        /// RemoveAt shifts every later mark down one index. Label names and grid IDs built from the
        /// old indexes are left unchanged by this method.
        /// </summary>
        private bool RemoveMarkPoint(int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                markPoint.RemoveAt(_idx);

                seekBar_mixedLR.SetValues(markPoint.ToArray());
                seekBar_mixedLR.DrawCursor();

                return true;
            }
            return false;
        }
        /// <summary>
        /// Removes the grid row whose ID is _idx + 1. The bounds check reads markPoint.Count, so
        /// for the last index it passes only while markPoint still holds that entry.
        /// </summary>
        private bool RemoveDataViewMarkPoint(int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                for (int i = 0; i < dataViewMarkPoint.Table.Rows.Count; ++i)
                {
                    DataRow row = dataViewMarkPoint.Table.Rows[i];
                    if ((int)row["ID"] == _idx + 1)
                    {
                        dataViewMarkPoint.Table.Rows.Remove(row);
                    }
                }
                dataGridView_markPoint.AllowUserToAddRows
                    = (dataViewMarkPoint.Table.Rows.Count < MAX_NUM_MARKERS) ? true : false;

                return true;
            }
            return false;
        }
        /// <summary>
        /// Drops the label from the list and re-derives the add and divide enable states. This has
        /// the same markPoint.Count bounds rule as RemoveDataViewMarkPoint.
        /// </summary>
        private bool RemoveMarker(int _idx)
        {
            if (_idx >= 0 && _idx < markPoint.Count)
            {
                marker.RemoveAt(_idx);

                SetControlEnabled(ControlType.AddMarker,
                    (marker.Count < MAX_NUM_MARKERS) ? true : false);
                SetControlEnabled(ControlType.DivideOnMarkPoint,
                    (marker.Count > 0) ? true : false);
                return true;
            }
            return false;
        }
        /// <summary>
        /// TrimStart removes any leading characters found in "Marker", not the prefix as a whole.
        /// Digits are not among them, so "Marker12" becomes "12". A name without digits makes
        /// int.Parse throw.
        /// </summary>
        private int GetMarkerIdx(Control _control)
        {
            string header = "Marker";
            return int.Parse(_control.Name.TrimStart(header.ToCharArray()));
        }
        /// <summary>
        /// Returns the first -1 slot, meaning a removed mark that can be reused, or -1 when there
        /// is none.
        /// </summary>
        private int GetRemovedMarkPointIdx()
        {
            int ret = -1;
            for (int i = 0; i < markPoint.Count; ++i)
            {
                if (markPoint[i] == -1)
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Returns the first selected index, or -1 when nothing is selected. UpdateMarkerSelected
        /// keeps at most one flag set.
        /// </summary>
        private int GetSelectedMarkerIdx()
        {
            int ret = -1;
            for (int i = 0; i < markerSelected.Count; ++i)
            {
                if (markerSelected[i])
                {
                    ret = i;
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Maps a mark index to a displayed grid row through each row's bound ID. It returns -1
        /// when no row matches.
        /// </summary>
        private int GetDataGridViewMarkPointRowIdx(int _idx)
        {
            int ret = -1;
            for (int i = 0; i < dataGridView_markPoint.Rows.Count; ++i)
            {
                int id = (int)((DataRowView)dataGridView_markPoint.Rows[i].DataBoundItem).Row["ID"];
                if (id == _idx + 1)
                {
                    ret = i; 
                    break;
                }
            }
            return ret;
        }
        /// <summary>
        /// Counts the live marks and skips the -1 slots.
        /// </summary>
        private int GetAvailableMarkPointCount()
        {
            int ret = 0;
            for (int i = 0; i < markPoint.Count; ++i)
            {
                if (markPoint[i] != -1)
                {
                    ret++;
                }
            }
            return ret;
        }
        /// <summary>
        /// Shapes and paints one label. The stem runs from the top of seekBar_L to the bottom of
        /// seekBar_R's draw range, and the tag hangs below it. Height is that screen-space span
        /// plus one. The label's Region is rebuilt on each paint from a polygon made of the two
        /// stem columns and the tag outline, so only the stem and tag are drawn and hit-tested.
        /// </summary>
        private void marker_Paint(
            object _sender, PaintEventArgs _e)
        {
            Control control = ((Control)_sender);

            int markerIdx = GetMarkerIdx(control);
            bool selected = markerSelected[markerIdx];

            Point originPoint = new Point(0, 0);
            Point leftBtmPoint = seekBar_L.PointToScreen(originPoint);

            Point point_markerDrawRange =  new Point(0, seekBar_R.GetDrawRangeHeight());
            Point btmPoint = seekBar_R.PointToScreen(point_markerDrawRange);

            // leftBtmPoint is seekBar_L's top-left corner on screen. UpdateMarker places the
            // label's top at that row, so it serves as the label's y origin.
            int dropDistance = 1 - leftBtmPoint.Y;

            int height = btmPoint.Y + dropDistance;
            int width = control.Width;
            control.Height = height + HEIGHT_MARKER_TAG;
            List<Point> point = new List<Point>();
            int center = width / 2;
            point.Add(new Point(center, height - 1));
            point.Add(new Point(center, 0));
            point.Add(new Point(center + 1, 0));
            point.Add(new Point(center + 1, height - 1));
            if (selected)
            {
                // The end points are taken forward and the start points backward, so the polygon
                // traces around the tag in one direction.
                for (int i = 0; i < selectedMarkerTagEndPoint.Length; ++i)
                {
                    point.Add(new Point(
                        selectedMarkerTagEndPoint[i].X,
                        selectedMarkerTagEndPoint[i].Y + (height - 1)));
                }
                for (int i = selectedMarkerTagStartPoint.Length - 1; i >= 0; --i)
                {
                    point.Add(new Point(
                        selectedMarkerTagStartPoint[i].X,
                        selectedMarkerTagStartPoint[i].Y + (height - 1)));
                }
            }
            else
            {
                for (int i = 0; i < markerTagEndPoint.Length; ++i)
                {
                    point.Add(new Point(
                        markerTagEndPoint[i].X,
                        markerTagEndPoint[i].Y + (height - 1)));
                }
                for (int i = markerTagStartPoint.Length - 1; i >= 0; --i)
                {
                    point.Add(new Point(
                        markerTagStartPoint[i].X,
                        markerTagStartPoint[i].Y + (height - 1)));
                }
            }
            GraphicsPath path = new GraphicsPath();
            path.AddPolygon(point.ToArray());
            // The old Region is disposed before it is replaced, because a new one is built on
            // every paint.
            if (control.Region != null)
            {
                if (control.Region is IDisposable)
                {
                    (control.Region as IDisposable).Dispose();
                }
                control.Region = null;
            }
            control.Region = new Region(path);

            if (selected)
            {
                _e.Graphics.DrawImage(bitmap_selectedMarker, 0, height - 1, WIDTH_MARKER_TAG, HEIGHT_MARKER_TAG);
            }
            else
            {
                _e.Graphics.DrawImage(bitmap_marker, 0, height - 1, WIDTH_MARKER_TAG, HEIGHT_MARKER_TAG);
            }

            Brush stemBrush = new SolidBrush(Color.FromArgb(
                (selected ? RGB_SELECTED_MARKER : RGB_MARKER)));
            _e.Graphics.FillRectangle(stemBrush, center, 0, 1, height);
            if (stemBrush != null)
            {
                stemBrush.Dispose();
            }

            // The 1-based number is centered in a 17-pixel box that starts at the stem's foot.
            string number = (markerIdx + 1).ToString();
            SizeF size = _e.Graphics.MeasureString(number, font_marker);
            Brush textBrush = new SolidBrush(Color.FromArgb(RGB_MARKER_TEXT));
            _e.Graphics.DrawString(
                number,
                font_marker,
                textBrush,
                (float)((17.0 - size.Width) * 0.5f),
                (float)((17.0 - size.Height) * 0.5f + height));

            if (textBrush != null)
            {
                textBrush.Dispose();
            }
            if (path != null)
            {
                path.Dispose();
            }
            if (point is IDisposable)
            {
                (point as IDisposable).Dispose();
            }
        }
        /// <summary>
        /// A left click selects the mark in both the labels and the grid and records the screen
        /// point. Dragging later checks its threshold against that point. Clicks are ignored while
        /// the open-file dialog is showing.
        /// </summary>
        private void marker_MouseDown(
            object _sender, MouseEventArgs _e)
        {
            if (state == Status.SHOWING_OPEN_FILE_DIALOG)
            {
                return;
            }
            SetDummyFocus();

            if (_e.Button == MouseButtons.Left)
            {
                int markerIdx = GetMarkerIdx((Control)_sender);
                UpdateMarkerSelected(true, markerIdx);
                UpdateDataGridViewMarkPointSelected(true, markerIdx);

                marker_mouseDownedPoint = Control.MousePosition;
            }
        }
        private void marker_MouseMove(
            object _sender, MouseEventArgs _e)
        {
            if (_e.Button == MouseButtons.Left)
            {
                // A drag starts only after the mouse moves more than 10 pixels horizontally from
                // the press point, so a plain click never moves the mark.
                if (!allowMarkerMove)
                {
                    Point mousePos = Control.MousePosition;
                    if (Math.Abs(marker_mouseDownedPoint.X - mousePos.X) > 10)
                    {
                        allowMarkerMove = true;
                    }
                }

                if (allowMarkerMove)
                {
                    // The mouse x is clamped to the draw range and scaled to time within the zoom
                    // window. Example: duration 60000, width 600, posX 150 gives 15000 plus the
                    // start, snapped by RoundToFrame.
                    Point mousePoint = Control.MousePosition;
                    Point ptSeekBarLocal = seekBar_L.PointToClient(mousePoint);
                    int posX = ptSeekBarLocal.X;
                    if (posX < 0)
                    {
                        posX = 0;
                    }
                    else if (posX > seekBar_L.GetDrawRangeWidth())
                    {
                        posX = seekBar_L.GetDrawRangeWidth();
                    }
                    double positionOnSeekBar = (double)seekBar_L_duration * posX;
                    int width = seekBar_L.GetDrawRangeWidth();
                    long movePos = player.RoundToFrame(
                        (long)(positionOnSeekBar / width + 0.5) + seekBar_L_startPos);

                    // The mark, its grid cell and every label position are updated. The three bars
                    // are then repainted at once so the drag shows without waiting for the message
                    // loop.
                    int markerIdx = GetMarkerIdx((Control)_sender);
                    UpdateMarkPoint(movePos, markerIdx);
                    UpdateDataViewMarkPoint(movePos, markerIdx);
                    UpdateMarker();
                    seekBar_mixedLR.Update();
                    seekBar_L.Update();
                    seekBar_R.Update();
                }
            }
        }
    }
}
