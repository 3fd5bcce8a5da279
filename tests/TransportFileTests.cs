/*
 * The transport reader on files written by shared/make_xpt from the specs in data/: two.xpt holds
 * PEOPLE (4 rows of 86 bytes) and SHORT (5 rows of 12 bytes, no label); n136.xpt has 136-byte namestrs.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GARRETRA.UV.Transport;
using GARRETRA.UV.Utility;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GARRETRA.UniViewer.Tests
{
	/// <summary>
	/// These tests and the viewer tests change the static AppState.Current. Run in parallel, one
	/// test's page size of 2 would page another test's data, which is why the assembly turns off
	/// parallel test runs.
	/// </summary>
	public class TransportFileTests
	{
		/// <summary>
		/// Resolves a file in a data folder beside the test assembly; the viewer and workspace
		/// tests use it too.
		/// </summary>
		internal static string DataFile(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
		}

		/// <summary>
		/// Compares cells by ToString, so numbers read as their display text, missing values as "."
		/// or their letter, and text without trailing blanks.
		/// </summary>
		private static string[] Column(DataTable table, string name)
		{
			return table.Rows.Cast<DataRow>().Select(r => r[name].ToString()).ToArray();
		}

		/// <summary>
		/// The expected counts are written as long literals (4L, 3L) because RowCount and
		/// ColumnCount are long. A boxed int 4 would not equal a boxed long 4, so int literals
		/// would fail the comparison.
		/// </summary>
		[Fact]
		public void DatasetsListEveryMemberWithItsHeaders()
		{
			TransportFile tf = new TransportFile(DataFile("two.xpt"));
			Assert.Equal(2, tf.Count);
			Assert.Equal("9.4", tf.GARRETRAVersion.Trim());
			Assert.Equal(new DateTime(2026, 12, 16, 10, 20, 30), tf.FileModified);
			GARRETRATransportDataset people = (GARRETRATransportDataset) tf.Datasets[0];
			Assert.Equal(new object[] {"PEOPLE", "People", 4L, 3L, "Linux"},
				new object[] {people.Name, people.Label, people.RowCount, people.ColumnCount, people.SASOS.Trim()});
			Assert.Equal(new DateTime(2026, 12, 16, 10, 20, 30), people.FileCreated);
			GARRETRADataset shortObs = tf.Datasets[1];
			// SHORT has no label in the file, and its Label reads back as its name.
			Assert.Equal(new object[] {"SHORT", "SHORT", 5L, 2L},
				new object[] {shortObs.Name, shortObs.Label, shortObs.RowCount, shortObs.ColumnCount});

			GARRETRADataset n136 = new TransportFile(DataFile("n136.xpt")).Datasets.Single();
			Assert.Equal(new object[] {"ONE", "One row", 1L, 1L}, new object[] {n136.Name, n136.Label, n136.RowCount, n136.ColumnCount});
			Assert.Equal(new[] {"3.5"}, Column(n136.Data, "V"));
		}

		[Fact]
		public void DataHoldsNumbersTextAndMissingValuesAndPages()
		{
			// Resets AppState to its defaults of 10000, so SHORT's 5 rows come out unpaged
			// whatever an earlier test changed.
			AppState.Current = new AppState();
			TransportFile tf = new TransportFile(DataFile("two.xpt"));
			DataTable people = tf.Datasets[0].Data;
			Assert.Equal(new[] {"Ann", "Bob", "Cy", "Di"}, Column(people, "NAME"));
			// "-2.5" comes from the sign bit of the IBM float; "." and "A" are missing values, a
			// marker byte followed by seven zero bytes.
			Assert.Equal(new[] {"34", "-2.5", ".", "A"}, Column(people, "AGE"));
			// An all-blank NOTE value reads as "" because GARRETRACharacter trims trailing blanks.
			Assert.Equal(new[] {"first", "", "x", "last"}, Column(people, "NOTE"));

			GARRETRADataset shortObs = tf.Datasets[1];
			shortObs.SetPaging();
			Assert.False(shortObs.IsPaged);
			Assert.Equal(new[] {"1", "0.25", "-7", "0", "1000000"}, Column(shortObs.Data, "X"));

			// New settings apply only after SetPaging is called again. With 5 rows and pages of 2,
			// the pages start at 0, 2 and 4, and the last page holds one row.
			AppState.Current.PageSize = 2;
			AppState.Current.PageCutoff = 2;
			shortObs.SetPaging();
			Assert.True(shortObs.IsPaged);
			Assert.Equal(new[] {"a", "b"}, Column(shortObs.Data, "C"));
			shortObs.CursorPosition = 2;
			Assert.Equal(new[] {"c", "d"}, Column(shortObs.Data, "C"));
			shortObs.CursorPosition = 4;
			Assert.Equal(new[] {"e"}, Column(shortObs.Data, "C"));
			// Each page read has closed its stream, so nothing holds the file.
			File.Open(tf.Filename, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Close();
		}

		/// <summary>
		/// Fetch works with no earlier Data or SetPaging call: start 1 and count 3 give the second
		/// to fourth X values.
		/// </summary>
		[Fact]
		public void FetchAsFirstCallGivesItsWindow()
		{
			GARRETRADataset shortObs = new TransportFile(DataFile("two.xpt")).Datasets[1];
			Assert.Equal(new[] {"0.25", "-7", "0"}, Column(shortObs.Fetch(1, 3), "X"));
		}

		[Fact]
		public void ContentsListsTheVariables()
		{
			DataTable contents = new TransportFile(DataFile("two.xpt")).Datasets[0].Contents;
			Assert.Equal(new[] {"NAME", "AGE", "NOTE"}, Column(contents, "Variable"));
			// The AGE row is numeric with width 8 and no decimals, which gives "BEST8."; with no
			// informat name and width 0, the informat cell is "".
			Assert.Equal(new[] {"2", "AGE", "Age", "Num", "8", "8", "BEST8.", ""}, contents.Rows[1].ItemArray.Select(o => o.ToString()));
		}

		[Fact]
		public void NotATransportFileRaisesIOException()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "just some text\n");
			// The lambda returns the Datasets property, so the exception comes from reading it.
			IOException e = Assert.Throws<IOException>(() => new TransportFile(path).Datasets);
			Assert.StartsWith("Invalid GARRETRA transport file, ", e.Message);

			// A file that ends inside the space padding after the variable descriptions.
			File.WriteAllBytes(path, File.ReadAllBytes(DataFile("n136.xpt")).Take(780).ToArray());
			// Runs on a task with a 10-second wait, so a reader that keeps looping at end of file
			// fails the test instead of hanging the run.
			Task<int> load = Task.Run(() => new TransportFile(path).Count);
			Assert.True(((IAsyncResult) load).AsyncWaitHandle.WaitOne(10000), "the reader did not stop at the end of the file");
			// A faulted task wraps its exception in an AggregateException; the reader's
			// IOException is its inner exception.
			Assert.IsType<IOException>(load.Exception.InnerException);
		}
	}
}
