/*
 * Shows the text of the file at Path, read-only and scrollable; nothing for a null path.
 */
using System.IO;
using System.Windows.Forms;

namespace GARRETRA.UV.Widgets
{
	public class TextViewControl : TextBox
	{
		private string _path;

		public TextViewControl()
		{
			Multiline = true;
			ReadOnly = true;
			ScrollBars = ScrollBars.Both;
			WordWrap = false;
		}

		public string Path
		{
			get { return _path; }
			set
			{
				_path = value;
				Text = value == null ? "" : File.ReadAllText(value);
			}
		}
	}
}
