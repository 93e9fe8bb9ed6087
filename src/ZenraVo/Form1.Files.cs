using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DDJProgressDlg;

namespace ZenraVo
{
	public partial class Form1
	{
		// files found by the last search of the file list's folder
		List<FileInfo> searchResult;

		#region Open / close / save

		// Opens a file: changed marks of the open one are saved first when the user says so, and
		// the file opens once that save has finished (AutoOpen).
		bool Open(string _filename)
		{
			if (IsSaveNeeded())
			{
				switch (SaveConfirmationWindow())
				{
				case DialogResult.Yes:
					autoOpenFilename = _filename;
					progressCallbackOperationType = (int)ProgressCallbackOperationType.OPENAS;
					return Save(null);
				case DialogResult.Cancel:
					return false;
				}
			}
			progressCallbackOperationType = 0;
			CloseFile();

			ShowProgressDialog("Open");
			acceptingWindowMessage = false;
			if (!player.Open(_filename, pictureBox_L.Width, pictureBox_L.Height))
			{
				CloseProgressProc();
				acceptingWindowMessage = true;
				FailureNoticeWindow("Unable to open the file.\n" + _filename);
				return false;
			}

			// file information
			FileInfo info = new FileInfo(_filename);
			label_filename.Text = player.GetOpenFileOnly();
			label_musicIcon.Image = bitmap_musicIcon;
			label_type2.Text = player.GetSourceFormat() == AudioFormat.WAVE ? "WAVE" : "MP3";
			label_bitRate2.Text = player.GetAverageBitrate() + "kbps";
			label_samplesPerSec2.Text = GetSampleRateString(player.GetSampleRateValue()) + "kHz";
			label_duration2.Text = TimeSpanToHMSF(TimeSpan.FromMilliseconds(player.GetDuration()));
			label_recordedTime2.Text = info.LastWriteTime.ToString();
			label_fileLength2.Text = GetFileLengthString(info.Length) + "MB";

			// the whole file at x1
			long duration = player.GetDuration();
			seekBar_L_endPos = duration;
			seekBar_L_duration = duration;
			seekBar_mixedLR.SetPosition(duration);
			seekBar_L.SetPosition(duration);
			seekBar_R.SetPosition(duration);
			seekBar_expandingRange.SetZoomFactor(magnification);
			seekBar_expandingRange.SetPosition(duration);
			seekBar_expandingRange.SetLeftMax(0);
			InitSplitContainer3and4();
			splitContainer4_SizeChanged(splitContainer4, EventArgs.Empty);

			loadMarkPointSucceeded = LoadMarkPoint(_filename);

			SetFileControlsEnabled(true);
			SetControlEnabled(ControlType.DivideOnCursor, loadMarkPointSucceeded);
			SetControlEnabled(ControlType.Combine, loadMarkPointSucceeded);
			label_reduce.Enabled = false;

			// the list follows when the load has finished (ProgressCallbackProc)
			textBox_directoryName.Text = info.DirectoryName;
			UpdatePictureBox(0);
			return true;
		}

		// Closes the file (not the window), asking first about changed marks: Yes saves and closes
		// once the save has finished (AutoClose), Cancel keeps the file open.
		new bool Close()
		{
			if (IsSaveNeeded())
			{
				switch (SaveConfirmationWindow())
				{
				case DialogResult.Yes:
					progressCallbackOperationType = (int)ProgressCallbackOperationType.CLOSE;
					return Save(null);
				case DialogResult.Cancel:
					return false;
				}
			}
			CloseFile();
			return true;
		}

