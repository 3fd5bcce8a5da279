/*
 * Turns the raw bytes and texts of transport records into values: big-endian integers, record
 * dates such as "16DEC26:10:20:30", and 8-byte IBM 370 floating-point numbers.
 */
using System;
using System.Globalization;

namespace GARRETRA.UV.Utility
{
	public class GARRETRAConverter
	{
		public static short ParseShort(byte[] buff, int offset)
		{
			return (short)((buff[offset] << 8) | buff[offset+1]);
		}

		public static int ParseInt(byte[] buff, int offset)
		{
			return (ParseShort(buff, offset) << 16) | (ushort)ParseShort(buff, offset+2);
		}

		public static DateTime ParseGARRETRADate(string s)
		{
			return DateTime.ParseExact(s, "ddMMMyy:HH:mm:ss", CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Sign bit, a base-16 exponent biased by 64 and a 56-bit fraction. A first byte of '.',
		/// '_' or 'A' to 'Z' followed by zeros is a missing value.
		/// </summary>
		public static GARRETRANumeric XPTConvert(byte[] buff, int offset)
		{
			ulong fraction = 0;
			for(int i=1; i < 8; i++)
				fraction = (fraction << 8) | buff[offset+i];
			char first = (char) buff[offset];
			if(fraction == 0 && (first == '.' || first == '_' || (first >= 'A' && first <= 'Z')))
				return new GARRETRANumeric(first);
			double value = fraction / Math.Pow(2, 56) * Math.Pow(16, (first & 0x7F) - 64);
			return new GARRETRANumeric((first & 0x80) != 0 ? -value : value);
		}
	}
}
