/*
 * A character cell value, kept without its padding blanks.
 */
namespace GARRETRA.UV.Utility
{
	public class GARRETRACharacter
	{
		private string _text;

		public GARRETRACharacter(char[] value, int start, int length)
		{
			_text = new string(value, start, length).TrimEnd();
		}

		public override string ToString()
		{
			return _text;
		}
	}
}
