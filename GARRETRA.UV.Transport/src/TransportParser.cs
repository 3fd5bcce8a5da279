/*
 * Parses the fixed 80-byte records of a transport file. ParseMetaData must run first to consume
 * the library header records. FillGARRETRADatasetContents is then called once per member: it checks the
 * member, descriptor and namestr headers, reads the variable descriptions, finds where the
 * observations start, counts them and leaves the stream at the next member header. ParseObsRecords
 * later seeks back to a member's stored data offset and turns a window of fixed-length
 * observations into table rows.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;

using GARRETRA.UV.Utility;

namespace GARRETRA.UV.Transport
{
	public class TransportParser
	{
		private const long _XPTRecLen = 80;
		private const byte _ASCIISpace = 32;

		internal static void ParseMetaData(TransportFile tfile, FileStream fs)
		{
			byte[] buff;
			char[] rawbuff;
			
			buff = new byte[_XPTRecLen];
			rawbuff = new char[_XPTRecLen];
			
			// The first record is read and discarded; only the second is checked.
			fs.Read(buff, 0, buff.Length);
			fs.Read(buff, 0, buff.Length);
			// Each byte becomes the character with the same code, so the string offsets below are
			// byte offsets.
			for(int i=0; i < buff.Length; i++)
				rawbuff[i] = Convert.ToChar(buff[i]);
			string s = new string(rawbuff, 0, rawbuff.Length);

			if(s.Substring(0, 8).CompareTo("GARRETRA") != 0 ||
					s.Substring(8, 8).CompareTo("GARRETRA") != 0 ||
					s.Substring(16, 8).CompareTo("SASLIB  ") != 0)
				throw new IOException("Invalid GARRETRA transport file, problem on second record");
			tfile.GARRETRAVersion = s.Substring(24, 8);
			tfile.SASOS = s.Substring(32, 8);
			tfile.FileCreated = GARRETRAConverter.ParseGARRETRADate(s.Substring(64, 16));

			fs.Read(buff, 0, buff.Length);
			for(int i=0; i < buff.Length; i++)
				rawbuff[i] = Convert.ToChar(buff[i]);
			tfile.FileModified = GARRETRAConverter.ParseGARRETRADate(new string(rawbuff, 0, 16));
		}

		internal static bool FillGARRETRADatasetContents(GARRETRATransportDataset xptds, FileStream fs)
		{
			byte[] buff;
			char[] rawbuff;
			bool eof = false;

			buff = new byte[_XPTRecLen];
			rawbuff = new char[_XPTRecLen];
			string buffstring = ReadBuff(fs, buff, rawbuff);

			// test header
			if(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******MEMBER  HEADER RECORD!!!!!!!") != 0)
				throw new IOException("Invalid GARRETRA transport file, no Member Record");
			int nstrsize = 0;
			// Characters 74 to 77 give the namestr size in bytes; only 140 and 136 are accepted.
			if((buffstring.Substring(74, 4)).CompareTo("0140") == 0)
				nstrsize = 140;
			else if((buffstring.Substring(74, 4)).CompareTo("0136") == 0)
				nstrsize = 136;
			else
				throw new IOException("Invalid GARRETRA transport file, namestr size is invalid");
			buffstring = ReadBuff(fs, buff, rawbuff);

			// read descriptor	
			if(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******DSCRPTR HEADER RECORD!!!!!!!") != 0)
				throw new IOException("Invalid GARRETRA transport file, no DSCRPTR Record");
			buffstring = ReadBuff(fs, buff, rawbuff);
			if(buffstring.Substring(0, 8).CompareTo("GARRETRA") != 0)
				throw new IOException("Invalid GARRETRA transport file, invalid DESCRPTR record");
			// Descriptor layout: name at 8, "SASDATA " at 16, version at 24, OS at 32 and creation
			// date at 64. The next record holds the modification date at 0 and the label at 32.
			xptds.Name = new string(rawbuff, 8, 8).TrimEnd();

			if(buffstring.Substring(16, 8).CompareTo("SASDATA ") != 0)
				throw new IOException("Invalid GARRETRA transport file, invalid DESCRPTR record");
			xptds.GARRETRAVersion  = new string(rawbuff, 24, 8);
			xptds.SASOS  = new string(rawbuff, 32, 8);
			xptds.FileCreated = GARRETRAConverter.ParseGARRETRADate(new string(rawbuff, 64, 16));
			buffstring = ReadBuff(fs, buff, rawbuff);
			xptds.FileModified = GARRETRAConverter.ParseGARRETRADate(new string(rawbuff, 0, 16));
			xptds.Label = new string(rawbuff, 32, 48).Trim();
		
			//  read namestr
			buffstring =  ReadBuff(fs, buff, rawbuff);
			if(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******NAMESTR HEADER RECORD!!!!!!!") != 0)
				throw new IOException("Invalid GARRETRA transport file, invalid NAMESTR record");
			xptds.VarCount = Convert.ToInt32(new string(rawbuff, 54, 4));
			if(xptds.VarCount == 0)
				throw new IOException("Invalid GARRETRA transport file, varcount = 0");
			xptds.Namestrs = new List<GARRETRANamestr>();
			for(int i=0; i < xptds.VarCount; i++)
			{
				GARRETRANamestr ns = new GARRETRANamestr();
				ParseNamestr(ns, fs, nstrsize);
				xptds.Namestrs.Add(ns);	
			}

			byte[] tstBuff = new byte[1];
			// dispose spaces
			do
			{
				// The namestrs are followed by space padding, skipped one byte at a time. The
				// first byte that is not a space has to be the 'H' of the OBS header; at the end
				// of the file the byte stays 0.
				tstBuff[0] = 0;
				fs.Read(tstBuff, 0, 1);
			}while(tstBuff[0] == _ASCIISpace);

			if(tstBuff[0] != 'H')
				throw new IOException("Invalid GARRETRA transport file, ran off end of namestrs");
			// Only the other 79 bytes are read. buff[0] still holds the 'H' of the NAMESTR header
			// read earlier, so the rebuilt string starts with the letter just consumed.
			fs.Read(buff, 1, buff.Length - 1);

			// check for OBS header...
			for(int i=0; i < buff.Length; i++)
				rawbuff[i] = Convert.ToChar(buff[i]);
			buffstring = new string(rawbuff, 0, rawbuff.Length);

			if(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******OBS     HEADER RECORD!!!!!!!") != 0)
				throw new IOException("Invalid GARRETRA transport file, invalid OBS header");

			xptds.DataLocation = fs.Position;

			// Scans 80-byte records until the next member header or a short read at end of file.
			while(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******MEMBER  HEADER RECORD!!!!!!!") != 0)
			{
				long read = fs.Read(buff, 0, buff.Length);
				if(read < _XPTRecLen)
				{
					eof = true;
					break;
				}
				for(int i=0; i < buff.Length; i++)
					rawbuff[i] = Convert.ToChar(buff[i]);
				buffstring = new string(rawbuff, 0, rawbuff.Length);
			}
			if(eof == false)
			{
				// Backs up over the member header and the record before it, then rereads that
				// record. buff now holds the last data record, and the stream sits at the start of
				// the next member header for the next call.
				fs.Seek(-2 * _XPTRecLen, SeekOrigin.Current);
				fs.Read(buff, 0, buff.Length);
			}
			
			// figure out number of records
			// buffsize is 80 byte aligned
			GARRETRANamestr lastns = xptds.Namestrs[xptds.Namestrs.Count-1];
			// The record length assumes the last variable ends furthest. The check below rejects
			// any variable that reaches past that length, and any numeric value longer than the
			// 8-byte conversion buffer.
			xptds.DataBuffSize = (long)lastns.Length + lastns.Position;
			if(xptds.DataBuffSize <= 0)
				throw new IOException("Invalid GARRETRA transport file, invalid observation length");
			foreach(GARRETRANamestr ns in xptds.Namestrs)
			{
				if(ns.Length < 0 || ns.Position < 0 ||
				   (long)ns.Position + ns.Length > xptds.DataBuffSize ||
				   (!ns.IsCharacter() && ns.Length > 8))
					throw new IOException("Invalid GARRETRA transport file, invalid NAMESTR record");
			}
			long curloc = fs.Position;
			// loc is the byte span from the first observation to the end of the member's data,
			// trailing pad included.
			long loc = curloc-xptds.DataLocation;

			long modloc = loc % xptds.DataBuffSize;
			
			// With records of 80 bytes or more, the pad is shorter than one observation, so
			// dropping the remainder gives the count: loc 800 with length 120 leaves 80, giving 6.
			if(xptds.DataBuffSize >= _XPTRecLen)
				xptds.ObsCount = (loc-modloc) / xptds.DataBuffSize;
			else
			{
				// With shorter records the pad can hold whole blank slots. The offset starts at
				// the last full slot of the final record and steps back while slots are all
				// spaces; if it passes the start, it checks one slot of the previous record.
				long offset = (_XPTRecLen-modloc) - xptds.DataBuffSize;
				while(offset >= 0)
				{
					if(!IsAllBlanks(buff, offset, xptds.DataBuffSize))
						break;
					offset -= xptds.DataBuffSize;
					if(offset < 0)
					{
						fs.Seek(offset-_XPTRecLen, SeekOrigin.Current);
						fs.Read(buff, 0, (int)xptds.DataBuffSize);
						if(IsAllBlanks(buff, 0, xptds.DataBuffSize))
							offset -= xptds.DataBuffSize;
						fs.Seek(curloc, SeekOrigin.Begin);
						break;
					}
				}
				// Example: length 16 and loc 160, with data in slots 0, 16 and 32 of the final
				// record. The offset goes 64, 48, 32, and (160-80+32+16)/16 gives 8: five
				// observations in the first record plus three.
				xptds.ObsCount = (loc-_XPTRecLen+offset+xptds.DataBuffSize) / xptds.DataBuffSize;
			}
			return eof;
		}

		/// <summary>
		/// True only when every byte in the range is an ASCII space; a zero length gives true.
		/// </summary>
		private static bool IsAllBlanks(byte[] buff, long offset, long length)
		{
			for(long i=offset; i < offset+length; i++)
				if(buff[i] != _ASCIISpace)
					return false;
			return true;
		}
		private static void ParseNamestr(GARRETRANamestr namestr, FileStream fs, int nstrsize)
		{
			char []result = new char[40];
			byte[] nsbuff = new byte[140];

			// A 136-byte namestr leaves the last four buffer bytes zero, and every field read
			// below ends by offset 88.
			fs.Read(nsbuff, 0, nstrsize);
		
			// Fixed offsets: type at 0, length at 4, varnum at 6, name at 8, label at 16, format
			// at 56 with width at 64, decimals at 66 and alignment at 68, informat at 72 with
			// length at 80 and decimals at 82, and the position within the observation at 84.
			namestr.Type = GARRETRAConverter.ParseShort(nsbuff, 0);
			namestr.Length = GARRETRAConverter.ParseShort(nsbuff, 4);
			namestr.Varnum = GARRETRAConverter.ParseShort(nsbuff, 6);
			
			for(int i=0; i < 8; i++)
				result[i] = Convert.ToChar(nsbuff[i+8]);
			namestr.Name = new string(result, 0, 8).Trim();

			for(int i=0; i < 40; i++)
				result[i] = Convert.ToChar(nsbuff[i+16]);
			namestr.Label = new string(result, 0, 40).Trim();

			for(int i=0; i < 8; i++)
				result[i] = Convert.ToChar(nsbuff[i+56]);
			namestr.Format = new string(result, 0, 8).Trim();
			namestr.FormatWidth = GARRETRAConverter.ParseShort(nsbuff, 64);
			namestr.FormatDecimals = GARRETRAConverter.ParseShort(nsbuff, 66);
			namestr.Alignment = (GARRETRANamestr.Alignments) GARRETRAConverter.ParseShort(nsbuff, 68);

			for(int i=0; i < 8; i++)
				result[i] = Convert.ToChar(nsbuff[i+72]);
			namestr.Informat = new string(result, 0, 8).Trim();
			namestr.InformatLength = GARRETRAConverter.ParseShort(nsbuff, 80);
			namestr.InformatDecimals = GARRETRAConverter.ParseShort(nsbuff, 82);

			namestr.Position = GARRETRAConverter.ParseInt(nsbuff, 84);
		}

		private static string ReadBuff(FileStream fs, byte[] buff, char[] raw)
		{
			if(buff == null)
				throw new ArgumentNullException("buff");
			if(raw == null)
				throw new ArgumentNullException("raw");
			if(raw.Length < buff.Length)
				throw new ArgumentException("raw.Length must be >= buff.Length");
			
			// Returns a string of raw.Length characters, each mapped from the byte with the same
			// code.
			fs.Read(buff, 0, buff.Length);
			for(int i=0; i < buff.Length; i++)
				raw[i] = Convert.ToChar(buff[i]);
			return new string(raw, 0, raw.Length);
		}

		internal static void ParseObsRecords(GARRETRATransportDataset xptds, FileStream fs, long start, int count)
		{
		  // assume position at first dataset...
			fs.Seek(xptds.DataLocation, SeekOrigin.Begin);

			GARRETRANamestr lastns = xptds.Namestrs[xptds.Namestrs.Count-1];
			long reclen = (long)lastns.Length + lastns.Position;
			byte[] buff = new byte[_XPTRecLen];
			char[] rawbuff = new char[_XPTRecLen];
			DataRow dr = null;

			// Steps back over the OBS header and rereads it as a check, which leaves the stream at
			// the first observation again.
			fs.Seek(-_XPTRecLen, SeekOrigin.Current);
			string buffstring = ReadBuff(fs, buff, rawbuff);
			if(buffstring.Substring(0, 48).CompareTo("HEADER RECORD*******OBS     HEADER RECORD!!!!!!!") != 0)
				throw new IOException("Invalid GARRETRA transport file, invalid OBS header");

			// An empty request, or a start past the last observation, returns no rows, but only
			// after the header check.
			if(count <= 0 || start >= xptds.ObsCount)
				return;
			if(reclen <= 0)
				throw new IOException("Invalid GARRETRA transport file, invalid observation length");
			foreach(GARRETRANamestr vns in xptds.Namestrs)
			{
				if(vns.Length < 0 || vns.Position < 0 ||
				   (long)vns.Position + vns.Length > reclen ||
				   (!vns.IsCharacter() && vns.Length > 8))
					throw new IOException("Invalid GARRETRA transport file, invalid NAMESTR record");
			}
			byte[] reader = new byte[reclen];

			// Skips start whole records: start 200 with length 16 moves 3200 bytes.
			if(start > 0)
				fs.Seek(start * reclen, SeekOrigin.Current);
	
			for(int row = 0; row < count; row++)
			{
				// Stops at the last observation, so a final page may hold fewer than count rows.
				if(start + row >= xptds.ObsCount)
					return;

				fs.Read(reader, 0, reader.Length);
				dr = xptds.Data.NewRow();
				for(int i=0; i < xptds.Namestrs.Count; i++)
				{
					GARRETRANamestr ns = xptds.Namestrs[i];

					if(ns.IsCharacter())
					{
						char[] chars = new char[ns.Length];
						for(int j = 0; j < ns.Length; j++)
							chars[j] = Convert.ToChar(reader[j+ns.Position]);

						GARRETRACharacter sC = new GARRETRACharacter(chars, 0, ns.Length);
						dr[ns.Name] = sC;
					}
					else
					{
						// A numeric value shorter than 8 bytes is copied to the front of a zeroed
						// buffer, so the remaining bytes stay zero.
						byte[] bytes = new byte[8];
						System.Buffer.BlockCopy(reader, ns.Position, bytes, 0, ns.Length);
						GARRETRANumeric sN = GARRETRAConverter.XPTConvert(bytes, 0);
						dr[ns.Name] = sN;
					}
				}
				xptds.Data.Rows.Add(dr);
			}
		}
	}
} // end namespace GARRETRA.UV.Transport
