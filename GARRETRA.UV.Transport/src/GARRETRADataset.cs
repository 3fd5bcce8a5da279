/*
 * The base of every dataset the viewer shows: its name and label, its size, its rows (whole or a
 * page at a time from CursorPosition) and a table describing its variables.
 */
using System.Data;

namespace GARRETRA.UV.Utility
{
	public abstract class GARRETRADataset
	{
		public abstract string Name { get; set; }
		public abstract string Label { get; set; }
		public abstract long RowCount { get; }
		public abstract long ColumnCount { get; }
		public abstract int PageSize { get; set; }
		public abstract bool IsPaged { get; set; }
		public abstract long CursorPosition { get; set; }
		public abstract DataTable Data { get; }
		public abstract DataTable Contents { get; }
		public abstract DataTable CurrentViewTable { get; set; }
		public abstract DataTable DefaultViewTable { get; }
		public abstract void SetPaging();
		public abstract DataTable Fetch(long start, int count);
	}
}
