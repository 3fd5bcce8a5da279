/*
 * Opens a transport file, reads its library header records and then reads one member after
 * another, building a dataset object for each until the parser reports end of file. The list is
 * built on first access to Datasets, and the stream is closed once it is built. Each dataset later
 * reopens the file by name to read its rows.
 */
using System;
using System.IO;
using System.Collections.Generic;
using GARRETRA.UV.Utility;

namespace GARRETRA.UV.Transport
{
	public class TransportFile
	{
		private List<GARRETRADataset>	_SDSlist;
		private string				_xptFileName;

		private DateTime	_fileModified;
		private DateTime	_fileCreated;
		private string		_GARRETRAVer;
		private string		_SASOS;

		public TransportFile(string filename)
		{
			_xptFileName = filename;
		}

		public int Count
		{
			get { return Datasets.Count; }
		}

		public string Filename
		{
			internal set { _xptFileName = value; }
			get { return _xptFileName; }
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

	  	public List<GARRETRADataset> Datasets
	  	{
			get
			{
				if(_SDSlist == null)
					LoadContents();
				return _SDSlist;
			}
		}

		public void LoadContents()
		{
			GARRETRATransportDataset tds = null;
			FileStream fs = null;

			_SDSlist = new List<GARRETRADataset>();
			try
			{
				fs = File.OpenRead(Filename);
				TransportParser.ParseMetaData(this, fs);
				bool eof = false;
				// The loop always yields at least one dataset. The parser leaves the stream at the
				// next member header, so each pass starts where the previous one stopped.
				do
				{
					tds = new GARRETRATransportDataset(this);
					eof = TransportParser.FillGARRETRADatasetContents(tds, fs);
					_SDSlist.Add(tds);
				}while(eof == false);
			}
			catch
			{
				// A failed parse leaves no list, so the next access to Datasets fails again.
				_SDSlist = null;
				throw;
			}
			finally
			{
				if(fs != null)
					fs.Close();
			}
		}
	}
}
