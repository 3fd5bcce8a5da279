/*
 * A data table column named after its variable, holding GARRETRACharacter or GARRETRANumeric values.
 */
using System.Data;

namespace GARRETRA.UV.Utility
{
	public class GARRETRAColumn: DataColumn
	{
		public GARRETRAColumn(GARRETRANamestr ns)
		: base(ns.Name, ns.IsCharacter() ? typeof(GARRETRACharacter) : typeof(GARRETRANumeric))
		{
		}
	}
}
