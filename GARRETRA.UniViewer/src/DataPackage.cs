/*
 * Describes one viewer window for a workspace: its kind, the file it shows and where it sits. While a
 * window is attached, Location and Size read and write that window, so saving records where it
 * currently is.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace GARRETRA.UniViewer
{
	[Serializable]
	public class DataPackage
	{
		public enum EType { DPT_Text, DPT_Transport }

		private Point	_location;
		private Size	_size;

		public EType Type { get; set; }

		public string Filename { get; set; }

		[XmlIgnore]
		public Form Form { get; set; }

		public Point Location
		{
			get
			{
				if(Form != null)
					_location = Form.Location;
				return _location;
			}
			set
			{
				_location = value;
				if(Form != null)
					Form.Location = _location;
			}
		}

		public Size Size
		{
			get
			{
				if(Form != null)
					_size = Form.Size;
				return _size;
			}
			set
			{
				_size = value;
				if(Form != null)
					Form.Size = _size;
			}
		}
	}
}
