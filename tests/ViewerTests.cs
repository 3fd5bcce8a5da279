/*
 * The viewer as Program.cs starts it: a MainForm given the command-line paths. Needs a display
 * (xvfb-run).
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using GARRETRA.UV.IMVA.Formats;
using GARRETRA.UV.Utility;
using GARRETRA.UV.Widgets;
using Xunit;

namespace GARRETRA.UniViewer.Tests
{
	public class ViewerTests
	{
		/// <summary>
		/// Depth-first: each control is listed right before its descendants, in Controls order.
		/// Items takes the top-level items of every ToolStrip, including menu and status strips,
		/// but not the items of drop-down menus.
		/// </summary>
		internal static IEnumerable<Control> All(Control control)
		{
			return control.Controls.Cast<Control>().SelectMany(c => new[] {c}.Concat(All(c)));
		}

		internal static IEnumerable<ToolStripItem> Items(Control control)
		{
			return All(control).OfType<ToolStrip>().SelectMany(s => s.Items.Cast<ToolStripItem>());
		}

		/// <summary>
		/// Builds the main window, which opens each path while it is being constructed, and then
		/// shows it.
		/// </summary>
		internal static MainForm Start(params string[] args)
		{
			MainForm form = new MainForm(args);
			form.Show();
			return form;
		}

		/// <summary>
		/// Reads FormattedValue, so each cell is compared as the grid displays it.
		/// </summary>
		private static string[] Column(DataGridView grid, string name)
		{
			return grid.Rows.Cast<DataGridViewRow>().Select(r => (string) r.Cells[name].FormattedValue).ToArray();
		}

		[Fact]
		public void StartShowsMenuStatusAndWelcome()
		{
			using(MainForm form = Start())
			{
				Assert.Equal("UniViewer", form.Text);
				Assert.True(form.IsMdiContainer);
				ToolStripMenuItem file = (ToolStripMenuItem) form.MainMenuStrip.Items[0];
				Assert.Equal("&File", file.Text);
				Assert.Equal(new[] {"&Open...", "Open &Workspace...", "&Save Workspace...", "E&xit"}, file.DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text));
				Assert.Contains(Items(form), i => i.Text == "Ready");
				// With no arguments the only child window is the welcome window.
				Assert.IsType<WelcomeForm>(form.MdiChildren.Single());
			}
		}

		[Fact]
		public void TextFileOpensWithTextTitlePathAndProperties()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "first line\nsecond line");
			using(MainForm form = Start(path))
			{
				TextForm view = (TextForm) form.MdiChildren.Single();
				Assert.Equal(Path.GetFileName(path), view.Text);
				Assert.Equal("first line\nsecond line", All(view).OfType<TextViewControl>().Single().Text);
				Assert.Contains(Items(view), i => i.Text == path);
				// The properties grid shows a FileInfo for the same full path as the text.
				Assert.Equal(path, ((FileInfo) All(view).OfType<FilePropertiesControl>().Single().SelectedObject).FullName);
			}
		}

		[Fact]
		public void TransportFileShowsMembersRowsContentsAndPages()
		{
			string path = TransportFileTests.DataFile("two.xpt");
			using(MainForm form = Start(path))
			{
				TransportForm view = (TransportForm) form.MdiChildren.Single();
				Assert.Equal("two.xpt", view.Text);
				Assert.Contains(Items(view), i => i.Text == path);
				ToolStripComboBox members = Items(view).OfType<ToolStripComboBox>().Single();
				Assert.Equal(new[] {"PEOPLE", "SHORT"}, members.Items.Cast<string>());
				// The first grid is Data and the last is Contents, because All follows Controls
				// order and the Data tab was added first.
				DataGridView data = All(view).OfType<DataGridView>().First();
				DataGridView contents = All(view).OfType<DataGridView>().Last();
				Assert.Equal(new[] {"34", "-2.5", ".", "A"}, Column(data, "AGE"));
				Assert.Equal(new[] {"NAME", "AGE", "NOTE"}, Column(contents, "Variable"));

				// These are set before SHORT is picked, because the pick is what calls SetPaging.
				// They stay at 2 after the test.
				AppState.Current.PageSize = 2;
				AppState.Current.PageCutoff = 2;
				members.SelectedIndex = 1;
				ToolStripItem previous = Items(view).Single(i => i.Text.Contains("Previous"));
				ToolStripItem next = Items(view).Single(i => i.Text.Contains("Next"));
				Assert.Equal(new[] {"a", "b"}, Column(data, "C"));
				Assert.False(previous.Enabled);
				// The clicks move the cursor from 0 to 2 and then to 4. At 4, 4+2<5 is false, so
				// Next turns off; Previous goes back to 2.
				next.PerformClick();
				Assert.Equal(new[] {"c", "d"}, Column(data, "C"));
				next.PerformClick();
				Assert.Equal(new[] {"e"}, Column(data, "C"));
				Assert.False(next.Enabled);
				previous.PerformClick();
				Assert.Equal(new[] {"c", "d"}, Column(data, "C"));
			}
		}
	}
}
