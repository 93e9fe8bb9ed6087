/*
 * Wires the editor form's grids, marks, menu state, background jobs and time text together. Mark
 * positions live in markPoint, where a negative entry is a free slot. Each mark also has a row in
 * dataViewMarkPoint and an on-screen marker control. Adding, deleting and loading marks must
 * update all three for the same index. LoadMarkPoint takes a sorted snapshot of the live
 * positions, and IsSaveNeeded compares against it. The auto open, close and exit jobs run on
 * worker threads that wait for the player to go idle, then pass the real work back to the UI
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace ZenraVo
{
	public partial class Form1
	{
		/// <summary>
		/// Ends a marker drag and, on a left-button release, moves the play cursor to that marker.
		/// The last MouseMove is replayed before the drag flag is cleared, so the marker settles at
		/// the release point. The seek then reads that final position.
		/// </summary>
		private void marker_MouseUp(object _sender, MouseEventArgs _e)
		{
			if (this.allowMarkerMove)
			{
				this.marker_MouseMove(_sender, _e);
				this.allowMarkerMove = false;
			}

			if (_e.Button == MouseButtons.Left)
			{
				int idx = this.GetMarkerIdx((Control)_sender);
				this.SeekCursorToMarkerPos(idx);
			}
		}


		private void marker_DoubleClick(object _sender, EventArgs _e)
		{
		}


		/// <summary>
		/// Binds any data source to the file grid. A null source only clears the grid, and column
		/// setup is skipped because the named columns would not exist.
		/// </summary>
		private void SetDataGridViewFileListDataSourceProc(object _dataSource, int _width0, int _width1, int _width2)
		{
			dataGridView_fileList.DataSource = _dataSource;

			if (_dataSource != null)
			{
				this.InitDataGridViewFileList(_width0, _width1, _width2);
			}
		}


		private void SetDataGridViewFileListCellSelectedProc(DataGridViewCell _cell, bool _selected)
		{
			_cell.Selected = _selected;
		}


		private void SetDataGridViewFileListFirstDisplayedScrollingRowIndexProc(int _idx)
		{
			dataGridView_fileList.FirstDisplayedScrollingRowIndex = _idx;
		}


		/// <summary>
		/// Any width below zero keeps that column's current width, so callers can pass -1 to leave
		/// a width unchanged. The columns are looked up by name, so these names must match the
		/// bound data's columns.
		/// </summary>
		private void InitDataGridViewFileList(
				int _width0,
				int _width1,
				int _width2)
		{
			if (_width0 >= 0)
			{
				dataGridView_fileList.Columns["FileName"].Width = _width0;
			}

			if (_width1 >= 0)
			{
				dataGridView_fileList.Columns["RecordedTime"].Width = _width1;
			}

			if (_width2 >= 0)
			{
				dataGridView_fileList.Columns["Size(MB)"].Width = _width2;
			}

			// The standard "F" format shows the size as fixed-point with the culture's default
			// number of decimals.
			dataGridView_fileList.Columns["Size(MB)"].DefaultCellStyle.Format = "F";

			// The column named by a single space takes up the remaining width as a filler column
			// and cannot be sorted.
			dataGridView_fileList.Columns[" "].AutoSizeMode
					= DataGridViewAutoSizeColumnMode.Fill;			
			dataGridView_fileList.Columns[" "].SortMode
					= DataGridViewColumnSortMode.NotSortable;
		}


		/// <summary>
		/// Rebinds the file grid to dataViewFileList. The widths go through the same
		/// negative-means-keep rule as InitDataGridViewFileList.
		/// </summary>
		private void AttatchDataGridViewFileList(
				int _width0,
				int _width1,
				int _width2)
		{
			this.SetDataGridViewFileListDataSourceProc(
					dataViewFileList,
					_width0,
					_width1,
					_width2);
		}


		/// <summary>
		/// The ID column is made read-only here because binding a new data source resets column
		/// settings. Negative widths keep the current width.
		/// </summary>
		private void InitDataGridViewMarkPoint(int _width0, int _width1)
		{
			dataGridView_markPoint.Columns["ID"].ReadOnly = true;

			if (_width0 >= 0)
			{
				dataGridView_markPoint.Columns["ID"].Width = _width0;
			}

			if (_width1 >= 0)
			{
				dataGridView_markPoint.Columns["Time(H:M:S.F)"].Width = _width1;
			}

			dataGridView_markPoint.Columns[" "].AutoSizeMode
					= DataGridViewAutoSizeColumnMode.Fill;
			dataGridView_markPoint.Columns[" "].ReadOnly = true;
			dataGridView_markPoint.Columns[" "].SortMode
					= DataGridViewColumnSortMode.NotSortable;
		}


		/// <summary>
		/// The mark grid must be bound before InitDataGridViewMarkPoint runs, because that method
		/// looks up columns that only exist after binding.
		/// </summary>
		private void AttatchDataGridViewMarkPoint(int _width0, int _width1)
		{
			dataGridView_markPoint.DataSource = this.dataViewMarkPoint;

			this.InitDataGridViewMarkPoint(_width0, _width1);
		}


		/// <summary>
		/// Enables or disables one group of menu items and toolbar labels. The plain Save and
		/// Combine cases change both the menu and the toolbar control. The Menu and Button variants
		/// change only one of them. The two divide modes also recompute the shared Divide menu
		/// item.
		/// </summary>
		private void SetControlEnabled(ControlType _type, bool _enabled)
		{
			switch (_type)
			{
				#region ADD_MARK
				case ControlType.AddMarker:
					this.addMarkToolStripMenuItem.Enabled = _enabled;
					this.addMarkerToolStripMenuItem.Enabled = _enabled;
					this.label_mark.Enabled = _enabled;
					break;
				#endregion

				#region DELETE_MARK
				case ControlType.DeleteMarker:
					this.deleteMarkToolStripMenuItem.Enabled = _enabled;
					this.label_deleteMark.Enabled = _enabled;
					break;
				#endregion

				#region DIVIDE
				case ControlType.Divide:
					this.divideToolStripMenuItem.Enabled = _enabled;					
					break;
				#endregion

				#region DIVIDE_BY_PLAYINT_POSITION
				case ControlType.DivideOnCursor:
					this.divideByPlayingPositionToolStripMenuItem.Enabled
							= _enabled;
					this.label_divide.Enabled = _enabled;

					// Divide stays enabled while either divide mode is enabled. On disable it
					// copies the other mode's current state. On enable it is always turned on.
					if (_enabled == false)
					{
						_enabled = this.divideByEachMarksToolStripMenuItem.Enabled;
						this.SetControlEnabled(ControlType.Divide, _enabled);
					}
					else
					{
						_enabled = true;
						this.SetControlEnabled(ControlType.Divide, _enabled);
					}
					break;
				#endregion

				#region DIVIDE_BY_EACH_MARK
				case ControlType.DivideOnMarkPoint:
					this.divideByEachMarksToolStripMenuItem.Enabled
							= _enabled;

					// Mirrors the DivideOnCursor case: Divide follows the cursor-division item
					// when this one is turned off.
					if (_enabled == false)
					{
						_enabled = this.divideByPlayingPositionToolStripMenuItem.Enabled;
						this.SetControlEnabled(ControlType.Divide, _enabled);
					}
					else
					{
						_enabled = true;
						this.SetControlEnabled(ControlType.Divide, _enabled);
					}
					break;
				#endregion

				#region SAVE
				case ControlType.Save:
					this.saveToolStripMenuItem.Enabled = _enabled;
					this.label_save.Enabled = _enabled;
					break;
				#endregion

				#region SAVE_AS
				case ControlType.SaveMenu:
					this.saveToolStripMenuItem.Enabled = _enabled;
					break;
				#endregion

				#region SAVE_AS_TOOL_BAR
				case ControlType.SaveButton:
					this.label_save.Enabled = _enabled;
					break;
				#endregion

				#region COMBINE
				case ControlType.Combine:
					this.label_combine.Enabled = _enabled;
					this.combineToolStripMenuItem.Enabled = _enabled;
					break;
				#endregion

				#region COMBINE_MENU_STRIP
				case ControlType.CombineMenu:
					this.combineToolStripMenuItem.Enabled = _enabled;
					break;
				#endregion

				#region COMBINE_TOOL_STRIP
				case ControlType.CombineButton:
					this.label_combine.Enabled = _enabled;
					break;
				#endregion

				default:
					break;
			}
		}


		private void dataGridViewTextBox_markPoint_KeyPress(
				Object _sender,
				KeyPressEventArgs _e)
		{
			// ASCII:	BackSpace=8, Period=46, 
			//			Colon=58, 0=48, 1=49, ...

			if (
					(_e.KeyChar < 0x08) ||
					((_e.KeyChar > 0x08) && (_e.KeyChar < 0x2e)) ||
					((_e.KeyChar > 0x2e) && (_e.KeyChar < 0x30)) ||
					(_e.KeyChar > 0x3a))
			{
				// Only backspace (8), '.' (46), the digits and ':' (58) get through. Every other
				// character is swallowed, so the time cell accepts only text shaped like H:M:S.F.
				_e.Handled = true;
			}
		}


		/// <summary>
		/// Adds a mark at the current play position. It reuses a freed slot when one exists and
		/// appends a new slot, row and marker otherwise. The grid is detached during the change,
		/// then reattached, and the earlier row selection is restored.
		/// </summary>
		private void UserAddMark()
		{
			// Backup the current selected idx.
			int removedIdx = this.GetRemovedMarkPointIdx();
			int i;
			// The player position is turned into a block index, the unit that markPoint stores.
			long pos = this.player.PositionToBlock(this.player.GetPosition());
			int[] dgvSelectedMarkIdx;

			List<int> indexes = new List<int>();
			for (
					i = 0;
					i < this.dataGridView_markPoint.SelectedRows.Count;
					i++)
			{
				indexes.Add(
						dataGridView_markPoint.SelectedRows[i].Index);
			}
			dgvSelectedMarkIdx = indexes.ToArray();

			// The selected indices must be ascending, because the restore loop below walks rows
			// and indices with a single forward pointer.
			Array.Sort<int>(dgvSelectedMarkIdx);

			// Clear DataSource before adding markinfo,
			// othewise exception might be ocuured. The problem
			// is that a new row supposed to be appeared is done.
			int columnWidth0
					= this.dataGridView_markPoint.Columns["ID"].Width;
			int columnWidth1
					= this.dataGridView_markPoint.Columns["Time(H:M:S.F)"].Width;
			dataGridView_markPoint.DataSource = null;

			// Add postion into List<T> and DataGridView
			if (removedIdx < 0)
			{
				// A new slot is appended and its grid row is given index Count - 1. A marker
				// control is created for it, so markPoint and marker grow together.
				this.AddMarkPoint(pos);
				this.AddDataViewMarkPoint(pos, this.markPoint.Count - 1);

				// Add marker & update marker
				Point p = new Point(0, 0);
				// Converts the seek bar's top-left corner into Panel2 client coordinates, giving
				// the new marker its starting location. UpdateMarker then places it.
				p = this.seekBar_L.PointToScreen(p);
				p = this.splitContainer3.Panel2.PointToClient(p);
				this.AddMarker(this.splitContainer3.Panel2, p);
				this.AddMarkerSelected(false);
				this.UpdateMarker(this.markPoint.Count - 1);
			}
			else
			{
				// Fills the freed slot at removedIdx, so the mark keeps that index in markPoint,
				// the grid and the marker list.
				this.UpdateMarkPoint(pos, removedIdx);
				this.AddDataViewMarkPoint(pos, removedIdx);
				this.UpdateMarker(removedIdx);

				// Add stays enabled unless no free slot is left and the marker count has reached
				// MAX_NUM_MARKERS.
				this.SetControlEnabled(
						ControlType.AddMarker,
						(this.GetRemovedMarkPointIdx() < 0) && (this.marker.Count >= MAX_NUM_MARKERS)
								? false
								: true);

				this.SetControlEnabled(ControlType.DivideOnMarkPoint, true);

				this.UpdateMarkerSelected(false, removedIdx);
			}

			// Attatch DataSource
			this.AttatchDataGridViewMarkPoint(columnWidth0, columnWidth1);
			
			// Recovery DGVSelectedMarkIdx.
			int rowIdx = 0;
			int dgvSelectedWorkIdx = 0;
			// Example: the selected rows were [3, 1], sorted to [1, 3]. Row 0 is deselected, row 1
			// is selected and the pointer moves on, row 2 is deselected, and row 3 is selected.
			// Once the pointer passes the last saved index, every later row is deselected.
			for (
					rowIdx = 0;
					rowIdx < this.dataGridView_markPoint.Rows.Count;
					rowIdx++)
			{
				if (dgvSelectedWorkIdx < dgvSelectedMarkIdx.Length)
				{
					if (rowIdx == dgvSelectedMarkIdx[dgvSelectedWorkIdx])
					{
						this.dataGridView_markPoint.Rows[rowIdx].Selected = true;
						dgvSelectedWorkIdx++;
					}
					else
					{
						this.dataGridView_markPoint.Rows[rowIdx].Selected = false;
					}
				}
				else
				{
					this.dataGridView_markPoint.Rows[rowIdx].Selected = false;
				}
			}

			// Set DataGridView to the latest row, because new row might be
			// appeared in DataGridView.
			this.dataGridView_markPoint.FirstDisplayedScrollingRowIndex
					= this.dataGridView_markPoint.Rows.Count - 1;
		}


		/// <summary>
		/// Frees the selected marker's slot instead of removing it, so the other marks keep their
		/// indices. The grid row is removed, and the marker is redrawn and deselected.
		/// </summary>
		private void UserDeleteMark()
		{
			// Change mark point data
			int selectedMarkerIdx = this.GetSelectedMarkerIdx();
			// Writing -1 marks the slot free. GetRemovedMarkPointIdx can later hand it out again,
			// and the save snapshot skips it.
			this.UpdateMarkPoint(-1, selectedMarkerIdx);

			// Change DataGridView
			this.RemoveDataViewMarkPoint(selectedMarkerIdx);

			// Change Marker
			this.UpdateMarker(selectedMarkerIdx);
			this.UpdateMarkerSelected(false, selectedMarkerIdx);

			// After a delete a free slot normally exists, so Add is re-enabled. Divide-by-marks
			// stays on only while at least one live mark is left.
			this.SetControlEnabled(
					ControlType.AddMarker,
					(this.GetRemovedMarkPointIdx() < 0) ? false : true);

			this.SetControlEnabled(
					ControlType.DivideOnMarkPoint,
					(this.GetAvailableMarkPointCount() > 0)
							? true
							: false);
		}


		/// <summary>
		/// Reads marks from a file and places each one through the same add-or-reuse steps as
		/// UserAddMark. It then stores the sorted live positions in oldMarkPoint as the baseline
		/// for IsSaveNeeded. It returns false, changing nothing, only when the loader fails.
		/// </summary>
		private bool LoadMarkPoint(String _filename)
		{
			System.Drawing.Point p;
			if(!this.markLoader.LoadFromPath(_filename))
			{
				return false;
			}

			int markCount = this.markLoader.GetCount();
			// An empty file leaves no marks. Adding stays possible, while deleting and dividing by
			// marks are turned off.
			if (markCount == 0)
			{
				this.SetControlEnabled(ControlType.AddMarker, true);
				this.SetControlEnabled(ControlType.DivideOnMarkPoint, false);
				this.dataGridView_markPoint.AllowUserToAddRows = true;
				this.SetControlEnabled(ControlType.DeleteMarker, false);
			}
			else
			{
				long thePosInSample = 0;
				for(int i = 0; i < markCount; i++)
				{
					// The loaded value is scaled by the player's start time or its QUABETRO time,
					// depending on the time mode. The result is divided by the wave duration and
					// rounded half up. Example: a factor of 2 and a value of 500 give 2 × 0.5 ×
					// 1000 = 1000. With a duration of 10 that becomes 1000 / 10 + 0.5 = 100.5,
					// which truncates to block 100.
					if(this.player.GetMarkPointTimeMode() == DDJPlayer.QUABETROTimeMode.VDRTIME)
					{
						double thePosInSec = this.player.GetStartTime() * (this.markLoader[i] / 1000.0) * 1000;
						thePosInSample = (long)(thePosInSec / this.player.GetWaveDuration() + 0.5);
					}
					else if(this.player.GetMarkPointTimeMode() == DDJPlayer.QUABETROTimeMode.DMPTIME)
					{
						double thePosInSec = this.player.GetQuabetroTime() * (this.markLoader[i] / 1000.0) * 1000;
						thePosInSample = (long)(thePosInSec / this.player.GetWaveDuration() + 0.5);
					}

					// Positions past the last block are clamped to the wave's block count.
					long maxPoint = this.player.GetWaveBlockCount();
					if(thePosInSample > maxPoint)
					{
						thePosInSample = maxPoint;
					}


					// Every loaded mark first takes a free slot if one exists, so earlier
					// deletions are filled before the list grows.
					int posInList = this.GetRemovedMarkPointIdx();
					if (posInList < 0)
					{
						this.AddMarkPoint(thePosInSample);
						this.AddDataViewMarkPoint(
								thePosInSample,
								this.markPoint.Count - 1);

						// Add marker & update marker
						p = new Point(0, 0);
						p = this.seekBar_L.PointToScreen(p);
						p = this.splitContainer3.Panel2.PointToClient(p);
						this.AddMarker(this.splitContainer3.Panel2, p);
						this.AddMarkerSelected(false);
						this.UpdateMarker(this.markPoint.Count - 1);
					}
					else
					{
						this.UpdateMarkPoint(thePosInSample, posInList);
						this.AddDataViewMarkPoint(thePosInSample, posInList);
						this.UpdateMarker(posInList);

						this.SetControlEnabled(
								ControlType.AddMarker,
								(this.GetRemovedMarkPointIdx() < 0) && (this.marker.Count >= MAX_NUM_MARKERS)
										? false
										: true);

						this.SetControlEnabled(ControlType.DivideOnMarkPoint, true);

						this.UpdateMarkerSelected(false, posInList);
					}
				}
			}

			// Only slots holding 0 or more are live marks. Freed slots (-1) are left out of the
			// baseline.
			List<long> markPointList = new List<long>();
			int loop;
			for (
					loop = 0;
					loop < this.markPoint.Count;
					loop++)
			{
				if (this.markPoint[loop] >= 0)
				{
					markPointList.Add(this.markPoint[loop]);
				}
			}

			this.oldMarkPoint = null;
			this.oldMarkPoint = markPointList.ToArray();

			// Sorting makes the baseline independent of slot order. IsSaveNeeded sorts the current
			// marks the same way before comparing.
			Array.Sort(this.oldMarkPoint);
			if (markPointList is IDisposable)
			{
				(markPointList as IDisposable).Dispose();
			}

			return true;
		}


		/// <summary>
		/// Reports whether the live marks differ from the baseline LoadMarkPoint saved. It is false
		/// when no baseline exists and true when the counts differ. Otherwise it compares the two
		/// sorted arrays position by position, so reordering slots alone is not a change.
		/// </summary>
		private bool IsSaveNeeded()
		{
			int loop;
			long[] oldMarkPoint = this.oldMarkPoint;

			if (oldMarkPoint == null)
			{
				return false;
			}

			int oldMarkPointNum = oldMarkPoint.Length;

			// Once the counts match, the element-wise loop below cannot run past the end of the
			// baseline.
			if (this.GetAvailableMarkPointCount() != oldMarkPointNum)
			{
				return true;
			}

			List<long> markPointList = new List<long>();
			for (
					loop = 0;
					loop < this.markPoint.Count;
					loop++)
			{
				if (this.markPoint[loop] >= 0)
				{
					markPointList.Add(
							this.markPoint[loop]);
				}
			}

			long[] newMarkPoint = markPointList.ToArray();
			Array.Sort(newMarkPoint);
			if (markPointList is IDisposable)
			{
				(markPointList as IDisposable).Dispose();
			}

			int end;
			bool isChanged = false;
			for(
					loop = 0,
					end = newMarkPoint.Length;
					loop < end;
					loop++)
			{
				if (newMarkPoint[loop] != this.oldMarkPoint[loop])
				{
					isChanged = true;
					break;
				}
			}

			return isChanged;
		}


		/// <summary>
		/// Asks whether to save changed marks, naming the open file. The Yes, No or Cancel result
		/// goes to the caller.
		/// </summary>
		private DialogResult SaveConfirmationWindow()
		{
			DialogResult result =
					MessageBox.Show(
							this,
							"The marks in the "
									+ this.player.GetOpenFileOnly()
									+ " file have changed."
									+ "\nDo you want to save the changes?",
							this.Text,
							MessageBoxButtons.YesNoCancel,
							MessageBoxIcon.Warning);

			return result;
		}


		/// <summary>
		/// Restarts the auto-open job. Any earlier job is stopped and waited for first, so only one
		/// such worker runs and the abort flag can safely be reset before the new start.
		/// </summary>
		private void AutoOpen()
		{
			this.AbortAutoOpen();
			this.autoOpenAbort = false;

			Thread proc
					= new Thread(new ParameterizedThreadStart(
						Form1.AutoOpenProc));
			this.autoOpenProc = proc;
			proc.Start(this);
		}


		/// <summary>
		/// Sets the abort flag and blocks the calling thread, polling every millisecond, until the
		/// worker ends. The worker only queues work with BeginInvoke, so it never waits on this
		/// thread and the wait can finish.
		/// </summary>
		private void AbortAutoOpen()
		{
			Thread proc = this.autoOpenProc;

			if (proc != null)
			{
				this.autoOpenAbort = true;

				if (proc.IsAlive)
				{
					do
					{
						Thread.Sleep(1);
					} while (this.autoOpenProc.IsAlive);
				}

				if (this.autoOpenProc != null)
				{
					this.autoOpenProc = null;
				}
			}
		}


		/// <summary>
		/// Runs off the UI thread. It waits for the player to go idle, then uses BeginInvoke because
		/// form methods must run on the thread that created the form, and that thread may be
		/// waiting in AbortAutoOpen for this one to end. An abort ends the wait and opens nothing.
		/// </summary>
		private static void AutoOpenProc(object _param)
		{
			Form1 form = (Form1)_param;
			if (form.player.IsBusy())
			{
				do
				{
					Thread.Sleep(1);
				} while (form.player.IsBusy() && !form.autoOpenAbort);
			}
			if (form.autoOpenAbort)
			{
				return;
			}

			// The operation type is a bit set. When both flags are set, OPEN is tested first and
			// wins. OPENAS passes the stored file name to the overload that takes one.
			int type = form.progressCallbackOperationType;
			if ((type & (int)ProgressCallbackOperationType.OPEN) != 0)	// if open
			{
				Form1.OpenDelegate open = new Form1.OpenDelegate(form.Open);
				form.BeginInvoke(open);
			}
			else if ((type & (int)ProgressCallbackOperationType.OPENAS) != 0)	// if open as
			{
				Form1.OpenAsDelegate open = new Form1.OpenAsDelegate(form.Open);
				object[] param = { form.autoOpenFilename };
				form.BeginInvoke(open, param);
			}
		}


		/// <summary>
		/// Same restart pattern as AutoOpen, using the close worker, its thread field and its abort
		/// flag.
		/// </summary>
		private void AutoClose()
		{
			this.AbortAutoClose();
			this.autoCloseAbort = false;

			Thread proc
					= new Thread(new ParameterizedThreadStart(
						Form1.AutoCloseProc));
			this.autoCloseProc = proc;
			proc.Start(this);
		}


		/// <summary>
		/// Same blocking stop as AbortAutoOpen, applied to the close worker.
		/// </summary>
		private void AbortAutoClose()
		{
			Thread proc = this.autoCloseProc;

			if (proc != null)
			{
				this.autoCloseAbort = true;

				if (proc.IsAlive)
				{
					do
					{
						Thread.Sleep(1);
					} while (this.autoCloseProc.IsAlive);
				}

				if (this.autoCloseProc != null)
				{
					this.autoCloseProc = null;
				}
			}
		}


		/// <summary>
		/// Same pattern as AutoOpenProc: wait for the player to go idle, then close the form on the
		/// UI thread, unless aborted.
		/// </summary>
		private static void AutoCloseProc(object _param)
		{
			Form1 form = (Form1)_param;
			if (form.player.IsBusy())
			{
				do
				{
					Thread.Sleep(1);
				} while (form.player.IsBusy() && !form.autoCloseAbort);
			}
			if (form.autoCloseAbort)
			{
				return;
			}
			Form1.CloseDelegate close = new Form1.CloseDelegate(form.Close);

			form.BeginInvoke(close);
		}


		/// <summary>
		/// Unlike open and close, the exit job has no abort flag and is not stopped before a new
		/// one starts. It waits as long as the player stays busy.
		/// </summary>
		private void AutoExit()
		{
			Thread proc = new Thread(new ParameterizedThreadStart(Form1.AutoExitProc));
			this.autoExitProc = proc;
			proc.Start(this);
		}


		private static void AutoExitProc(object _param)
		{
			Form1 form = (Form1)_param;
			if (form.player.IsBusy())
			{
				do
				{
					Thread.Sleep(1);
				} while (form.player.IsBusy());
			}

			Form1.ExitDelegate exit = new Form1.ExitDelegate(form.Exit);
			// Invoke blocks this worker until Exit has finished on the UI thread, unlike the
			// BeginInvoke used by the open and close workers.
			form.Invoke(exit);
		}


		/// <summary>
		/// Turns "H:MM:SS.FF" text, where FF is a frame count, into a TimeSpan. The frame count
		/// becomes milliseconds, and hours of 24 or more become a day part that TimeSpan.Parse
		/// accepts. Any shape the checks reject, and any exception, gives zero.
		/// </summary>
		private TimeSpan ImprovedTimeSpanParse(String _s)
		{
			string tempString;
			int col;
			int per;
			int day;
			int hour;
			int frame;
			long millisecond;
			TimeSpan theTimeSpan;

			try
			{
				tempString = string.Copy(_s);

				col = tempString.IndexOf(":");
				per = tempString.IndexOf(".");
				// There must be at least one hour digit, the first ':' must come before the first
				// '.', and the '.' must be at index 5 or later.
				if (
						(col < per) &&
						(col >= 1) &&
						(per >= 5))
				{
					// More than two digits after the '.' is not a frame count, so the text falls
					// back to zero.
					if ((tempString.Length - per - 1) > 2)
					{
						tempString = "00:00:00.00";
					}
					else
					{
						frame
								= Convert.ToInt32(
									 tempString.Substring(
											per + 1,
											tempString.Length - per - 1));

						// Frame numbers of 75 or more fall back to zero, so only 0 to 74 are
						// accepted.
						if (frame >= 75)
						{
							tempString = "00:00:00.00";
						}
						else
						{
							hour
									= Convert.ToInt32(
											tempString.Substring(
													0,
													col));

							millisecond
									= FrameToMillisecond(frame);

							// Example: "25:10:05.30" gives col 2, per 8, frame 30 and hour 25, so
							// day 1. The text is rebuilt as "1.01:10:05." followed by
							// FrameToMillisecond(30) in three digits. Days are capped at 99, but
							// the hour part still uses the real hour modulo 24.
							if (hour >= 24)
							{
								day = hour / 24;

								if (day > 99)
								{
									day = 99;
								}

								tempString
										= day.ToString()
												+ "."
												+ (hour - ((hour / 24) * 24)).ToString("#00")
												+ tempString.Substring(col, per - col)
												+ "."
												+ millisecond.ToString("#000");
							}
							else
							{
								tempString
										= hour.ToString("#00")
												+ tempString.Substring(col, per - col)
												+ "."
												+ millisecond.ToString("#000");
							}
						}
					}
				}
				else
				{
					tempString = "00:00:00.00";
				}

				// Minutes and seconds are copied unchanged from the input, so values out of range
				// make Parse throw, and the catch below returns zero.
				theTimeSpan = TimeSpan.Parse(tempString);
				return theTimeSpan;
			}
			catch (Exception)
			{
				return TimeSpan.FromSeconds(0);
			}
		}


		/// <summary>
		/// Rounds half up, using the +0.5 before truncation, so a millisecond value can map to a
		/// frame one higher than the floor.
		/// </summary>
		private long MillisecondToFrame(long _millisecond)
		{
			long frame
					= (long)((double)_millisecond / Form1.LENGTH_ONE_FRAME + 0.5);

			return frame;
		}


		/// <summary>
		/// Truncates toward zero, so a round trip through MillisecondToFrame can land a few
		/// milliseconds off the starting value.
		/// </summary>
		private long FrameToMillisecond(long _frame)
		{
			long millisecond
					= (long)(Form1.LENGTH_ONE_FRAME * (double)_frame);

			return millisecond;
		}


		/// <summary>
		/// Formats a TimeSpan as hours, minutes, seconds and frames. Days are folded into hours,
		/// and hours up to 999 are padded to three digits. Example: 1 day 2 h 3 m 4 s gives hour
		/// 26, shown as "026:03:04." followed by the frame.
		/// </summary>
		private string TimeSpanToHMSF(TimeSpan _timeSpan)
		{
			int hour;
			TimeSpan additionTimeSpan;

			// When the milliseconds round up to frame 75, the remainder up to a full second is
			// added. The text then rolls to the next second with frame 00 instead of showing 75.
			if (this.MillisecondToFrame(_timeSpan.Milliseconds)
					== 75)
			{
				// means 1 frame addition
				additionTimeSpan = new TimeSpan(
						0,
						0,
						0,
						0,
						1000 - _timeSpan.Milliseconds);
				_timeSpan = _timeSpan.Add(additionTimeSpan);
			}

			int day;
			day = _timeSpan.Days * 24;
			hour = _timeSpan.Hours + day;

			// Above 999 hours the hour count is written unpadded, at whatever width it needs.
			if (hour <= 999)
			{
				return hour.ToString("#000")
									+ ":"
									+ _timeSpan.Minutes.ToString("#00")
									+ ":"
									+ _timeSpan.Seconds.ToString("#00")
									+ "."
									+ this.MillisecondToFrame(_timeSpan.Milliseconds).ToString("#00");
			}
			else
			{
				return hour.ToString()
									+ ":"
									+ _timeSpan.Minutes.ToString("#00")
									+ ":"
									+ _timeSpan.Seconds.ToString("#00")
									+ "."
									+ this.MillisecondToFrame(_timeSpan.Milliseconds).ToString("#00");
			}
		}
		
		
		/// <summary>
		/// Shows the about box. The last version field is read from the running assembly's version
		/// at run time, and the first three fields are fixed in the text.
		/// </summary>
		private void VerInfoNoticeWindow()
		{
			MessageBox.Show(
					this,
					"QUABETRO Mark Editor"
							+ "\n\n"
							+ "Version 1.1.0." + Assembly.GetExecutingAssembly().GetName().Version.Revision
							+ "\n\n"
							+ "(C) 2010. Northwind Sound Inc. All rights reserved.",
					this.Text + "                                      ",
					MessageBoxButtons.OK,
					MessageBoxIcon.Information);
		}


		/// <summary>
		/// Shows a caller-supplied failure message with only an OK button, titled with the form's
		/// caption.
		/// </summary>
		private void FailureNoticeWindow(String _msg)
		{
			MessageBox.Show(
					this,
					_msg,
					this.Text,
					MessageBoxButtons.OK,
					MessageBoxIcon.Warning);
		}


		/// <summary>
		/// Applies the form's color scheme control by control, so any control added later keeps its
		/// designer colors unless it is listed here. Both grids get matching colors for normal,
		/// alternating and selected rows.
		/// </summary>
		private void InitControlColor()
		{
			this.BackColor = Color.FromArgb(0x1e, 0x1e, 0x1e);

			// MenuStrip
			this.menuStrip.BackColor = Color.FromArgb(0x1e, 0x1e, 0x1e);
			this.menuStrip.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);

			// ToolBar
			this.label_title_directoryName.BackColor
					= Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_directoryName.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);			
			this.textBox_directoryName.BackColor
					= Color.FromArgb(0x4c, 0x4c, 0x4c);			
			this.textBox_directoryName.ForeColor
					= Color.FromArgb(0xe4, 0xe4, 0xe4);

			// FileListBox
			this.label_title_fileList.BackColor
					= Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_fileList.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_title_markList.BackColor
					= Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_markList.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.dataGridView_markPoint.BackgroundColor
					= Color.FromArgb(0x4c, 0x4c, 0x4c);
			this.dataGridView_markPoint.RowsDefaultCellStyle.BackColor
					= Color.FromArgb(0x4c, 0x4c, 0x4c);
			this.dataGridView_markPoint.RowsDefaultCellStyle.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.dataGridView_markPoint.RowsDefaultCellStyle.SelectionBackColor
					= Color.FromArgb(0xc9, 0xc8, 0xc5);
			this.dataGridView_markPoint.RowsDefaultCellStyle.SelectionForeColor
					= Color.FromArgb(0x3c, 0x3c, 0x3c);
			this.dataGridView_markPoint.AlternatingRowsDefaultCellStyle.BackColor
					= Color.FromArgb(0x5c, 0x5c, 0x5c);
			this.dataGridView_markPoint.AlternatingRowsDefaultCellStyle.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.dataGridView_markPoint.AlternatingRowsDefaultCellStyle.SelectionBackColor
					= Color.FromArgb(0xc9, 0xc8, 0xc5);
			this.dataGridView_markPoint.AlternatingRowsDefaultCellStyle.SelectionForeColor
					= Color.FromArgb(0x3c, 0x3c, 0x3c);
			this.dataGridView_markPoint.GridColor
					= Color.FromArgb(0x32, 0x32, 0x32);
			this.dataGridView_fileList.BackgroundColor
					= Color.FromArgb(0x4c, 0x4c, 0x4c);
			this.dataGridView_fileList.RowsDefaultCellStyle.BackColor
					= Color.FromArgb(0x4c, 0x4c, 0x4c);
			this.dataGridView_fileList.RowsDefaultCellStyle.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.dataGridView_fileList.RowsDefaultCellStyle.SelectionBackColor
					= Color.FromArgb(0xc9, 0xc8, 0xc5);
			this.dataGridView_fileList.RowsDefaultCellStyle.SelectionForeColor
					= Color.FromArgb(0x3c, 0x3c, 0x3c);
			this.dataGridView_fileList.AlternatingRowsDefaultCellStyle.BackColor
					= Color.FromArgb(0x5c, 0x5c, 0x5c);
			this.dataGridView_fileList.AlternatingRowsDefaultCellStyle.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.dataGridView_fileList.AlternatingRowsDefaultCellStyle.SelectionBackColor
					= Color.FromArgb(0xc9, 0xc8, 0xc5);
			this.dataGridView_fileList.AlternatingRowsDefaultCellStyle.SelectionForeColor
					= Color.FromArgb(0x3c, 0x3c, 0x3c);
			this.dataGridView_fileList.GridColor
					= Color.FromArgb(0x32, 0x32, 0x32);

			// PlayerInfo
			this.label_musicIcon.BackColor
					= Color.Transparent;
			this.label_statusIcon.BackColor
					= Color.Transparent;
			this.label_filename.BackColor
					= Color.Transparent;
			this.label_filename.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_currentTime_h.BackColor
					= Color.Transparent;
			this.label_currentTime_h.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_colon.BackColor
					= Color.Transparent;
			this.label_colon.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_currentTime_m.BackColor
					= Color.Transparent;
			this.label_currentTime_m.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_colon2.BackColor
					= Color.Transparent;
			this.label_colon2.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_currentTime_s.BackColor
					= Color.Transparent;
			this.label_currentTime_s.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_currentTime_f.BackColor
					= Color.Transparent;
			this.label_currentTime_f.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_h.BackColor
					= Color.Transparent;
			this.label_m.BackColor
					= Color.Transparent;
			this.label_s.BackColor
					= Color.Transparent;
			this.label_f.BackColor
					= Color.Transparent;
			this.label_type.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_bitRate.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_samplesPerSec.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_duration.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_recordedTime.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_fileLength.ForeColor
					= Color.FromArgb(0x87, 0x87, 0x87);
			this.label_type2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_bitRate2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_samplesPerSec2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_duration2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_recordedTime2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_fileLength2.ForeColor
					= Color.FromArgb(0xc8, 0xc8, 0xc8);
			
			// Seekbar
			this.splitContainer3.BackColor
					= Color.FromArgb(0x1e, 0x1e, 0x1e);		// Background buffer for L&R
			this.splitContainer3.Panel1.BackColor
					= Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_mixedLR.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.pictureBox_mixedLR.BackColor = Color.FromArgb(0x29, 0x29, 0x29);
			this.label_expandingRange.BackColor = Color.FromArgb(0x29, 0x29, 0x29);
			this.splitContainer4.BackColor
					= Color.FromArgb(0x1e, 0x1e, 0x1e);
			this.panel_markEditor.BackColor = Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_markEditor.BackColor = Color.Transparent;
			this.label_title_markEditor.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_magnification.BackColor = Color.Transparent;
			this.label_magnification.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.label_title_L.BackColor = Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_L.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.pictureBox_L.BackColor = Color.FromArgb(0x29, 0x29, 0x29);
			this.label_title_R.BackColor = Color.FromArgb(0x32, 0x32, 0x32);
			this.label_title_R.ForeColor = Color.FromArgb(0xc8, 0xc8, 0xc8);
			this.pictureBox_R.BackColor = Color.FromArgb(0x29, 0x29, 0x29);
		}
	}
}