		void CloseFile()
		{
			// a load cut short reports no end, so its dialog ends here as that end would end it
			bool loading = player.IsReadThreadAlive() || player.IsBufferThreadAlive();
			Stop();
			player.Close();
			if (loading)
			{
				CloseProgressProc();
				acceptingWindowMessage = true;
			}

			// marks, markers and the mark list
			for (int i = 0; i < marker.Count; i++)
			{
				splitContainer3.Panel2.Controls.Remove(marker[i]);
				marker[i].Dispose();
			}
			marker.Clear();
			markerSelected.Clear();
			markPoint.Clear();
			oldMarkPoint = null;
			dataViewMarkPoint.Table.Rows.Clear();
			seekBar_mixedLR.SetValues(markPoint.ToArray());
			seekBar_mixedLR.SetFlags(markerSelected.ToArray());

			// waveforms
			seekBar_mixedLR.SetWaveBitmap(null);
			seekBar_L.SetWaveBitmap(null);
			seekBar_R.SetWaveBitmap(null);
			foreach (Bitmap bitmap in new Bitmap[] { bitmap_mixedLR, bitmap_L, bitmap_R })
			{
				if (bitmap != null) bitmap.Dispose();
			}
			bitmap_mixedLR = null;
			bitmap_L = null;
			bitmap_R = null;
			seekBar_mixedLR.SetPosition(0);
			seekBar_L.SetPosition(0);
			seekBar_R.SetPosition(0);
			seekBar_expandingRange.SetPosition(0);
			seekBar_L_startPos = 0;
			seekBar_L_endPos = 0;
			seekBar_L_duration = 0;
			magnification = MIN_MAGNIFICATION;
			label_magnification.Text = "x" + magnification;

			// file information
			foreach (Label label in new Label[] { label_filename, label_type2, label_bitRate2, label_samplesPerSec2, label_duration2, label_recordedTime2, label_fileLength2 })
			{
				label.Text = "";
			}
			label_musicIcon.Image = null;
			label_statusIcon.Image = null;

			loadMarkPointSucceeded = false;
			SetFileControlsEnabled(false);
			DrawCurrentTimeText(0);
			Refresh();
		}

		// The controls that work on an open file.
		void SetFileControlsEnabled(bool _enabled)
		{
			closeToolStripMenuItem.Enabled = _enabled;
			saveAsToolStripMenuItem.Enabled = _enabled;
			label_saveAs.Enabled = _enabled;
			label_play.Enabled = _enabled;
			label_rewind.Enabled = _enabled;
			label_forward.Enabled = _enabled;
			pictureBox_mixedLR.Enabled = _enabled;
			label_expandingRange.Enabled = _enabled;
			pictureBox_L.Enabled = _enabled;
			pictureBox_R.Enabled = _enabled;
			if (!_enabled)
			{
				SetControlEnabled(ControlType.Save, false);
				SetControlEnabled(ControlType.Combine, false);
				SetControlEnabled(ControlType.AddMarker, false);
				SetControlEnabled(ControlType.DeleteMarker, false);
				SetControlEnabled(ControlType.DivideOnMarkPoint, false);
				SetControlEnabled(ControlType.DivideOnCursor, false);
				label_stop.Enabled = false;
				label_pause.Enabled = false;
				label_enlarge.Enabled = false;
				label_reduce.Enabled = false;
			}
		}

		// Save(null) writes the marks into the open file's tag; Save(name) writes a copy with the
		// marks there (Save As). The player reports the end through ProgressCallbackProc.
		bool Save(string _filename)
		{
			if (!player.IsReadOnly())
			{
				return false;
			}
			if (_filename == null)
			{
				progressCallbackOperationType |= (int)ProgressCallbackOperationType.SAVE;
			}
			return StartEdit("Save", player.Save(_filename, markPoint.ToArray()));
		}

		// Deletes every mark, then saves the file over itself without marks.
		bool Combine()
		{
			if (!player.IsReadOnly())
			{
				return false;
			}
			for (int i = 0; i < markPoint.Count; i++)
			{
				if (markPoint[i] >= 0)
				{
					UpdateMarkPoint(-1, i);
					RemoveDataViewMarkPoint(i);
					UpdateMarker(i);
					UpdateMarkerSelected(false, i);
				}
			}
			SetControlEnabled(ControlType.AddMarker, true);
			SetControlEnabled(ControlType.DivideOnMarkPoint, false);
			progressCallbackOperationType |= (int)ProgressCallbackOperationType.SAVE;
			return StartEdit("Combine", player.Combine());
		}

		// Writes one file per piece beside the open one; _marks[i] are the marks of piece i.
		bool Divide(List<long> _cutPoints, long[][] _marks)
		{
			return StartEdit("Divide", player.Divide(_cutPoints, _marks));
		}

		// Shows the progress dialog of a write the player has just started; the dialog closes, and
		// window messages come back, in ProgressCallbackProc.
		bool StartEdit(string _title, bool _started)
		{
			if (!_started)
			{
				progressCallbackOperationType = 0;
				return false;
			}
			acceptingWindowMessage = false;
			ShowProgressDialog(_title);
			return true;
		}

		void ShowProgressDialog(string _title)
		{
			if (prgrsDlg != null)
			{
				prgrsDlg.Dispose();
			}
			prgrsDlg = new ProgressDlg(_title, ProgressDlg_cancelBtn_Click);
			prgrsDlg.Show(this);
		}

