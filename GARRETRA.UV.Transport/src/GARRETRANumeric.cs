/*
 * A numeric cell value: a number, or a missing value shown as "." or its letter.
 */
namespace GARRETRA.UV.Utility
{
	public class GARRETRANumeric
	{
		private double	_value;
		private char	_missing;

		public GARRETRANumeric(double value)
		{
			_value = value;
		}

		public GARRETRANumeric(char missing)
		{
			_missing = missing;
		}

		public override string ToString()
		{
			if(_missing != '\0')
				return _missing.ToString();
			return _value.ToString();
		}
	}
}
