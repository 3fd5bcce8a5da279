/*
 * The base of the viewer windows. Each shows one file, which its DataPackage names; SetIcons and
 * LoadContents fill the window once its controls are built.
 */
using System.Windows.Forms;
using GARRETRA.UniViewer;

namespace GARRETRA.UV
{
	public abstract class ViewerForm : System.Windows.Forms.Form
	{
		protected internal DataPackage _dp;

		internal abstract void SetIcons();

		internal abstract void LoadContents();
	}
}