		#endregion

		#region Waveform

		// Draws the L and R waveforms of the zoomed span: from _pos (LeftEdge) or around it
		// (Center), kept inside the file.
		void UpdateBitmap(UpdateBitmapOperationType _type, long _pos)
		{
			long duration = player.GetDuration();
			if (duration <= 0)
			{
				return;
			}
			seekBar_L_duration = Math.Max(duration / magnification, 1);
			long start = (_type == UpdateBitmapOperationType.Center) ? _pos - seekBar_L_duration / 2 : _pos;
			start = Math.Max(0, Math.Min(start, duration - seekBar_L_duration));
			seekBar_L_startPos = start;
			seekBar_L_endPos = start + seekBar_L_duration;
			seekBar_L.SetPosition(seekBar_L_duration);
			seekBar_R.SetPosition(seekBar_L_duration);
			seekBar_expandingRange.SetZoomFactor(magnification);
			seekBar_expandingRange.SetPosition(duration);
			seekBar_expandingRange.SetLeftMax(start);
			player.DrawWaveRange(seekBar_L_startPos, seekBar_L_endPos);
			seekBar_expandingRange.Refresh();
			seekBar_mixedLR.Refresh();
		}

		#endregion

		#region File list

		// Lists the .wav and .mp3 files of _folder; SearcherCallbackProc fills the list.
		void UpdateDataViewFileList(string _folder, SearcherCallbackOperationType _type)
		{
			searcherCallbackOperationType = _type;
			searcher.Search(_folder, delegate(List<FileInfo> _files)
			{
				// one fill at a time, should two searches end together
				lock (dataViewFileList)
				{
					searchResult = _files;
					searcherCallback();
				}
			});
		}

		// Runs on the searcher's thread: the list is filled while the grid is detached, then the
		// selection is kept (the same file), or after a delete moves to the row below. The grid is
		// changed through the form's Invoke, since the grid may have no handle of its own yet.
		void SearcherCallbackProc()
		{
			try
			{
				int selectedIdx = -1;
				string selectedName = null;
				if (dataGridView_fileList.SelectedRows.Count > 0)
				{
					selectedIdx = dataGridView_fileList.SelectedRows[0].Index;
					selectedName = (string)dataGridView_fileList.SelectedRows[0].Cells["FileName"].Value;
				}
				int width0 = dataGridView_fileList.Columns["FileName"].Width;
				int width1 = dataGridView_fileList.Columns["RecordedTime"].Width;
				int width2 = dataGridView_fileList.Columns["Size(MB)"].Width;
				Invoke(new SetDataGridViewFileListDataSource(SetDataGridViewFileListDataSourceProc), null, width0, width1, width2);

				DataTable table = dataViewFileList.Table;
				table.Rows.Clear();
				int rowIdx = -1;
				foreach (FileInfo file in searchResult)
				{
					table.Rows.Add(file.Name, file.LastWriteTime, file.Length / 1048576.0);
					if (file.Name == selectedName)
					{
						rowIdx = table.Rows.Count - 1;
					}
				}
				Invoke(new SetDataGridViewFileListDataSource(SetDataGridViewFileListDataSourceProc), dataViewFileList, width0, width1, width2);

				if (searcherCallbackOperationType == SearcherCallbackOperationType.DELETE)
				{
					rowIdx = Math.Min(selectedIdx, dataGridView_fileList.Rows.Count - 1);
				}
				for (int i = 0; i < dataGridView_fileList.Rows.Count; i++)
				{
					foreach (DataGridViewCell cell in dataGridView_fileList.Rows[i].Cells)
					{
						if (cell.Selected != (i == rowIdx))
						{
							Invoke(new SetDataGridViewFileListCellSelected(SetDataGridViewFileListCellSelectedProc), cell, i == rowIdx);
						}
					}
				}
				if (rowIdx >= 0)
				{
					Invoke(new SetDataGridViewFileListFirstDisplayedScrollingRowIndex(SetDataGridViewFileListFirstDisplayedScrollingRowIndexProc), rowIdx);
				}
				UpdateDeleteUIEnabledOnOtherThread();
			}
			catch (Exception)
			{
				// the window was closed while the search ran
			}
		}

		#endregion

		#region Bitmaps

