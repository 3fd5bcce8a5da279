/*
 * One variable description (namestr) of a transport member, as the parser reads it.
 */
namespace GARRETRA.UV.Utility
{
	public class GARRETRANamestr
	{
		public enum Alignments { Left = 0, Right = 1 }

		public int Type;
		public int Length;
		public int Varnum;
		public string Name;
		public string Label;
		public string Format;
		public int FormatWidth;
		public int FormatDecimals;
		public Alignments Alignment;
		public string Informat;
		public int InformatLength;
		public int InformatDecimals;
		/// <summary>
		/// Byte offset of the value within an observation.
		/// </summary>
		public int Position;

		/// <summary>
		/// Type 2 is character, type 1 numeric.
		/// </summary>
		public bool IsCharacter()
		{
			return Type == 2;
		}
	}
}
