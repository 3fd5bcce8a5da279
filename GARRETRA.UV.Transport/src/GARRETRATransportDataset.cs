/*
 * Wraps one member of a transport file as a dataset for the viewer. The parser fills its metadata
 * fields (name, label, variable descriptions, data offset, record length and observation count)
 * while the file is first scanned, and rows are read later on demand. Reading rows opens the file
 * again, seeks to the stored data offset and rebuilds an in-memory table for the requested window,
 * so the cursor position and page size decide which rows the table holds. Column metadata becomes
 * a separate contents table only when it is first asked for.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

using GARRETRA.UV.Utility;

namespace GARRETRA.UV.Transport
{
	public class GARRETRATransportDataset: GARRETRADataset
	{
		private int				_numvars;
		private string			_dataSetName;
		private string			_dataSetLabel = "";
		private List<GARRETRANamestr>	_namestrs;
		private GARRETRAContents		_contents;
		private DataTable		_Data;
		/// <summary>
		/// Stream offset just past the OBS header record, where the first observation begins.
		/// </summary>
		private long			_datalocation;
		private FileStream _lfs;
		/// <summary>
		/// Bytes per observation, taken as the last variable's position plus its length.
		/// </summary>
		private long _databufsize;
		private long _numobs;
		private string			_GARRETRAVer;
		private string			_SASOS;
		private TransportFile	_tf;
		private int				_pageSize = 100;
		private bool			_paged = true;
		private long _curPos;
		/// <summary>
		/// Cursor position and page size of the rows now held in _Data; a change in either one
		/// forces a reload.
		/// </summary>
		private long _lastPos = -1;
		private int _lastPageSize = -1;

		private DateTime	_fileModified;
		private DateTime	_fileCreated;

		public GARRETRATransportDataset(TransportFile tf)
		: base()
		{
			_tf = tf;
		}

		internal int VarCount
		{
			set { _numvars = value; }
			get { return _numvars; }
	  	}

		internal long DataLocation
		{
			set { _datalocation = value; }
			get { return _datalocation; }
	  	}

		internal long DataBuffSize
		{
			set { _databufsize = value; }
			get { return _databufsize; }
	  	}

		internal long ObsCount
		{
			set { _numobs = value; }
			get { return _numobs; }
	  	}

		public override long RowCount
		{
			get { return ObsCount; }
		}

		public override long ColumnCount
		{
			get { return VarCount; }
		}

		public override string Label
		{
			get 
			{
				// An empty or missing label falls back to the dataset name.
				if(_dataSetLabel == null || _dataSetLabel.Length < 1)
					return Name;
				return _dataSetLabel;
			}
			set { _dataSetLabel = value; }
		}

		public override int PageSize
		{
			set { _pageSize = value; }
			get { return _pageSize; }
	  	}

		internal List<GARRETRANamestr> Namestrs
		{
			set { _namestrs = value; }
			get { return _namestrs; }
	  	}

		public string GARRETRAVersion
		{
			internal set { _GARRETRAVer = value; }
			get { return _GARRETRAVer; }
	  	}
			
		public string SASOS
		{
			internal set { _SASOS = value; }
			get { return _SASOS; }
	  	}

		public DateTime FileModified
		{
			internal set { _fileModified = value; }
			get { return _fileModified; }
	  	}

		public DateTime FileCreated
		{
			internal set { _fileCreated = value; }
			get { return _fileCreated; }
	  	}

		public override bool IsPaged
		{
			set { _paged = value; }
			get { return _paged; }
	  	}

		public override long CursorPosition
		{
			set { _curPos = value; }
			get { return _curPos; }
	  	}

		public override string Name
		{
			set { _dataSetName = value; }
			get { return _dataSetName; }
	  	}

		public override DataTable Contents
		{
			get 
			{ 
				if(_contents == null)
					ProcessContents();
				if(_contents == null)
					return null;
				return _contents.DisplayTable;
			}
		}

		private void ProcessContents()
		{
			_contents = new GARRETRAContents();
			
			foreach(GARRETRANamestr ns in _namestrs)
				_contents.AddVariable(ns);
		}


		/// <summary>
		/// Sets paging based on AppState flags
		/// In general, paging occurs when paging is enabled and the number of
		/// rows is more than both the page cutoff and the page size
		///
		/// If not paging the pagesize is set to -1
		/// </summary>
		public override void SetPaging()
		{
		  // set up paging
			if(RowCount <= AppState.Current.PageCutoff || RowCount <= AppState.Current.PageSize || AppState.Current.UsePaging == false)
			{
			  IsPaged = false;
			  PageSize = -1;
			}
			else
			{
			  IsPaged = true;
			  // Each time paging is switched on, it restarts at the first row.
			  CursorPosition = 0;
			  PageSize = AppState.Current.PageSize;
			}
		}

		public override DataTable Data
		{
			get
			{
				if((_Data == null)  ||
				   (_lastPos != CursorPosition) ||
				   (_lastPageSize != PageSize))
				{
					if(IsPaged)
					{
						FillGARRETRADatasetData(CursorPosition, PageSize);
					}
					else
						FillGARRETRADatasetData(0, (int) RowCount);
				}
				return _Data;
			}
		}

		public override DataTable Fetch(long start, int count)
		{
			FillGARRETRADatasetData(start, count);
			return _Data;
		}

		private void FillGARRETRADatasetData(long start, int count)
		{
			// These are recorded before filling because the parser reads Data to add each
			// row. With them already matching, and with MakeDataTable having set _Data,
			// those inner reads return the table being built instead of starting another
			// load.
			_lastPos = CursorPosition;
			_lastPageSize = PageSize;
			_lfs = File.OpenRead(_tf.Filename);
			try
			{
				MakeDataTable();
				TransportParser.ParseObsRecords(this, _lfs, start, count);
			}
			finally
			{
				_lfs.Close();
			}
			// A window that covers every observation needs no paging, so paging is switched off.
			if(count >= ObsCount)
				IsPaged = false;
		}

		private void MakeDataTable()
		{
			// A new table replaces the previous page's rows, with one column per variable
			// description in file order; the parser then stores each cell under its variable name.
			_Data = new DataTable(_dataSetName);
			
			for(int i=0; i < _namestrs.Count; i++)
			{
				GARRETRANamestr ns;
				GARRETRAColumn dc;

				ns = _namestrs[i];
				dc = new GARRETRAColumn(ns);
				_Data.Columns.Add(dc);
			}
		}

		/// <summary>
		/// Always null, and any assigned value is ignored.
		/// </summary>
		public override DataTable CurrentViewTable
		{
			set
			{
				// noop
			}
			
			get
			{
				return null;
			}
		}

		public override DataTable DefaultViewTable
		{
			get
			{
				return null;
			}
		}
	}
}