		void LoadIconBitmap()
		{
			bitmap_musicIcon = (Bitmap)imageList_icon.Images[0];
			bitmap_playIcon = (Bitmap)imageList_icon.Images[1];
			bitmap_pauseIcon = (Bitmap)imageList_icon.Images[2];
		}

		void LoadVolumeBitmap()
		{
			bitmap_volume = (Bitmap)imageList_volumeBar.Images[0];
		}

		void LoadMarkerBitmap()
		{
			bitmap_marker = (Bitmap)imageList_marker.Images[0];
			bitmap_selectedMarker = (Bitmap)imageList_marker.Images[1];
			AnalyzeMarkerTagBitmap();
		}

		#endregion

		#region Settings

		// Writes the window's place, size, splitters, folder, volume and column widths to
		// Params.conf.
		void TermControlLayout()
		{
			if (config == null)
			{
				return;
			}
			ConfigData confData = (ConfigData)config.GenericSettingsObject;
			confData.MainWndState = WindowState;
			confData.MainWndLocation = lastFormLoc;
			confData.MainWndSize = lastFormSize;
			confData.SplitterDistance0 = lastSplitterDistance0;
			confData.SplitterDistance1 = lastSplitterDistance1;
			confData.SplitterDistance2 = lastSplitterDistance2;
			confData.SplitterDistance3 = lastSplitterDistance3;
			confData.DirectoryName = textBox_directoryName.Text;
			confData.Volume = seekBar_volume.IsPushed() ? player.GetVolume() : oldVolume;
			if (dataGridView_markPoint.Columns.Contains("ID"))
			{
				confData.MarkPointWidth0 = dataGridView_markPoint.Columns["ID"].Width;
				confData.MarkPointWidth1 = dataGridView_markPoint.Columns["Time(H:M:S.F)"].Width;
			}
			if (dataGridView_fileList.Columns.Contains("FileName"))
			{
				confData.FileListWidth0 = dataGridView_fileList.Columns["FileName"].Width;
				confData.FileListWidth1 = dataGridView_fileList.Columns["RecordedTime"].Width;
				confData.FileListWidth2 = dataGridView_fileList.Columns["Size(MB)"].Width;
			}
			try
			{
				config.SaveGeneric();
			}
			catch (Exception)
			{
			}
		}

		#endregion

		#region Old marks

		// Asks for an old mark file and writes its marks into the open file's tag; the file is
		// opened again when that is done, so the marks show.
		void ImportOldMark()
		{
			OpenFileDialog dialog = new OpenFileDialog();
			dialog.InitialDirectory = textBox_directoryName.Text;
			dialog.Filter = "Mark files (*.edl;*.txt)|*.edl;*.txt|All files (*.*)|*.*";
			dialog.Title = "Import Old Mark";
			if (dialog.ShowDialog() == DialogResult.OK)
			{
				if (importPrgrsDlg != null)
				{
					importPrgrsDlg.Dispose();
				}
				importPrgrsDlg = new ProgressDlg("Import Old Mark", ImportProgressDlg_cancelBtn_Click);
				importPrgrsDlg.Show(this);
				acceptingWindowMessage = false;
				markImporter.Import(dialog.FileName, player.GetSourcePath(), importProgressCallback + new ProgressCallback(ImportedMarksProc));
			}
			dialog.Dispose();
		}

		void ImportedMarksProc(int _percentage, bool _isFinish)
		{
			if (_isFinish && _percentage > 0)
			{
				// the marks shown are replaced by the imported ones, so nothing is left to save
				oldMarkPoint = null;
				Open(player.GetSourcePath());
			}
		}

		#endregion

		#region Event handlers

		private void openToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Open();
		}

		private void closeToolStripMenuItem_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void label_open_Click(object sender, EventArgs e)
		{
			SetDummyFocus();
			Open();
		}

