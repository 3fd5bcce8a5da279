/*
 * Describes a dataset's variables as a table for display, one row per variable.
 */
using System.Data;

namespace GARRETRA.UV.Utility
{
	public class GARRETRAContents
	{
		private DataTable _table;

		public GARRETRAContents()
		{
			_table = new DataTable("Contents");
			foreach(string column in new string[] {"#", "Variable", "Label", "Type", "Length", "Position", "Format", "Informat"})
				_table.Columns.Add(column);
		}

		public DataTable DisplayTable
		{
			get { return _table; }
		}

		public void AddVariable(GARRETRANamestr ns)
		{
			_table.Rows.Add(ns.Varnum, ns.Name, ns.Label, ns.IsCharacter() ? "Char" : "Num", ns.Length, ns.Position,
				FormatName(ns.Format, ns.FormatWidth, ns.FormatDecimals),
				FormatName(ns.Informat, ns.InformatLength, ns.InformatDecimals));
		}

		/// <summary>
		/// Writes a format as name, width, "." and decimals, such as BEST8. or 8.2; empty when unset.
		/// </summary>
		private static string FormatName(string name, int width, int decimals)
		{
			if(name.Length == 0 && width == 0)
				return "";
			return name + (width > 0 ? width.ToString() : "") + "." + (decimals > 0 ? decimals.ToString() : "");
		}
	}
}
