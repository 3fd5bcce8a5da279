/*
 * Shows the properties of one file (size, dates, attributes, …) in a property grid.
 */
using System.IO;
using System.Windows.Forms;

namespace GARRETRA.UV.Widgets
{
	public class FilePropertiesControl : PropertyGrid
	{
		public void SetPath(string path)
		{
			SelectedObject = new FileInfo(path);
		}
	}
}