		private void dataGridView_fileList_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex >= 0)
			{
				string fileName = (string)dataGridView_fileList.Rows[e.RowIndex].Cells["FileName"].Value;
				Open(Path.Combine(textBox_directoryName.Text, fileName));
			}
		}

		private void Form1_DragDrop(object sender, DragEventArgs e)
		{
			string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
			if (files != null && files.Length > 0)
			{
				Open(files[0]);
			}
		}

		// Asks about changed marks (Yes saves, then exits once the save is done); Term writes
		// Params.conf when the window goes.
		private void Form1_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (IsSaveNeeded())
			{
				switch (SaveConfirmationWindow())
				{
				case DialogResult.Yes:
					e.Cancel = true;
					progressCallbackOperationType = (int)ProgressCallbackOperationType.EXIT;
					Save(null);
					return;
				case DialogResult.No:
					oldMarkPoint = null;
					break;
				case DialogResult.Cancel:
					e.Cancel = true;
					return;
				}
			}
		}

		// A time typed into the list moves its mark there; typed into the new row, it adds a mark.
		private void dataGridView_markPoint_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || dataGridView_markPoint.Columns[e.ColumnIndex].Name != "Time(H:M:S.F)")
			{
				return;
			}
			DataRowView view = dataGridView_markPoint.Rows[e.RowIndex].DataBoundItem as DataRowView;
			if (view == null || view.Row["Time(H:M:S.F)"] is DBNull)
			{
				return;
			}
			long pos = (long)ImprovedTimeSpanParse((string)view.Row["Time(H:M:S.F)"]).TotalMilliseconds;
			pos = player.RoundToFrame(Math.Min(pos, player.GetDuration()));
			int idx;
			if (view.Row["ID"] is DBNull)
			{
				idx = GetRemovedMarkPointIdx();
				if (idx < 0)
				{
					AddMarkPoint(pos);
					idx = markPoint.Count - 1;
					Point markerPoint = splitContainer3.Panel2.PointToClient(seekBar_L.PointToScreen(new Point(0, 0)));
					AddMarker(splitContainer3.Panel2, markerPoint);
					AddMarkerSelected(false);
				}
				else
				{
					UpdateMarkPoint(pos, idx);
				}
				view.Row["ID"] = idx + 1;
				SetControlEnabled(ControlType.AddMarker, (GetRemovedMarkPointIdx() >= 0) || (marker.Count < MAX_NUM_MARKERS));
				SetControlEnabled(ControlType.DivideOnMarkPoint, true);
				dataGridView_markPoint.AllowUserToAddRows = dataViewMarkPoint.Table.Rows.Count < MAX_NUM_MARKERS;
			}
			else
			{
				idx = (int)view.Row["ID"] - 1;
				UpdateMarkPoint(pos, idx);
			}
			UpdateMarker(idx);
		}

		// A time typed into the new row is added as a row of the mark table; the edit of the new row
		// itself is cancelled, as the bound list holds no item for it (MarkPointGridView).
		private void dataGridView_markPoint_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
		{
			if (!dataGridView_markPoint.Rows[e.RowIndex].IsNewRow)
			{
				return;
			}
			string time = (string)e.FormattedValue;
			e.Cancel = true;
			dataGridView_markPoint.CancelEdit();
			// the grid gives the focus to the closed edit box when a commit is cancelled, so it takes it back
			BeginInvoke(new Func<bool>(dataGridView_markPoint.Focus));
			if (time != String.Empty)
			{
				dataViewMarkPoint.Table.Rows.Add(null, TimeSpanToHMSF(ImprovedTimeSpanParse(time)));
				dataGridView_markPoint_CellValueChanged(sender, new DataGridViewCellEventArgs(e.ColumnIndex, dataViewMarkPoint.Count - 1));
			}
		}

		// Releasing Rewind or Forward goes back to the status held when it was pressed.
		private void label_rewind_MouseUp(object sender, MouseEventArgs e)
		{
			EndFastMove(e);
		}

		private void label_forward_MouseUp(object sender, MouseEventArgs e)
		{
			EndFastMove(e);
		}

		void EndFastMove(MouseEventArgs e)
		{
			if (e.Button != MouseButtons.Left || player.GetStatus() != PlayerStatus.PAUSE)
			{
				return;
			}
			if (previousStatusOnRewind == PlayerStatus.Playing)
			{
				Play();
			}
			else
			{
				Pause();
			}
		}

		#endregion

		// Mono's DataGridView makes its new row an item of the bound list (AddNew) as soon as the row is
		// entered, and loses its rows and current cell when that item is committed or cancelled. This grid
		// keeps its new row a row of its own, as it is while the row is not entered.
		class MarkPointGridView : DataGridView
		{
			protected override void OnUserAddedRow(DataGridViewRowEventArgs e)
			{
				// entering the new row moved the list's position, and the current cell with it, to the last item
				if (CurrentCell.RowIndex != NewRowIndex)
				{
					CurrentCell = Rows[NewRowIndex].Cells[CurrentCell.ColumnIndex];
				}
			}
		}
	}
}
