/*
 * Workspaces through the MainForm: saving the session as XML and reopening it from a *.uvw argument.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using GARRETRA.UV.IMVA.Formats;
using GARRETRA.UV.Utility;
using Xunit;

namespace GARRETRA.UniViewer.Tests
{
	public class WorkspaceTests
	{
		/// <summary>
		/// The temp file's extension is neither .xpt nor .uvw, so it opens in a TextForm.
		/// </summary>
		private static string TextFile()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "some text");
			return path;
		}

		/// <summary>
		/// The closed window's package is removed when its window closes, so only the text and
		/// transport packages should be saved.
		/// </summary>
		[Fact]
		public void SaveWritesPlacementAppStateAndTheOpenWindows()
		{
			string text = TextFile(), closed = TextFile(), xpt = TransportFileTests.DataFile("two.xpt");
			// The name must end in .uvw for OpenFile to treat it as a workspace.
			string uvw = Path.GetTempFileName() + ".uvw";
			using(MainForm form = ViewerTests.Start(text, xpt, closed))
			{
				form.MdiChildren.Single(f => f.Text == Path.GetFileName(closed)).Close();
				form.Location = new Point(40, 50);
				form.Size = new Size(800, 600);
				form.SaveWorkspace(uvw);
			}
			XElement saved = XElement.Load(uvw);
			// Reads Location's X and Y and then Size's Width and Height, in element order.
			Assert.Equal(new[] {"40", "50", "800", "600"},
				new[] {"Location", "Size"}.SelectMany(e => saved.Element(e).Elements()).Select(e => e.Value));
			Assert.Equal(Screen.PrimaryScreen.Bounds.Width.ToString(), saved.Element("ScreenRes").Element("Width").Value);
			Assert.Equal("10000", saved.Element("AppState").Element("PageSize").Value);
			XElement[] packages = saved.Element("Packages").Elements("DataPackage").Where(p => p.HasElements).ToArray();
			Assert.Equal(new[] {text, xpt}, packages.Select(p => p.Element("Filename").Value));
			Assert.Equal(new[] {"DPT_Text", "DPT_Transport"}, packages.Select(p => p.Element("Type").Value));
		}

		[Fact]
		public void OpenReopensWindowsWhereTheyWereWithTheSavedAppState()
		{
			string uvw = Path.GetTempFileName() + ".uvw";
			using(MainForm form = ViewerTests.Start(TextFile(), TransportFileTests.DataFile("two.xpt")))
			{
				Form text = form.MdiChildren.OfType<TextForm>().Single();
				text.Location = new Point(70, 80);
				text.Size = new Size(300, 200);
				form.Location = new Point(40, 50);
				AppState.Current.PageSize = 2;
				AppState.Current.PageCutoff = 2;
				form.SaveWorkspace(uvw);
			}
			// Passing the .uvw path as an argument goes through OpenFile to OpenWorkspace.
			using(MainForm form = ViewerTests.Start(uvw))
			{
				Assert.Equal(new Point(40, 50), form.Location);
				Form text = form.MdiChildren.OfType<TextForm>().Single();
				// The saved bounds are the text window's real ones: while a window is attached,
				// DataPackage reads that window's placement at save time.
				Assert.Equal(new Rectangle(70, 80, 300, 200), text.Bounds);
				TransportForm view = form.MdiChildren.OfType<TransportForm>().Single();
				// Two rows means the saved PageSize of 2 came back and paged PEOPLE's 4 rows.
				Assert.Equal(2, ViewerTests.All(view).OfType<DataGridView>().First().Rows.Count);
			}

			// With a saved PageSize of 0, the test expects both settings to fall back to 10000, so
			// PEOPLE's 4 rows show on one page.
			File.WriteAllText(uvw, File.ReadAllText(uvw).Replace("<PageSize>2</PageSize>", "<PageSize>0</PageSize>"));
			using(MainForm form = ViewerTests.Start(uvw))
			{
				Assert.Equal(new[] {10000, 10000}, new[] {AppState.Current.PageSize, AppState.Current.PageCutoff});
				TransportForm view = form.MdiChildren.OfType<TransportForm>().Single();
				Assert.Equal(4, ViewerTests.All(view).OfType<DataGridView>().First().Rows.Count);
			}
		}
	}
}
