/*
 * Handles the form's timer ticks and the mouse, paint and resize events of its seek bars, and
 * turns pointer positions into playback times, zoom changes and marker edits. A left drag on a
 * seek bar is a sequence: MouseDown sets a MOVING_CURSOR_* state, MouseMove keeps it, and MouseUp
 * seeks the player and sets the state back to NONE. Most pointer handlers do nothing while the
 * state is SHOWING_OPEN_FILE_DIALOG. The handlers share form fields: magnification,
 * seekBar_L_startPos, seekBar_L_duration, the right-click reference points and base times, and the
 * marker lists. Key events from many controls go to ShortCutKey, and the menu items and label
 * buttons call the same actions.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Media;
using System.Xml.Serialization;
using FileSearcher;
using DDJProgressDlg;

namespace ZenraVo
{  
    public partial class Form1 : Form
    {
        #region フォームタイマー
        /// <summary>
        /// フォーム表示時非同期で実行する
        /// </summary>
        private void timer1_Tick (object sender, EventArgs e)
        {
            // All per-tick work happens in TimerProc; this handler only forwards the tick.
            TimerProc();
        }
        #endregion

        #region フォームタイマー(ピークレベルメーター)
        /// <summary>
        /// ピークレベルメーター矩形を
        /// プレイヤー管理クラスより取得したピーク値バッファから
        /// 非同期で描画する
        /// </summary>
        private void timer2_Tick (object sender, EventArgs e)
        {
            // Each tick redraws the peak meters from the player's peak buffer in
            // PeakLevelMeterTimerProc, separate from the background drawn by the meters' Paint
            // handlers.
            PeakLevelMeterTimerProc();
        }
        #endregion

        #region シークバー(音量調整)内ラベル::Paint
        private void label_volume_Paint (Object sender, PaintEventArgs e)
        {
            // The volume bar has no control of its own here; it draws onto the label's Graphics
            // through the label's Paint event.
            seekBar_volume.Paint(sender, e);
        }
        #endregion

        #region シークバー(音量調整)内ラベル::MouseDown
        private void label_volume_MouseDown (
            Object sender, MouseEventArgs e)
        {
            // Focus moves before the button check, so a click with any button runs SetDummyFocus.
            SetDummyFocus();
            if(e.Button == MouseButtons.Left)
            {
                // The volume is the click's x position as a fraction of the bar width; the float
                // cast keeps the division from being done in integers. A click at x = 150 on a 300
                // pixel bar sets the volume to 0.5.
                seekBar_volume.MouseDown(sender, e);
                // シークバー(音量調整)
                // 「左ボタンクリック」を適用
                player.SetVolume(
                    (float)e.Location.X /
                    seekBar_volume.Width()
                );
            }
        }
        #endregion

        #region シークバー(音量調整)内ラベル::MouseMove
        private void label_volume_MouseMove (
            Object sender, MouseEventArgs e)
        {
            if(e.Button == MouseButtons.Left)
            {
                // MouseMove acts only while the left button is held, so this is the drag part of
                // the MouseDown above, using the same x / width ratio.
                seekBar_volume.MouseMove(sender, e);
                // シークバー(音量調整)
                // 「左ボタンドラッグ」を適用
                player.SetVolume(
                    (float)e.Location.X /
                    seekBar_volume.Width()
                );
            }
        }
        #endregion

        #region シークバー(MixedLR)::Paint
        private void pictureBox_mixedLR_Paint (Object sender, PaintEventArgs e)
        {
            // Alpha 0x7F makes the marker frame about half transparent over the bar.
            Color frameColor = Color.FromArgb(0x7F, 0x3B, 0x54, 0x7D);
            // The zoom slider's offset and scale are read on every paint, so this bar has to be
            // repainted whenever that slider changes, which label_expandingRange_Paint does.
            seekBar_mixedLR.DrawMarker(
                sender,
                e,
                frameColor,
                seekBar_expandingRange.GetOffset(),
                (int)seekBar_expandingRange.GetScale()
            );
        }
        #endregion

        #region シークバー(MixedLR)::MouseDown
        private void pictureBox_mixedLR_MouseDown (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                SetDummyFocus();
                if(e.Button == MouseButtons.Left)
                {
                    // VBR files cannot be seeked by pointer; the notice is shown and no drag state
                    // is entered, so the matching MouseMove and MouseUp also do nothing because
                    // they check IsVBR again.
                    if(player.IsVBR())
                    {
                        FailureNoticeWindow("Not supported VBR file");
                    }
                    else
                    {
                        // The state is set before the bar handles the press, so other code that
                        // checks state sees the drag as already started.
                        SetState(Status.MOVING_CURSOR_MIXEDLR);
                        seekBar_mixedLR.MouseDown(sender, e);
                    }
                }
            }
        }
        #endregion

        #region シークバー(MixedLR)::MouseMove
        private void pictureBox_mixedLR_MouseMove (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG &&
               e.Button == MouseButtons.Left &&
               player.IsVBR() == false
            )
            {
                // The drag state is set again on every move, which also starts a drag if the press
                // happened while the state was something else.
                SetState(Status.MOVING_CURSOR_MIXEDLR);
                seekBar_mixedLR.MouseMove(sender, e);
            }
        }
        #endregion

        #region シークバー(MixedLR)::MouseUp
        private void pictureBox_mixedLR_MouseUp (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG &&
               e.Button == MouseButtons.Left &&
               player.IsVBR() == false
            )
            {
                // The x pixel maps to time as duration * x / width, rounded half up, then snapped
                // to a frame. With duration 180000, width 600 and x 150 the target is 180000 * 150
                // / 600 + 0.5 = 45000.5, truncated to 45000 before RoundToFrame.
                int x = e.Location.X;
                // A release outside the bar is clamped to 0 or to the width; x equal to the width
                // maps to the full duration, so the end of the file can be reached.
                if(x < 0)
                {
                    x = 0;
                }
                else if(x >= seekBar_mixedLR.Width())
                {
                    x = seekBar_mixedLR.Width();
                }
                // ファイル全体に対する再生位置
                double absoluteCursorPos =   
                    (double)player.GetDuration() *
                    x;
                // 上記を小数点で四捨五入した数。
                // ファイル全体に対して再生位置を指定
                player.Seek(player.RoundToFrame((long)(
                    (absoluteCursorPos /
                    seekBar_mixedLR.Width()) +
                    0.5
                )));
                /* 現在の再生時刻を
                画面左上に表示されるラベルへ描画 */
                long currentTime = player.GetCurrentTime();
                // The time is read back from the player instead of reusing the computed target,
                // because RoundToFrame and Seek can land on a slightly different position.
                DrawCurrentTimeText(currentTime);
                UpdatePictureBox(currentTime);
                // Returning to NONE ends the drag begun in MouseDown; until then the
                // MOVING_CURSOR_MIXEDLR state stays set.
                SetState(Status.NONE);
            }
        }
        #endregion

        #region シークバー(MixedLR)::SizeChanged
        private void pictureBox_mixedLR_SizeChanged(
            Object sender,
            EventArgs e)
        {
            // After a resize the cursor pixel would be stale, so the searching time is set again
            // from the player's position and the bar is redrawn at the new width.
            seekBar_mixedLR.SetSearchingTime(player.GetCurrentTime());
            seekBar_mixedLR.Refresh();
        }
        #endregion

        #region シークバー(拡大率)内ラベル::Paint
        private void label_expandingRange_Paint (Object sender, PaintEventArgs e)
        {
            // The overlay is drawn first; the refresh that follows is what keeps the MixedLR
            // marker in step with this slider.
            seekBar_expandingRange.PaintOverlay(sender, e);
            seekBar_mixedLR.Refresh(); // 縮尺率が引かれたとき、バーの状態を更新
        }
        #endregion

        #region シークバー(拡大率)内ラベル::MouseDown
        private void label_expandingRange_MouseDown (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                SetDummyFocus();
                if(e.Button == MouseButtons.Left)
                {
                    // The slider only tracks the press here; the waveform view is updated once, on
                    // MouseUp.
                    seekBar_expandingRange.MouseDown(sender, e);
                }
            }
        }
        #endregion

        #region シークバー(拡大率)内ラベル::MouseMove
        private void label_expandingRange_MouseMove (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG &&
               e.Button == MouseButtons.Left)
            {
                // Dragging moves the slider only; the waveform is not rebuilt during the drag.
                seekBar_expandingRange.MouseMove(sender, e);
            }
        }
        #endregion

        #region シークバー(拡大率)内ラベル::MouseUp
        private void label_expandingRange_MouseUp (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if(state != Status.SHOWING_OPEN_FILE_DIALOG &&
               e.Button == MouseButtons.Left)
            {
                // シークバー(上部固定Rシークバー)の
                // 描画基準位置
                long absoluteCursorPos;
                // (設計書参照)
                if(((int)seekBar_expandingRange.GetScale() <
                     Constant.ExpandingRange.Num.MAGNIFICATION_X1) &&
                   (seekBar_expandingRange.Width() -
                    seekBar_expandingRange.GetStartIndex()) == 1
                )
                {
                    // When the scale is below X1 and the start index sits on the last pixel (width
                    // - startIndex == 1), the full duration is used instead of the proportional
                    // value. With width 1200 and startIndex 1199, the formula below would give
                    // 1199/1200 of the duration.
                    absoluteCursorPos = player.GetDuration();
                }
                else
                {
                    long startIndex =
                        seekBar_expandingRange.GetStartIndex();
                    // Multiplication comes first in long arithmetic so the integer division loses
                    // only the remainder; 8,000,000 ms with startIndex 300 on a 1200 pixel
                    // slider gives 2,000,000.
                    absoluteCursorPos =   
                        player.GetDuration() *
                        startIndex /
                        seekBar_expandingRange.Width();
                }
                // (設計書参照)
                if(magnification >
                    Constant.ExpandingRange.Num.MAGNIFICATION_X1)
                {
                    // シークバー(L)に描画する
                    // 波形の基準位置へ
                    // データサイズファイル全体のうち
                    // absoluteCursorPosへ相当する点の
                    // データを読む。
                    UpdateBitmap(
                        UpdateBitmapOperationType.LeftEdge,
                        absoluteCursorPos // 再生時間
                    );
                    // Markers are positioned from the bitmap's current range, so they are updated
                    // only after UpdateBitmap has set the new left edge; at X1 neither is redrawn
                    // here.
                    UpdateMarker(); // マーカー更新
                }
            }
        }
        #endregion

        #region シークバー(拡大率)内ラベル::SizeChanged
        private void label_expandingRange_SizeChanged (
            Object sender, EventArgs e)
        {
            /* シークバー(拡大率)の
               矩形サイズが変更されるとき
               表示範囲をシークバー(L)の中心へ合わせるよう更新 */
            long startPos = seekBar_L_startPos;
            // With the view starting at 0 the slider is pushed to its left end; otherwise it is
            // centred on the middle of the visible range. With startPos 10000 and
            // seekBar_L_duration 4000 the centre is 4000 / 2 + 10000 = 12000.
            if(startPos == 0)
            {
                seekBar_expandingRange.SetLeftMax(0);
            }
            else
            {
                seekBar_expandingRange.SetCenter(
                    seekBar_L_duration / 2 + startPos
                );
            }
            // The slider is repainted after its range is set, so the overlay reflects the new
            // position.
            seekBar_expandingRange.Refresh(); // 縮尺率を描画
        }
        #endregion

        #region シークバー(L)::Paint
        /**********************************/
        /*
         * 「シークバー(L)」と
         * 「マーキング箇所を表示したシークバー(L)」の
         * 上に指定拡大率を描画
         */
        /**********************************/
        private void pictureBox_L_Paint (Object sender, PaintEventArgs e)
        {
            // Painting is done by the seekBar_L object on the picture box's Graphics.
            seekBar_L.Paint(sender, e);
        }
        #endregion

        #region シークバー(L)::MouseDown
        /**********************************/
        /*
         * 「シークバー(L)」と
         * 「マーキング箇所を表示したシークバー(L)」に対する左クリックは
         * それぞれ選曲位置を変更するコントロールl/rとする。
         */
        /**********************************/
        private void pictureBox_L_MouseDown (
            Object sender, MouseEventArgs e)
        {
            if (state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                // Focus moves for any button press while no file dialog is showing.
                SetDummyFocus();
                if (e.Button == MouseButtons.Left)
                {
                    // VBRだった場合は処理をしない
                    if (player.IsVBR())
                    {
                        FailureNoticeWindow("Not supported VBR file");
                    }
                    else
                    {
                        // Removing the context menu on a left press keeps the menu from appearing
                        // at the end of a seek drag; the right-button branch attaches it again.
                        SetState(Status.MOVING_CURSOR_L);
                        ((PictureBox)sender).ContextMenuStrip = null;
                        // The cursor is marked as searching before the press is handled, so the
                        // bar draws the moving cursor from the first event.
                        seekBar_L.SetSearchingFlag(true);
                        seekBar_L.MouseDown(sender, e);
                    }
                }
                else if (e.Button == MouseButtons.Right &&
                        state != Status.MOVING_CURSOR_L)
                {
                    // Control.MousePosition is in screen coordinates; GetCursorPos turns it into a
                    // point on the bar. The same point is kept as the start of a possible right
                    // drag in MouseMove.
                    pictureBox_L_mouseDownPoint = Control.MousePosition;
                    // The base time is the pixel's share of the visible duration, rounded half up,
                    // plus the view start. With x 200 on an 800 pixel bar, duration 40000 and
                    // start 100000: 200 * 40000 / 800 + 0.5 = 10000.5, giving 10000 + 100000 =
                    // 110000.
                    double absoluteCursorPos =
                       (double) seekBar_L.GetCursorPos(
                           pictureBox_L_mouseDownPoint)
                        .X * seekBar_L_duration;
                    // pictureBox_L_baseTime is the point the right-drag zoom centres on; attaching
                    // the menu here means it shows when the right button is released, unless a
                    // zoom step removes it.
                    pictureBox_L_baseTime =
                        (long) (absoluteCursorPos /
                                seekBar_L.Width() + 0.5) + seekBar_L_startPos;
                    ((PictureBox)sender).ContextMenuStrip = contextMenuStrip_L;
                }
            }
        }
        #endregion

        #region シークバー(L)::MouseMove
        /**********************************/
        /*
         * 「シークバー(L)」と
         * 「マーキング箇所を表示したシークバー(L)」に対する左クリックは
         * それぞれ選曲位置を変更するコントロールl/rとする。
         */
        /**********************************/
        private void pictureBox_L_MouseMove (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if (state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                // 左ドラッグでシーク
                if (e.Button == MouseButtons.Left)
                {
                    // VBRの場合は処理できない
                    if (player.IsVBR() == false)
                    {
                        // Seek dragging follows the same VBR rule as MouseDown, but without a
                        // notice on each move.
                        SetState(Status.MOVING_CURSOR_L);
                        seekBar_L.MouseMove(sender, e);
                    }
                }
                // 右ドラッグで波形表示拡大率と選曲位置を変更
                else if (e.Button == MouseButtons.Right &&
                         state != Status.MOVING_CURSOR_L &&
                         // 再生中は処理しない
                         player.IsPlaying() == false)
                {
                    // Zoom works in screen coordinates, matching the point saved in MouseDown, so
                    // the drag keeps working when the pointer leaves the bar.
                    Point mousePos = Control.MousePosition;
                    // ドラッグ開始点から何刻みか
                    int steps =
                        System.Math.Abs(
                            mousePos.Y - pictureBox_L_mouseDownPoint.Y) / 20;
                    // 拡大するかどうか
                    bool zoomIn =
                        (mousePos.Y - pictureBox_L_mouseDownPoint.Y < 0);
                    /* (設計書参照) */
                    int tempMagnification = magnification;
                    // Every 20 pixels of vertical travel is one step; moving up doubles the
                    // magnification per step and moving down halves it. A drag of 45 pixels up
                    // from x4 gives 2 steps, so x4 becomes x16.
                    if (zoomIn)
                    {
                        // The loop stops at X1024 even when steps remain, so the magnification
                        // never passes that upper limit.
                        for (int i = 0; i < steps &&
                                        magnification < Constant.ExpandingRange.Num.MAGNIFICATION_X1024; i++)
                        {
                            magnification *= 2;
                        }
                    }
                    else
                    {
                        // Halving stops at X1, the lower limit.
                        for (int i = 0;
                             i < steps &&
                             magnification > Constant.ExpandingRange.Num.MAGNIFICATION_X1;
                             i++)
                        {
                            magnification /= 2;
                        }
                    }
                    /* (設計書参照) */
                    if (magnification != tempMagnification)
                    {
                        // The waveform is rebuilt around the time captured at right MouseDown, so
                        // zooming keeps that spot in the middle. The reference Y below moves to
                        // the pointer only when the magnification changed, so moves shorter than
                        // 20 pixels add up until they reach a step.
                        UpdateBitmap(
                            UpdateBitmapOperationType.Center,
                            // 拡大率変更位置を波形として描画
                            pictureBox_L_baseTime);
                        // マーカーの再描画・更新
                        UpdateMarker();
                        // 拡大率表示を更新
                        label_magnification.Text =
                            "x" + magnification;
                        // The enlarge and reduce labels are enabled or disabled to match the
                        // limits, the same rule label_enlarge_Click and label_reduce_Click use, so
                        // the buttons never step past X1 or X1024.
                        if (zoomIn)
                        {
                            if (magnification ==
                                Constant.ExpandingRange.Num.MAGNIFICATION_X1024)
                            {
                                label_enlarge.Enabled = false;
                            }
                            label_reduce.Enabled = true;
                        }
                        else
                        {
                            if (magnification ==
                                Constant.ExpandingRange.Num.MAGNIFICATION_X1)
                            {
                                label_reduce.Enabled = false;
                            }
                            label_enlarge.Enabled = true;
                        }
                        // 次のイベント発生用位置を設定
                        pictureBox_L_mouseDownPoint.Y = mousePos.Y;
                        // 右クリックのメニュー表示をなくす
                        ((PictureBox)sender).ContextMenuStrip = null;
                    }
                }
            }
        }
        #endregion

        #region シークバー(L)::MouseUp
        private void pictureBox_L_MouseUp (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if (state != Status.SHOWING_OPEN_FILE_DIALOG &&
                e.Button == MouseButtons.Left &&
                player.IsVBR() == false
            )
            {
                // Same pixel-to-time mapping as the MixedLR bar, but over the visible window: with
                // width 800, duration 40000, start 100000 and x 400, the seek target is 20000 +
                // 100000 = 120000 before frame rounding.
                int x = e.Location.X;
                // x is clamped to [0, width], so a release past the right edge seeks to the end of
                // the visible window, not beyond it.
                if (x < 0)
                {
                    x = 0;
                }
                else if (x >= seekBar_L.Width())
                {
                    x = seekBar_L.Width();
                }
                // ファイル全体に対する再生位置
                double absoluteCursorPos =
                    seekBar_L_duration *
                    x;
                // 上記を小数点で四捨五入した数。
                // ファイル全体に対して再生位置を指定
                player.Seek(player.RoundToFrame((long)(
                                                     (absoluteCursorPos /
                                                      seekBar_L.Width()) +
                                                     0.5) + seekBar_L_startPos));
                // Reading the player's time after the seek keeps the label and picture boxes on
                // the frame-rounded position.
                long currentTime = player.GetCurrentTime();
                DrawCurrentTimeText(currentTime);
                UpdatePictureBox(currentTime);
                SetState(Status.NONE);
            }
        }
        #endregion

        #region シークバー(L)::SizeChanged
        private void pictureBox_L_SizeChanged (
            Object sender,
            EventArgs e)
        {
            /* 基点からのシーク位置を求める。 */
            long searchingTime =
                player.GetCurrentTime() - seekBar_L_startPos;
            // The cursor is drawn only when the playback position lies inside the visible window.
            // With start 100000, duration 40000 and current time 150000 the offset is 50000, which
            // is past 40000, so the flag is cleared.
            if (searchingTime >= 0 &&
                searchingTime <= seekBar_L_duration)
            {
                seekBar_L.SetSearchingFlag(true);
                seekBar_L.SetSearchingTime(searchingTime);
            }
            else
            {
                // With the flag false the bar does not draw a cursor for a position outside its
                // window.
                seekBar_L.SetSearchingFlag(false);
            }
            seekBar_L.Refresh();
            // Markers are repositioned after the refresh because their pixel positions depend on
            // the new width.
            UpdateMarker();
        }
        #endregion

        #region シークバー(R)::Paint
        /**********************************/
        /*
         * 「シークバー(R)」と
         * 「マーキング箇所を表示したシークバー(R)」の
         * 上に指定拡大率を描画
         */
        /**********************************/
        private void pictureBox_R_Paint (Object sender, PaintEventArgs e)
        {
            // The R bar draws itself through its own seekBar_R object.
            seekBar_R.Paint(sender, e);
        }
        #endregion

        #region シークバー(R)::MouseDown
        /**********************************/
        /*
         * 「シークバー(R)」と
         * 「マーキング箇所を表示したシークバー(R)」に対する左クリックは
         * それぞれ選曲位置を変更するコントロールl/rとする。
         */
        /**********************************/
        private void pictureBox_R_MouseDown (
            Object sender, MouseEventArgs e)
        {
            if (state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                SetDummyFocus();
                if (e.Button == MouseButtons.Left)
                {
                    // VBRだった場合は処理をしない
                    if (player.IsVBR())
                    {
                        FailureNoticeWindow("Not supported VBR file");
                    }
                    else
                    {
                        // The R bar mirrors the L handler, with its own MOVING_CURSOR_R state, so
                        // the L and R drags are told apart by state.
                        SetState(Status.MOVING_CURSOR_R);
                        ((PictureBox)sender).ContextMenuStrip = null;
                        seekBar_R.SetSearchingFlag(true);
                        seekBar_R.MouseDown(sender, e);
                    }
                }
                else if (e.Button == MouseButtons.Right &&
                        state != Status.MOVING_CURSOR_R)
                {
                    // The R bar maps pixels with seekBar_L_duration and seekBar_L_startPos, the
                    // same window as the L bar, and shares contextMenuStrip_L, so both bars cover
                    // one time range.
                    pictureBox_R_mouseDownPoint = Control.MousePosition;
                    double absoluteCursorPos =
                       (double) seekBar_R.GetCursorPos(
                           pictureBox_R_mouseDownPoint)
                        .X * seekBar_L_duration;
                    // pictureBox_R_baseTime is worked out as for L: x * duration / width rounded
                    // half up, plus the shared view start.
                    pictureBox_R_baseTime =
                        (long) (absoluteCursorPos /
                                seekBar_R.Width() + 0.5) + seekBar_L_startPos;
                    ((PictureBox)sender).ContextMenuStrip = contextMenuStrip_L;
                }
            }
        }
        #endregion

        #region シークバー(R)::MouseMove
        /**********************************/
        /*
         * 「シークバー(R)」と
         * 「マーキング箇所を表示したシークバー(R)」に対する左クリックは
         * それぞれ選曲位置を変更するコントロールl/rとする。
         */
        /**********************************/
        private void pictureBox_R_MouseMove (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if (state != Status.SHOWING_OPEN_FILE_DIALOG)
            {
                // 左ドラッグでシーク
                if (e.Button == MouseButtons.Left)
                {
                    // VBRの場合は処理できない
                    if (player.IsVBR() == false)
                    {
                        // Left drag on R seeks as on L, skipping VBR files without a notice.
                        SetState(Status.MOVING_CURSOR_R);
                        seekBar_R.MouseMove(sender, e);
                    }
                }
                // 右ドラッグで波形表示拡大率と選曲位置を変更
                else if (e.Button == MouseButtons.Right &&
                         state != Status.MOVING_CURSOR_R &&
                         // 再生中は処理しない
                         player.IsPlaying() == false)
                {
                    // The right-drag zoom on R uses the same 20 pixel steps and X1 to X1024 limits
                    // as on L, but measures from pictureBox_R_mouseDownPoint.
                    Point mousePos = Control.MousePosition;
                    // ドラッグ開始点から何刻みか
                    int steps =
                        System.Math.Abs(
                            mousePos.Y - pictureBox_R_mouseDownPoint.Y) / 20;
                    // 拡大するかどうか
                    bool zoomIn =
                        (mousePos.Y - pictureBox_R_mouseDownPoint.Y < 0);
                    /* (設計書参照) */
                    int tempMagnification = magnification;
                    if (zoomIn)
                    {
                        for (int i = 0; i < steps &&
                                        magnification < Constant.ExpandingRange.Num.MAGNIFICATION_X1024; i++)
                        {
                            magnification *= 2;
                        }
                    }
                    else
                    {
                        for (int i = 0;
                             i < steps &&
                             magnification > Constant.ExpandingRange.Num.MAGNIFICATION_X1;
                             i++)
                        {
                            magnification /= 2;
                        }
                    }
                    /* (設計書参照) */
                    if (magnification != tempMagnification)
                    {
                        // The zoom is centred on the R bar's base time, and the markers and limit
                        // labels are updated as in the L handler.
                        UpdateBitmap(
                            UpdateBitmapOperationType.Center,
                            // 拡大率変更位置を波形として描画
                            pictureBox_R_baseTime);
                        // マーカーの再描画・更新
                        UpdateMarker();
                        // 拡大率表示を更新
                        label_magnification.Text =
                            "x" + magnification;
                        if (zoomIn)
                        {
                            if (magnification ==
                                Constant.ExpandingRange.Num.MAGNIFICATION_X1024)
                            {
                                label_enlarge.Enabled = false;
                            }
                            label_reduce.Enabled = true;
                        }
                        else
                        {
                            if (magnification ==
                                Constant.ExpandingRange.Num.MAGNIFICATION_X1)
                            {
                                label_reduce.Enabled = false;
                            }
                            label_enlarge.Enabled = true;
                        }
                        // 次のイベント発生用位置を設定
                        pictureBox_R_mouseDownPoint.Y = mousePos.Y;
                        // 右クリックのメニュー表示をなくす
                        ((PictureBox)sender).ContextMenuStrip = null;
                    }
                }
            }
        }
        #endregion

        #region シークバー(R)::MouseUp
        private void pictureBox_R_MouseUp (
            Object sender, MouseEventArgs e)
        {
            // ファイルを開くダイアログ表示中は下記操作を無視
            if (state != Status.SHOWING_OPEN_FILE_DIALOG &&
                e.Button == MouseButtons.Left &&
                player.IsVBR() == false
            )
            {
                // Release position to time on R: clamp x to [0, width], then x *
                // seekBar_L_duration / width rounded half up, plus seekBar_L_startPos, snapped to
                // a frame.
                int x = e.Location.X;
                if (x < 0)
                {
                    x = 0;
                }
                else if (x >= seekBar_R.Width())
                {
                    x = seekBar_R.Width();
                }
                // ファイル全体に対する再生位置
                double absoluteCursorPos =
                    seekBar_L_duration *
                    x;
                // 上記を小数点で四捨五入した数。
                // ファイル全体に対して再生位置を指定
                player.Seek(player.RoundToFrame((long)(
                                                     (absoluteCursorPos /
                                                      seekBar_R.Width()) +
                                                     0.5) + seekBar_L_startPos));
                // The displayed time and picture boxes are updated from the player's actual
                // position, and the drag state is cleared.
                long currentTime = player.GetCurrentTime();
                DrawCurrentTimeText(currentTime);
                UpdatePictureBox(currentTime);
                SetState(Status.NONE);
            }
        }
        #endregion

        #region シークバー(R)::SizeChanged
        private void pictureBox_R_SizeChanged (
            Object sender,
            EventArgs e)
        {
            /* 基点からのシーク位置を求める。 */
            long searchingTime =
                player.GetCurrentTime() - seekBar_L_startPos;
            // Same visibility test as for L, using the shared window: the cursor shows only while
            // the current time falls within [startPos, startPos + duration].
            if (searchingTime >= 0 &&
                searchingTime <= seekBar_L_duration)
            {
                seekBar_R.SetSearchingFlag(true);
                seekBar_R.SetSearchingTime(searchingTime);
            }
            else
            {
                seekBar_R.SetSearchingFlag(false);
            }
            // The marker update after the refresh keeps marker positions matched to the resized
            // bar.
            seekBar_R.Refresh();
            UpdateMarker();
        }
        #endregion

        #region pictureBox_peakLevelMeter_L::Paint
        /// <summary>
        /// ピークレベルメーター(L)の背景を描画する
        /// </summary>
        private void pictureBox_peakLevelMeter_L_Paint (
            Object sender, 
            PaintEventArgs e
        ) {
            // Only the background is painted here; the level bars come from the timer2 tick.
            DrawPeakLevelMeterBG(sender, e);
        }
        #endregion

        #region pictureBox_peakLevelMeter_L::SizeChanged
        /// <summary>
        /// ピークレベルメーター(L)の背景が変更された場合は
        /// ピークレベルメーターと背景全体を再描画する
        /// </summary>
        private void pictureBox_peakLevelMeter_L_SizeChanged (
            Object sender, 
            EventArgs e
        ) {
            ((PictureBox)sender).Invalidate();
        }
        #endregion

        #region pictureBox_peakLevelMeter_R::Paint
        /// <summary>
        /// ピークレベルメーター(R)の背景を描画する
        /// </summary>
        private void pictureBox_peakLevelMeter_R_Paint (
            Object sender, 
            PaintEventArgs e
        ) {
            // The R meter uses the same background routine as L; the sender tells it which box to
            // paint.
            DrawPeakLevelMeterBG(sender, e);
        }
        #endregion

        #region pictureBox_peakLevelMeter_R::SizeChanged
        /// <summary>
        /// ピークレベルメーター(R)の背景が変更された場合は
        /// ピークレベルメーターと背景全体を再描画する
        /// </summary>
        private void pictureBox_peakLevelMeter_R_SizeChanged (
            Object sender, 
            EventArgs e
        ) {
            ((PictureBox)sender).Invalidate();
        }
        #endregion

        #region contextMenuStrip_L::Opened
        /// <summary>
        /// 右クリック後コンテキストメニューを展開した際、
        /// クリック位置を保持しておく
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void contextMenuStrip_L_Opened (
            Object sender, 
            EventArgs e
        )
        {
            // The menu-open position is saved because, by the time a menu item is clicked,
            // Control.MousePosition is over the menu and no longer over the bar.
            contextMenuStrip_L_openedPoint = Control.MousePosition;
        }
        #endregion

        #region addMarkerToolStripMenuItem::Click
        /// <summary>
        /// 該当位置へマーカーを登録後コンテキストメニューを抜ける
        /// </summary>
        private void addMarkerToolStripMenuItem_Click (
            Object sender, 
            EventArgs e
        )
        {
            // 描画位置が(原点から始まっている場合は)参照位置と一致する。
            Point markerPoint =
                seekBar_L.GetCursorPos(contextMenuStrip_L_openedPoint);
            // ファイル全体のうち、どの位置にマーキングしたか
            // 求めるのに使用(小数点以下でバイトアライン)
            double absoluteCursorPos =
                markerPoint.X * seekBar_L_duration;
            // 上記を小数点で四捨五入した数。
            // markPoint.Add()
            // にてbyte位置でマークポイントの配置される点を判別
            long pos =
                player.RoundToFrame(
                    (long)(
                        (absoluteCursorPos /
                        seekBar_L.Width()) +
                        0.5
                    ) + seekBar_L_startPos
                );
            // 再登録対象として未使用マーカーを参照
            int idx = GetRemovedMarkPointIdx();

            // DataGridView上での選択状態行を配列へ格納
            List<int> selectedIndexList = new List<int>();
            // The selected row indices are saved before the grid is unbound, because clearing
            // DataSource drops the selection.
            for (int i = 0;
                 i < dataGridView_markPoint.SelectedRows.Count; i++)
            {
                selectedIndexList.Add(
                    dataGridView_markPoint.SelectedRows[i].Index);
            }
            // The indices are sorted so the restore loop below can walk them with a single index
            // j.
            int[] selectedIndexArray = selectedIndexList.ToArray();
            selectedIndexList = null;
            // 昇順に並べる
            Array.Sort(selectedIndexArray);

            // 列幅を保存してからバインドを解除
            int idWidth = dataGridView_markPoint.Columns["ID"].Width;
            // Column widths are read by column name, and both columns must exist; they are passed
            // to AttatchDataGridViewMarkPoint so rebinding keeps the user's widths.
            int timeWidth = dataGridView_markPoint.Columns["Time(H:M:S.F)"].Width;
            // Unbinding lets the mark point data change without the grid reading it mid-update.
            dataGridView_markPoint.DataSource = null;

            // マーク数検査
            if (idx < 0)
            {
                // A negative idx means no freed slot can be reused, so a new mark point and a new
                // marker control are added.
                int posX;
                if (seekBar_L_duration > 0)
                {
                    // The marker's pixel offset is its time inside the window scaled to the bar
                    // width: width 800, pos 120000, start 100000 and duration 40000 give 800 *
                    // 20000 / 40000 = 400. A zero duration would divide by zero, so 0 is used
                    // instead.
                    posX = (int)(
                        seekBar_L.Width() *
                        (pos - seekBar_L_startPos) /
                        seekBar_L_duration);
                }
                else
                {
                    posX = 0;
                }
                Point pointInPictureBox_L = new Point(posX, 0);
                // The bar-relative point goes to screen coordinates and then to the client
                // coordinates of splitContainer3.Panel2, the container the marker control is added
                // to.
                Point screenPoint =
                    seekBar_L.GetTruePos(pointInPictureBox_L);
                Point truePoint =
                    splitContainer3.Panel2.PointToClient(screenPoint);
                // AddMarkPoint must run before the grid row is added, because the row's index is
                // taken as markPoint.Count - 1, the slot just appended.
                AddMarkPoint(pos);
                AddDataViewMarkPoint(pos, markPoint.Count - 1);
                AddMarker(splitContainer3.Panel2, truePoint);
                AddMarkerSelected(false);
            }
            // 未使用のマークポイントがあれば、
            // そのマーカーを再利用して再描画
            else
            {
                // A freed slot is reused: its stored position is overwritten, a grid row is added
                // for it, and its existing marker control is redrawn.
                UpdateMarkPoint(pos, idx); // markPointを更新
                AddDataViewMarkPoint(pos, idx); // DataGridViewに新規追加
                UpdateMarker(idx);
                // Adding stays enabled while a freed slot remains or the marker count is below
                // MAX_NUM_MARKERS.
                SetControlEnabled(
                    ControlType.AddMarker,
                    (GetRemovedMarkPointIdx() >= 0 ||
                     marker.Count < MAX_NUM_MARKERS
                        ? true
                        : false)
                );
                // After any add there is at least one mark point, so dividing on mark points is
                // enabled.
                SetControlEnabled(
                    ControlType.DivideOnMarkPoint,
                    true
                );
                UpdateMarkerSelected(false, idx);
            }

            // Rebinding restores the data source with the saved column widths before the selection
            // is put back.
            AttatchDataGridViewMarkPoint(idWidth, timeWidth);

            // Rows and sorted indices are walked together: with saved indices [1, 3] and five
            // rows, rows 1 and 3 are selected and rows 0, 2 and 4 are cleared.
            int j = 0;
            for (int i = 0; i < dataGridView_markPoint.Rows.Count; i++)
            {
                if ((j < selectedIndexArray.Length) &&
                    (i == selectedIndexArray[j]))
                {
                    dataGridView_markPoint.Rows[i].Selected = true;
                    j++;
                }
                else
                {
                    dataGridView_markPoint.Rows[i].Selected = false;
                }
            }

            // 一番したのデータがみえるように再描画
            dataGridView_markPoint.FirstDisplayedScrollingRowIndex =
                dataGridView_markPoint.Rows.Count - 1;
        }
        #endregion

        #region deleteMarkerToolStripMenuItem::Click
        /// <summary>
        /// マーカーを削除後コンテキストメニューを抜ける
        /// </summary>
        private void deleteMarkerToolStripMenuItem_Click (
            Object sender, 
            EventArgs e
        )
        {
            // 形状から対象インデックスを求める
            int idx = GetMarkerIdx(
                ((ContextMenuStrip)((ToolStripMenuItem)sender).Owner).
                    SourceControl
            );
            // 位置吹き飛ばしによりmarkPointの領域確保を表現。
            UpdateMarkPoint(-1L, idx);
            // The slot's position is set to -1 and its grid row removed, but the slot itself stays
            // in the list for reuse by a later add.
            RemoveDataViewMarkPoint(idx);
            // 未使用のマーカークリアと
            // シーク位置から最寄りのマーカー終点を探して描画
            UpdateMarker(idx);
            // 登録済マーカーの枠を白にし、
            // 選択状態を解除
            UpdateMarkerSelected(false, idx);
            // コントロール選択状態
            SetControlEnabled(
                ControlType.AddMarker,
                (GetRemovedMarkPointIdx() >= 0
                    ? true
                    : false)
            );
            // Dividing on mark points stays enabled only while at least one mark point is still
            // available.
            SetControlEnabled(
                ControlType.DivideOnMarkPoint,
                (GetAvailableMarkPointCount() > 0
                    ? true
                    : false)
            );
        }
        #endregion
        
        #region dataGridView_markPoint::KeyDown
        /// <summary>
        /// キー入力を判別して、
        /// DELETEキーをDataGridViewの状態を検査しながら判別し、
        /// 検査条件に準拠した場合はマーカー削除処理を実装。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_markPoint_KeyDown (
            Object sender,
            KeyEventArgs e
        ) {
            // ShortCutKey runs first; if it marks the key handled, the Delete handling below is
            // skipped.
            ShortCutKey(e);
            // マーカーリストに選択状態になっている行があることと、
            // マーカーリストに出力する行が1つはあることと、
            // DELETEキー押下までを検査
            if(!e.Handled &&
               dataGridView_markPoint.SelectedRows.Count > 0 &&
               e.KeyData == Keys.Delete
            )
            {
                DataGridView dataGridView =
                    (DataGridView)sender;
                // A grid with a single row deletes nothing.
                if(dataGridView.RowCount != 1)
                    // マーカーリスト中に
                    // 選択状態になっている行のID指定
                    // のArrayListに格納
                {
                    // Mark point indices are collected first and deleted afterwards, because
                    // removing grid rows changes SelectedRows while it is being read.
                    List<int> selectedIdxList = new List<int>();
                    for(int i = 0; i <
                                   dataGridView.SelectedRows.Count; i++)
                    {
                        // The new-row placeholder has no bound DataRowView, or one flagged IsNew,
                        // so it is skipped.
                        DataRowView dataRowView =
                            (DataRowView)dataGridView.SelectedRows[i].DataBoundItem;
                        if(dataRowView != null && !dataRowView.IsNew)
                        {
                            // IDs in the grid start at 1 and mark point indices at 0, so ID 3 is
                            // slot 2.
                            selectedIdxList.Add((int)dataRowView.Row["ID"] - 1);
                        }
                    }

                    // 指定マーカーを順に削除処理
                    // 削除対象無くなるまで実行
                    for(int i = 0; i < selectedIdxList.Count; i++)
                    {
                        // 位置吹き飛ばしによりmarkPointの領域確保を表現。
                        UpdateMarkPoint(-1L, selectedIdxList[i]);
                        RemoveDataViewMarkPoint(selectedIdxList[i]);
                        // 未使用のマーカークリアと
                        // シーク位置から最寄りのマーカー終点を探して描画
                        UpdateMarker(selectedIdxList[i]);
                        // 登録済マーカーの枠を白にし、
                        // 選択状態を解除
                        UpdateMarkerSelected(false, selectedIdxList[i]);
                        // コントロール選択状態
                        SetControlEnabled(
                            ControlType.AddMarker,
                            (GetRemovedMarkPointIdx() >= 0
                                ? true
                                : false)
                        );
                        SetControlEnabled(
                            ControlType.DivideOnMarkPoint,
                            (GetAvailableMarkPointCount() > 0
                                ? true
                                : false)
                        );
                    }
                }
            }
        }
        #endregion
        
        #region dataGridView_markPoint::CellClick
        /// <summary>
        /// ヘッダー(行先頭および点線枠上)以外のセルを
        /// クリックした場合はシークバーカーソルseekBar_L/seekBar_Rを
        /// 該当セルに相当する再生位置へ移動
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_markPoint_CellClick (
            Object sender,
            DataGridViewCellEventArgs e
        ) {
            // Row index -1 is the column header, so clicks on it are ignored.
            if(e.RowIndex >= 0)
            {
                DataGridView dataGridView =
                    (DataGridView)sender;
                // マーカーリストに選択状態にある行と、
                // markPointとの対応が
                // 次の検査で取れないと、再生位置が異なるので、検査を実行
                if(dataGridView.SelectedRows.Count != 0 &&
                   !dataGridView.SelectedRows[0].IsNewRow &&
                   !dataGridView.CurrentCell.IsInEditMode
                )
                {
                    // 選択状態になっている行のIDから
                    // マークポイントのインデックスを求める
                    int idx =
                        (int)((DataRowView)dataGridView.SelectedRows[0].
                              DataBoundItem).Row["ID"] - 1;
                    // When zoomed in, the waveform is first centred on the mark point so the
                    // cursor move lands inside the visible window; at X1 only the seek is done.
                    if(magnification > Constant.ExpandingRange.Num.MAGNIFICATION_X1)
                    {
                        UpdateBitmap(
                            UpdateBitmapOperationType.Center,
                            markPoint[idx]);
                    }
                    // The seek to the mark point runs between the bitmap rebuild and the marker
                    // update, so the markers are drawn against the rebuilt view.
                    SeekCursorToMarkerPos(idx);
                    if(magnification > Constant.ExpandingRange.Num.MAGNIFICATION_X1)
                    {
                        UpdateMarker();
                    }
                }
            }
        }
        #endregion

        #region dataGridView_markPoint::CellDoubleClick
        /// <summary>
        /// セルのダブルクリック時は何もしない
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGridView_markPoint_CellDoubleClick (
            Object sender,
            DataGridViewCellEventArgs e
        ) {
        }
        #endregion

        #region dataGridView_markPoint::EditingControlShowing
        /// <summary>
        /// DataGridViewのエディットコントロールの内容を変更
        /// </summary>
        private void dataGridView_markPoint_EditingControlShowing (
            Object sender,
            DataGridViewEditingControlShowingEventArgs e
        ) {
            // The cast assumes every edited cell uses a text box editor, since e.Control is used
            // as DataGridViewTextBoxEditingControl.
            DataGridView dataGridView =
                (DataGridView)sender;
            // 編集コントロールをDataGridViewTextBoxEditingControlにキャスト
            DataGridViewTextBoxEditingControl tb =
                (DataGridViewTextBoxEditingControl)e.Control;
            // KeyPressイベントハンドラを削除
            // しないと、同じハンドラが重複して追加される
            tb.KeyPress -= dataGridViewTextBox_markPoint_KeyPress;
            // 編集中のセルに応じてハンドラを切り替える
            if(dataGridView.CurrentCell.OwningColumn.Name == "Time(H:M:S.F)")
            {
                // キー入力に制限を設けるKeyPressイベントハンドラを追加
                tb.KeyPress +=
                    new KeyPressEventHandler(dataGridViewTextBox_markPoint_KeyPress);
                // ショートカットキーの無効化
                tb.ShortcutsEnabled = false;
            }
        }
        #endregion

        #region dataGridView_markPoint::CellFormatting
        /// <summary>
        /// DataGridViewで編集したとき、
        /// 表示形式を時分秒に修正する
        /// </summary>
        private void dataGridView_markPoint_CellFormatting (
            Object sender,
            DataGridViewCellFormattingEventArgs e
        ) {
            // Any non-empty value in the Time column is shown in the H:M:S.F layout, whatever form
            // it was typed in.
            DataGridView dataGridView =
                (DataGridView)sender;

            // Time(H:M:S.F)列の場合、
            // 時分秒形式で表示する
            if(e.ColumnIndex >= 0 &&
               e.Value != null &&
               dataGridView.Columns[e.ColumnIndex].Name == "Time(H:M:S.F)"
            )
            {
                string text =
                    e.Value.ToString();

                // Empty text is left as it is, and FormattingApplied is not set for it, so the
                // grid's default formatting applies.
                if(text != String.Empty)
                {
                    // `TimeSpan`に変換後、再度`String`に戻す。
                    TimeSpan time = ImprovedTimeSpanParse(text);

                    // FormattingApplied tells the grid the value is final, so it does not format
                    // it again.
                    e.Value = TimeSpanToHMSF(time);
                    e.FormattingApplied = true;
                }
            }
        }
        #endregion

        #region dataGridView_markPoint::CellParsing
        /// <summary>
        /// Parsingイベントを追加することで、
        /// "例) 1:34"と入力した後、
        /// マーカーリストのCellに"00:01:34.00"と表示するように
        /// DataGridView表示を変更する
        /// </summary>
        private void dataGridView_markPoint_CellParsing (
            Object sender,
            DataGridViewCellParsingEventArgs e
        ) {
            // Parsing is changed only for the Time column and only during an edit, so values set
            // from code are not parsed here.
            DataGridView dataGridView =
                (DataGridView)sender;

            // セル値切り替え
            if(dataGridView.Columns[e.ColumnIndex].Name == "Time(H:M:S.F)" &&
               dataGridView.CurrentCell.IsInEditMode
            )
            {
                /**** 時刻に変更 ****/
                TimeSpan time =
                    ImprovedTimeSpanParse((string)e.Value);
                // The typed text is stored in the same H:M:S.F layout that CellFormatting shows.
                e.Value = TimeSpanToHMSF(time);

                // ParsingAppliedプロパティの値を
                // trueに設定して、
                // 解析したことを知らせる
                e.ParsingApplied = true;
            }
        }
        #endregion

        #region BaseForm::DragEnter
        /// <summary>
        /// フォームへのドラッグ時の効果を設定する
        /// </summary>
        private void Form1_DragEnter(
            Object sender,
            DragEventArgs e
        ) {
            // Only file drops are accepted; any other data shows the no-drop cursor.
            if(e.Data.GetDataPresent(DataFormats.FileDrop))
                e.Effect = DragDropEffects.Move;
            else
                e.Effect = DragDropEffects.None;
        } 
        #endregion

        #region BaseForm::LocationChanged
        /// <summary>
        /// ウィンドウ状態が通常状態ならば、
        /// ウィンドウ左上端の位置を保存する
        /// </summary>
        private void Form1_LocationChanged (
            Object sender,
            EventArgs e
        )
        {
            // The location is saved only in the Normal state, so a minimized or maximized window
            // does not overwrite the last normal position.
            if(WindowState == FormWindowState.Normal)
            {
                lastFormLoc = Location;
            }
        }
        #endregion

        #region BaseForm::SizeChanged
        /// <summary>
        /// ウィンドウ状態が通常状態ならば、
        /// ウィンドウサイズを保存する
        /// </summary>
        private void Form1_SizeChanged (
            Object sender,
            EventArgs e
        )
        {
            if(WindowState == FormWindowState.Normal)
            {
                // As for the location, only normal-state sizes are kept, so maximizing does not
                // replace the saved size.
                lastFormSize = Size;
            }
        }
        #endregion

        #region 親 SplitContainer4::SizeChanged
        /// <summary>
        /// 親 SplitContainer4を縦幅一杯に表示
        /// </summary>
        private void splitContainer4_SizeChanged (
            Object sender,
            EventArgs e
        )
        {
            // For file type 1 the splitter is pinned at the full height after each resize;
            // WinForms limits SplitterDistance to its allowed range, so Panel2 is kept as small as
            // it can be.
            if(player.GetFileType() == 1)
            {
                SplitContainer splitContainer = (SplitContainer)sender;
                splitContainer.SplitterDistance = splitContainer.Size.Height;
            }
        }
        #endregion

        #region 親 SplitContainer4::SplitterMoving
        /// <summary>
        /// SplitContainerの
        /// SplitterPanel1.Height == 0 
        /// と言う状態を回避する
        /// </summary>
        private void splitContainer4_SplitterMoving (
            Object sender,
            SplitterCancelEventArgs e
        )
        {
            // Each splitter move for file type 1 snaps the distance back to the full height.
            if(player.GetFileType() == 1)
            {
                SplitContainer splitContainer = (SplitContainer)sender;
                splitContainer.SplitterDistance = splitContainer.Size.Height;
            }
        }
        #endregion
        #region 親 SplitContainer4::SplitterMoved
        /// <summary>
        /// SplitContainer::SplitterDistanceを取得しておいて、
        /// その値を状態変数へ格納する
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void splitContainer1_SplitterMoved (
            Object sender,
            SplitterEventArgs e
        )
        {
            // The first three splitter distances are stored as absolute pixels.
            lastSplitterDistance0 =
                ((SplitContainer)sender).SplitterDistance;
        }
        private void splitContainer2_SplitterMoved (
            Object sender,
            SplitterEventArgs e
        )
        {
            lastSplitterDistance1 =
                ((SplitContainer)sender).SplitterDistance;
        }
        private void splitContainer3_SplitterMoved (
            Object sender,
            SplitterEventArgs e
        )
        {
            lastSplitterDistance2 =
                ((SplitContainer)sender).SplitterDistance;
        }
        private void splitContainer4_SplitterMoved (
            Object sender,
            SplitterEventArgs e
        )
        {
            // For file types other than 1 the distance is stored as a fraction of the height, so
            // 300 pixels of a 600 pixel container is kept as 0.5; for type 1 the pinned value is
            // not stored and the earlier fraction stays.
            if(player.GetFileType() != 1)
            {
                SplitContainer splitContainer = (SplitContainer)sender;
                lastSplitterDistance3 =
                    (float)splitContainer.SplitterDistance / splitContainer.Height;
            }
        }
        #endregion

        #region dataGridView_markPoint::PreviewKeyDown
        /// <summary>
        /// キー入力遷移を定義
        /// </summary>
        private void dataGridView_markPoint_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            // Key routing to ShortCutKey from each focusable control makes the shortcuts work
            // whichever control has focus.
            ShortCutKey(e);
        }
        #endregion

        #region textBox_directoryName::PreviewKeyDown
        /// <summary>
        /// キー入力遷移を定義
        /// </summary>
        private void textBox_directoryName_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            // The directory text box forwards its keys to the same shortcut handler.
            ShortCutKey(e);
        }
        #endregion

        #region dataGridView_fileList::PreviewKeyDown
        /// <summary>
        /// キー入力遷移を定義
        /// </summary>
        private void dataGridView_fileList_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            // PreviewKeyDown runs before the grid handles the key itself.
            ShortCutKey(e);
        }
        #endregion

        #region button_dummy::PreviewKeyDown
        /// <summary>
        /// キー入力遷移を定義
        /// </summary>
        private void button_dummy_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            // The dummy button is where SetDummyFocus sends focus, so its keys must reach
            // ShortCutKey as well.
            ShortCutKey(e);
        }
        #endregion

        #region dataGridView_fileList::KeyDown
        private void dataGridView_fileList_KeyDown (
            Object sender,
            KeyEventArgs e
        )
        {
            // The file list also sends its KeyDown to ShortCutKey, so a key reaches it from both
            // its PreviewKeyDown and its KeyDown.
            ShortCutKey(e);
        }
        #endregion

        #region splitContainer1::PreviewKeyDown
        /// <summary>
        /// splitContainer1内に
        /// 既存コントロールがあるため、
        /// キー入力遷移を定義
        /// </summary>
        private void splitContainer1_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            // The split containers forward keys for the same reason as the other controls.
            ShortCutKey(e);
        }
        #endregion

        #region splitContainer2::PreviewKeyDown
        /// <summary>
        /// splitContainer2内に
        /// 既存コントロールがあるため、
        /// キー入力遷移を定義
        /// </summary>
        private void splitContainer2_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            ShortCutKey(e);
        }
        #endregion

        #region splitContainer3::PreviewKeyDown
        /// <summary>
        /// splitContainer3内に
        /// 既存コントロールがあるため、
        /// キー入力遷移を定義
        /// </summary>
        private void splitContainer3_PreviewKeyDown (
            Object sender,
            PreviewKeyDownEventArgs e
        )
        {
            ShortCutKey(e);
        }
        #endregion

        #region メニュー
        #region FileMenu::Save::Click
        private void saveToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            // Menu items call the same actions as the label buttons, but without moving focus
            // first.
            Save(null);
        }
        #endregion

        #region FileMenu::SaveAs::Click
        private void saveAsToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            SaveAs();
        }
        #endregion

        #region FileMenu::DivideByMarkpoints::Click
        private void divideByEachMarksToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            // Dividing on all mark points and dividing at the cursor are separate actions.
            DivideOnMarkPoint();
        }
        #endregion

        #region FileMenu::DivideByCurrentTime::Click
        private void divideByPlayingPositionToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            DivideOnCursor();
        }
        #endregion

        #region FileMenu::Combine::Click
        private void combineToolStripMenuItem_Click (
            Object sender, 
            EventArgs e
        )
        {
            // Combine is shared with label_combine_Click.
            Combine();
        }
        #endregion

        #region FileMenu::Exit::Click
        private void exitToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            Exit();
        }
        #endregion

        #region FileMenu::AddMark::Click
        private void addMarkToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            UserAddMark();
        }
        #endregion

        #region FileMenu::DeleteMark::Click
        private void deleteMarkToolStripMenuItem_Click (
            Object sender, 
            EventArgs e
        )
        {
            UserDeleteMark();
        }
        #endregion

        #region VerInfoMenu::VersonInfo::Click_
        /// <summary>
        /// バージョン情報メニューをクリックした場合は
        /// バージョン情報ダイアログを表示
        /// </summary>
        private void versionInfoToolStripMenuItem_Click (
            Object sender,
            EventArgs e
        )
        {
            // The version window is only shown; nothing on the form changes.
            VerInfoNoticeWindow();
        }
        #endregion
        #endregion メニュー

        #region ダミーボタン
        #region ファイル保存
        private void label_save_Click (
            Object sender,
            EventArgs e
        )
        {
            // Each label button moves focus before running its action, unlike the matching menu
            // item.
            SetDummyFocus();
            Save(null);
        }
        #endregion

        #region ファイルリスト保存
        private void label_saveAs_Click (
            Object sender,
            EventArgs e
        )
        {
            SetDummyFocus();
            SaveAs();
        }
        #endregion


        #region マーク追加
        private void label_mark_Click (
            Object sender,
            EventArgs e
        )
        {
            SetDummyFocus();
            // Adding a mark from the button goes through UserAddMark, not through the context menu
            // path above.
            UserAddMark();
        }
        #endregion

        #region マーク削除
        private void label_deleteMark_Click (
            Object sender, 
            EventArgs e
        )
        {
            SetDummyFocus();
            UserDeleteMark();
        }
        #endregion

        #region ファイル分割(カーソル位置)
        private void label_divide_Click (
            Object sender,
            EventArgs e
        )
        {
            SetDummyFocus();
            DivideOnCursor();
        }
        #endregion

        #region ファイル統合
        private void label_combine_Click (
            Object sender, 
            EventArgs e
        )
        {
            SetDummyFocus();
            Combine();
        }
        #endregion

        #region 再生状態変更(停止)
        private void label_stop_Click (
            Object sender, 
            EventArgs e
        )
        {
            SetDummyFocus();
            Stop();
        }
        #endregion

        #region 再生状態変更(中断)
        private void label_pause_Click (
            Object sender, 
            EventArgs e
        )
        {
            SetDummyFocus();
            Pause();
        }
        #endregion

        #region 再生状態変更(再生)
        private void label_play_Click (Object sender, EventArgs e)
        {
            SetDummyFocus();
            Play();
        }
        #endregion

        #region 音量調整
        private void label_mute_Click(Object sender, EventArgs e){
            SetDummyFocus();
            // The mute label's look and the volume bar's pushed state are flipped together, so the
            // two always show the same mute state.
            labelButton_mute.SetAlternate(!labelButton_mute.GetAlternate());
            // The new reverse state is the opposite of IsPushed read just before, and IsPushed is
            // read again below to choose the branch.
            seekBar_volume.SetReverseState(!seekBar_volume.IsPushed());
            seekBar_volume.Refresh();
            //  シークバー(音量調整)(音量処理呼び出し)
            if (seekBar_volume.IsPushed()) {
                // 音量をミュート状態の当初へ変化
                player.SetVolume(oldVolume);
            } else {
                // The current volume is saved before it is set to 0, so the next toggle can
                // restore it; swapping these two lines would lose the volume.
                oldVolume = player.GetVolume();
                // 音量をミュート状態へ変化
                player.SetVolume(0.0f);
            }
        }
        #endregion

        #region 指定拡大率:除算
        /// <summary>
        /// ダミーボタンを用いてMagnificationを変更する
        /// </summary>
        private void label_reduce_Click (Object sender, EventArgs e)
        {
            // Halving has no lower check here; it depends on label_reduce being disabled at X1, as
            // set below and in the right-drag handlers.
            SetDummyFocus();
            // 指定拡大率:除算
            magnification /= 2;
            // The view is rebuilt keeping seekBar_L_startPos as its left edge, unlike the
            // right-drag zoom, which keeps the right-click time in the centre.
            UpdateBitmap(
                UpdateBitmapOperationType.LeftEdge,
                seekBar_L_startPos
            );
            UpdateMarker();
            label_magnification.Text = "x" + magnification;
            // Reaching X1 disables further reduction, and any reduction makes enlarging possible
            // again.
            if (magnification ==
                Constant.ExpandingRange.Num.MAGNIFICATION_X1) {
                label_reduce.Enabled = false;
            }
            label_enlarge.Enabled = true;
        }
        #endregion

        #region 指定拡大率:乗算
        /// <summary>
        /// ダミーボタンを用いてMagnificationを変更する
        /// </summary>
        private void label_enlarge_Click (Object sender, EventArgs e)
        {
            // Doubling has no upper check here; it depends on label_enlarge being disabled at
            // X1024.
            SetDummyFocus();
            // 指定拡大率:乗算
            magnification *= 2;
            // The left edge stays at seekBar_L_startPos, so the view grows to the right of the
            // current start.
            UpdateBitmap(
                UpdateBitmapOperationType.LeftEdge,
                seekBar_L_startPos
            );
            UpdateMarker();
            label_magnification.Text = "x" + magnification;
            // Reaching X1024 disables enlarging, and any enlargement enables reducing again.
            if (magnification ==
                Constant.ExpandingRange.Num.MAGNIFICATION_X1024) {
                label_enlarge.Enabled = false;
            }
            label_reduce.Enabled = true;
        }
        #endregion
        #endregion ダミーボタン
    } // partial
} // namespace
