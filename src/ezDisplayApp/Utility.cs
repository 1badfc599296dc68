/*
 * Static helpers in exTools convert colors between full RGB and a packed one-byte RRRGGGBB form,
 * and turn pixel buffers into one-byte-per-pixel black/white data and then MSB-first bit rows.
 * They also convert, rotate and render GDI+ bitmaps, compute CRC-16 and CRC-32 checksums, apply
 * byte-wise table, XOR, AND and OR passes, and dump bytes as binary, hex, decimal or array-literal
 * text. The only shared state is the CRC-32 lookup table, built on the first fGetCRC32 call.
 * exTooltip draws an image kept in a control's Tag, and resolutionset is a plain holder of layout
 * values.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;   // Use this = Thread.Sleep(ms)
using System.Text;
using System.Globalization;   // UTF-8, Unicode converting and week of year.

namespace Utility
{
	public class exTools
	{
		/// <summary>
		/// Bit3ToByte ORs these masks in, one per set input bit; together they cover all eight bits
		/// (0xC0|0x38|0x07 = 0xFF).
		/// </summary>
		const byte HighBits = 0xc0;
		const byte MidBits = 0x38;
		const byte LowBits = 0x07;

		public static Cursor CreateCursor(Image img, int xHotSpot, int yHotSpot)
		{
			// Works on a Bitmap copy so any Image type works; the icon info read from its HICON is
			// edited and rebuilt with CreateIconIndirect, with fIcon false so the handle is a
			// cursor that uses the given hotspot.
			Bitmap bmp = new Bitmap(img);

			WinAPI.USER.IconInfo iinfo = new WinAPI.USER.IconInfo();
			WinAPI.USER.GetIconInfo(bmp.GetHicon(), ref iinfo);
			iinfo.xHotspot = xHotSpot;
			iinfo.yHotspot = yHotSpot;
			iinfo.fIcon = false;

			return new Cursor(WinAPI.USER.CreateIconIndirect(ref iinfo));
		}

		
		/// <summary>
		/// Spreads three bits over a byte: bit 2 sets the top two bits, bit 1 the middle three, bit
		/// 0 the low three; e.g. 5 (101) gives 0xC0|0x07 = 0xC7, and 7 gives 0xFF.
		/// </summary>
		public static byte Bit3ToByte(byte v)	// 3 bit to 8 bit
		{
			byte d = 0x00;

			if((v&0x04)!=0) d |= HighBits;
			if((v&0x02)!=0) d |= MidBits;
			if((v&0x01)!=0) d |= LowBits;

			return d;
		}
		public static byte Bit2ToByte(byte v)	// 2 bit to 8 bit
		{
			// Scales 0..3 linearly to 0, 85, 170, 255; higher input bits are masked off.
			return Convert.ToByte((v & 3) * 255 / 3);
		}
		public static byte Convert3ByteToByte(byte r, byte g, byte b)
		{
			// Scales each channel down by integer division, truncating (r=128 gives 896/255 = 3),
			// then packs as RRRGGGBB; the largest result is 224+28+3 = 255, so it fits a byte.
			r = Convert.ToByte(r * 7 / 255);
			g = Convert.ToByte(g * 7 / 255);
			b = Convert.ToByte(b * 3 / 255);
			return Convert.ToByte((r << 5) + (g << 2) + b);
		}

		public static Color ConvertByteToColor(byte r, byte g, byte b)
		{
			// Each argument is treated as a two-bit level, so only 0..3 matter; alpha is forced
			// opaque.
			r = Bit2ToByte(r);
			g = Bit2ToByte(g);
			b = Bit2ToByte(b);
			return Color.FromArgb(0xFF, r, g, b);
		}
		public static Color ConvertByteToColor(byte v)
		{
			// Unpacks RRRGGGBB: bits 7-5 and 4-2 go through Bit3ToByte, bits 1-0 through
			// Bit2ToByte; e.g. 0x80 gives red 0xC0, green 0, blue 0.
			byte r = Bit3ToByte((byte)((v & 0xE0) >> 5));
			int g = Bit3ToByte((byte)((v & 0x1C) >> 2));
			int b = Bit2ToByte((byte)(v & 0x03));

			return Color.FromArgb(r, g, b);
		}
		

		public static void ExpandBit2Byte(ref byte[] src, int offset, ref byte[] target, int offset2, int len, byte ValFor0, byte ValFor1)
		{
			for (int ii = 0; ii < len; ii++)
			{
				// Bits are read MSB first: output ii comes from byte ii/8, mask 0x80 >> ii%8; for
				// ii = 9 that is byte 1, mask 0x40.
				target[ii + offset2] = ((src[offset + (ii / 8)]) & ((byte)(0x1 << (7 - (ii % 8))))) == 0 ? ValFor0 : ValFor1;
			}
		}
		
		public static void ConvertToBW(ref byte[] src, int offset, ref byte[] target, int offset2, int len, byte CriteriaVal, byte ValFor0, byte ValFor1)
		{
			int v1;

			for (int ii = 0; ii < len; ii++)
			{
				// Each pixel is four bytes, and bytes 1, 2 and 3 are weighted 30/59/11 out of 100;
				// e.g. 200, 100, 50 gives 12450/100 = 124, and that pixel becomes ValFor1 only if
				// 124 >= CriteriaVal.
				v1 = (src[offset + (ii * 4) + 1] * 30 + src[offset + (ii * 4) + 2] * 59 + src[offset + (ii * 4) + 3] * 11) / 100;
				target[ii + offset2] = v1>=CriteriaVal ? ValFor1 : ValFor0;
			}
		}

		public static string GetAssemblyVersion(string path = "")
		{
			string sAssemblyVersionInfo = string.Empty;
			try
			{
				// An empty path reads the running assembly's version; a null path throws inside
				// the try and so also yields the error text.
				if (path.Length == 0)
				{
					sAssemblyVersionInfo = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
				}
				else
				{
					sAssemblyVersionInfo = System.Reflection.Assembly.LoadFile(path).GetName().Version.ToString();
				}
			}
			catch (Exception)
			{
				sAssemblyVersionInfo = "Error : Can not get Version info";
			}

			return sAssemblyVersionInfo;
		}

		public static Bitmap ConvertBitmapFormat(Bitmap src, PixelFormat targetFormat)
		{
			// Both lock calls ask for targetFormat and the two bitmaps share a size, so
			// Stride*Height raw bytes are copied in one block; the caller owns the returned
			// bitmap.
			Bitmap srcCopy = new Bitmap(src);
			Rectangle rect = new Rectangle(0, 0, srcCopy.Width, srcCopy.Height);
			Bitmap newImage = new Bitmap(srcCopy.Width, srcCopy.Height, targetFormat);
			BitmapData bitmapData = srcCopy.LockBits(rect, ImageLockMode.ReadOnly, targetFormat);
			BitmapData newImageData = newImage.LockBits(rect, ImageLockMode.WriteOnly, targetFormat);

			WinAPI.Kernel.CopyMemory(newImageData.Scan0, bitmapData.Scan0, (bitmapData.Stride * bitmapData.Height));

			srcCopy.UnlockBits(bitmapData);
			newImage.UnlockBits(newImageData);
			srcCopy.Dispose();
			return newImage;
		}

		public static Bitmap RotateImage(Image img, RotateFlipType way = RotateFlipType.Rotate180FlipX)		// Rotate 180도 (RotateFlipType.Rotate180FlipNone) 만 해도 된다...
		{
			// The cast throws if img is not a Bitmap, and the rotation is applied in place, so the
			// caller's image is changed and the same object is returned.
			Bitmap tempImg = (Bitmap)img;

			tempImg.RotateFlip(way);
			return tempImg;
		}
		public static void RotateImage(ref Bitmap img, RotateFlipType way = RotateFlipType.Rotate180FlipX)		// Rotate 180도 (RotateFlipType.Rotate180FlipNone) 만 해도 된다...
		{
			img.RotateFlip(way);
		}

		// BW 이미지 데이터를 byte로 변환 한다.
		public static byte[] ConvertByteToBit(byte[] byteData, int offset, int ColWidth, int RowHeight)
		{
			int orgW, orgH;
			int re_byte_x, re_bit_x;
			int buf_pos;
			int rawData;

			// 80 columns ==> 10bytes/row, 1bit/column, 0가 black, 1이 white
			// offset 부터 가로 ColWidth, 세로 RowHeight 데이터를 비트 맵으로 convert한다.
			// (주) ColWidth/8의 나머지가 있으면 올림 처리 해야 한다. (한 가로 line의 byte 수로 line 의 시작 바이트 위치를 계산하므로)...수정함.
			int bytesPerRow = (ColWidth / 8);
			// Rows are rounded up to whole bytes, e.g. ColWidth 81 gives 10 + 1 = 11 bytes, so
			// every row starts at y*bytesPerRow.
			bytesPerRow += (ColWidth % 8 == 0 ? 0 : 1);
			byte[] bitData = new byte[bytesPerRow * RowHeight];

			for (int y = 0; y < RowHeight; y++)
			{
				for (int x = 0; x < ColWidth; x++)
				{
					orgW = x;
					orgH = y;
					if (orgH >= 0 && orgH < RowHeight && orgW >= 0 && orgW < ColWidth)	// range 체크...
					{
						re_byte_x = x / 8;
						re_bit_x = x % 8;
						buf_pos = (y * bytesPerRow) + re_byte_x;
						// Input is one byte per pixel, row-major with stride ColWidth starting at
						// offset; any nonzero byte becomes bit 1, placed MSB first in its output
						// byte.
						rawData = (byteData[offset + (orgH * (ColWidth)) + orgW] > 0 ? 0x1 : 0x0);
						bitData[buf_pos] |= (byte)(rawData << (7 - re_bit_x));
					}
				}
			}
			return bitData;
		}

		public static byte[] GetByteArrayFromImage(Bitmap img, ImageFormat fmt)
		{
			// A null image returns null rather than throwing; otherwise the bytes are the image
			// encoded in fmt.
			if (img == null) return null;
			MemoryStream ms = new MemoryStream();
			img.Save(ms, fmt);
			return ms.ToArray();
		}

		public static Image GetImageFromBytes(byte[] imgDataArray, bool bROM = true, RotateFlipType way = RotateFlipType.Rotate180FlipX)		// Rotate 180도 (RotateFlipType.Rotate180FlipNone) 만 해도 된다...
		{
			// ROM: BW 이미지 데이터가 rotate된 상태로 있다. 복원 하려면 한번더 180도 이동 시켜 주어야 한다...
			Image bmp = Image.FromStream(new MemoryStream(imgDataArray));
			// The MemoryStream is not disposed, since GDI+ needs the source stream open for as
			// long as an Image made from it is used.
			if (bROM == true) bmp.RotateFlip(way);
			
			return bmp;
		}
		public static byte[] GetPaletteValue(ref ColorPalette x)
		{
			byte[] paletteArr = new byte[256];	// For Case PixelFormat.Format8bppIndexed
			byte r, g, b;
			// Palette(256색) 값을 computing 한다. 
			for (int tIndex = 0; tIndex < 256; tIndex++)
			{
				Color c = x.Entries[tIndex];

				// Keeps the top 3 bits of red and green and the top 2 of blue, in the RRRGGGBB
				// layout of Convert3ByteToByte; e.g. (255,128,64) gives 0xE0|0x10|0x01 = 0xF1. The
				// palette needs at least 256 entries.
				r = (byte)(c.R & 0xE0);
				g = (byte)((c.G & 0xE0)>>3);
				b = (byte)((c.B & 0xC0)>>6);

				paletteArr[tIndex] = r;
				paletteArr[tIndex] |= g;
				paletteArr[tIndex] |= b;
			}
			return paletteArr;
		}

		public static Size GetTextImageSize(string sImageText, string fntName = "Georgia", FontStyle fntStyle = FontStyle.Regular, int fntSize = 20)
		{
			// A 1x1 bitmap only supplies a Graphics to measure with; the font size is in pixels
			// and the float size is truncated to int.
			Bitmap tmpbmp = new Bitmap(1, 1);
			Size szText = new Size();

			Font f = new Font(fntName, fntSize, fntStyle, GraphicsUnit.Pixel);

			Graphics g = Graphics.FromImage(tmpbmp);
			szText.Width = (int)g.MeasureString(sImageText, f).Width;
			szText.Height = (int)g.MeasureString(sImageText, f).Height;
			g.Dispose();
			f.Dispose();
			tmpbmp.Dispose();
			return szText;
		}

		public static Bitmap CreateImageFromText(Size bmpSize, string sImageText, Color forecolor, Color backcolor, string fntName = "Georgia", FontStyle fntStyle = FontStyle.Regular, int fntSize = 20, bool bMultiline = false)
		{
			Font f = new Font(fntName, fntSize, fntStyle, GraphicsUnit.Pixel);

			// The caller owns the returned bitmap; when bMultiline is true, drawing into the full
			// rectangle makes DrawString wrap lines at its width.
			Bitmap bmp = new Bitmap(bmpSize.Width, bmpSize.Height, PixelFormat.Format32bppRgb);

			Graphics g = Graphics.FromImage(bmp);
			g.Clear(backcolor);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;
			SolidBrush b = new SolidBrush(forecolor);
			if (bMultiline == true)	// 범위만이라도 정해 줌. wrap 되면서 출력 함.
				g.DrawString(sImageText, f, b, new Rectangle(0, 0, bmpSize.Width, bmpSize.Height));
			else
				g.DrawString(sImageText, f, b, (float)0, (float)0);
			g.Flush();
			b.Dispose();
			g.Dispose();
			f.Dispose();
			return bmp;
		}

		public static void DrawTextImage(Bitmap drawBmp, int x, int y, string sImageText, Color forecolor, Color backcolor, string fntName = "Georgia", FontStyle fntStyle = FontStyle.Regular, int fntSize = 20)
		{
			Font f = new Font(fntName, fntSize, fntStyle, GraphicsUnit.Pixel);
			Graphics g = Graphics.FromImage(drawBmp);
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

			// This hint draws without antialiasing, so text pixels take only the fore color,
			// unlike CreateImageFromText.
			g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

			SolidBrush b = new SolidBrush(forecolor);
			g.DrawString(sImageText, f, b, (float)x, (float)y);
			g.Flush();
			b.Dispose();
			g.Dispose();
			f.Dispose();
		}


		public static void CountDown(int iMin, int iSec)
		{
			ManualResetEvent mre = new ManualResetEvent(false);
			int iTotalTime;
			// Total wait in milliseconds, e.g. 1 min 30 s gives 90000; a total of zero or less
			// returns at once.
			iTotalTime = iMin * 60 + iSec;
			iTotalTime *= 1000;

			Thread.Sleep(0);
			// The event is never set, so WaitOne blocks the calling thread for the whole timeout.
			if (iTotalTime > 0) mre.WaitOne(iTotalTime);		// 기다려라 실제로 delay됨.
		}


		#region CRC 관련
		/// <summary>
		/// Created and filled once by InitCRC32 on the first fGetCRC32 call and shared by every
		/// later call.
		/// </summary>
		static uint[] crc32_Table;

		private static void _fGenerateCRC32Table()
		{
			uint accum;
			uint fpoly = 0xEDB88320;	// poly.

			for (int i = 0; i < 256; i++)
			{
				// Each entry is the index shifted right eight times, XORing the reflected
				// polynomial whenever the bit shifted out is 1.
				accum = (uint)i;
				for (int j = 8; j > 0; j--)
				{
					if ((accum & 1) > 0)
						accum = (accum >> 1) ^ fpoly;
					else
						accum >>= 1;
				}
				crc32_Table[i] = accum;
			}
		}

		// CRC 16
		public static ushort fGetCRC16(ref byte[] data, int posStart)
		{
			// Passes data.Length as the end, so the checksum runs from posStart to the end of the
			// array.
			return fGetCRC16(ref data, posStart, data.Length);
		}

		public static ushort fGetCRC16(ref byte[] data, int posStart, int length)
		{
			// Starts from 0xFFFF; each byte is XORed into the low bits, then eight right shifts
			// XOR 0xA001 whenever a 1 bit falls out. The loop runs from posStart up to the index
			// given by length, which is an end index here, not a count.
			ushort crc = 0xffff;
			char lb;

			for (int i = posStart; i < length; i++)
			{
				crc ^= data[i];
				for (int k = 0; k < 8; k++)
				{
					lb = (char)(crc & 0x01);
					crc = (ushort)((crc >> 1) & 0x7fff);
					if (lb == 1)
						crc ^= 0xa001;
				}
			}

			return crc;
		}

		// CRC 32 계산용.
		public static uint fGetCRC32(ref byte[] buf, int posStart, int len)
		{
			// Runs over len bytes from posStart with an all-ones start value and inverts the
			// result at the end, one table lookup per byte.
			uint val = 0xFFFFFFFF;

			if (crc32_Table == null) InitCRC32();

			for (int i = 0; i < len; i++)
				val = ((val >> 8) & 0x00FFFFFF) ^ crc32_Table[((int)val ^ buf[posStart + i]) & 0xFF];

			return val ^ 0xFFFFFFFF;
		}

		private static void InitCRC32()
		{
			if (crc32_Table == null)
			{
				crc32_Table = new uint[256];
				exTools._fGenerateCRC32Table();
			}
		}

		#endregion

		#region 버퍼 데이터 프로세싱 관련 함수

		static int getHexVal(char hex)
		{
			// Subtracts 48 for '0'..'9' and 55 otherwise, so 'A'..'F' give 10..15; it expects
			// upper case, which is why callers upper-case first.
			return hex - (hex < ':' ? 48 : 55);
		}
		static int getHexVal(byte hex)
		{
			return hex - (hex < '9' + 1 ? 48 : 55);
		}

		public static void fXCHG(ref byte[] data, ref byte[] table, int offset = 0, int cnt = -1)
		{
			int cntEnd;
			// Range rule shared by the byte-pass helpers: cnt -1, or a count running past the
			// array, ends at data.Length; otherwise it ends at offset+cnt.
			if (cnt == -1) cntEnd = data.Length;
			else if (cnt + offset > data.Length) cntEnd = data.Length;
			else cntEnd = cnt + offset;

			for (int i = offset; i < cntEnd; i++)
			{
				// Each byte becomes its own table entry, so the table needs 256 entries to cover
				// every byte value.
				data[i] = table[data[i]];
			}
		}

		public static void fXOR(ref byte[] data, int offset = 0, int cnt = -1, byte val = 0xFF)
		{
			int cntEnd;
			if (cnt == -1) cntEnd = data.Length;
			else if (cnt + offset > data.Length) cntEnd = data.Length;
			else cntEnd = cnt + offset;

			for (int i = offset; i < cntEnd; i++)
			{
				// With the default 0xFF every byte in the range is inverted.
				data[i] ^= val;
			}
		}
		public static void fAND(ref byte[] data, int offset = 0, int cnt = -1, byte val = 0xFF)
		{
			int cntEnd;
			if (cnt == -1) cntEnd = data.Length;
			else if (cnt + offset > data.Length) cntEnd = data.Length;
			else cntEnd = cnt + offset;

			for (int i = offset; i < cntEnd; i++)
			{
				// The default 0xFF leaves bytes unchanged, so callers pass a mask to clear bits.
				data[i] &= val;
			}
		}
		public static void fOR(ref byte[] data, int offset = 0, int cnt = -1, byte val = 0x00)
		{
			int cntEnd;
			if (cnt == -1) cntEnd = data.Length;
			else if (cnt + offset > data.Length) cntEnd = data.Length;
			else cntEnd = cnt + offset;

			for (int i = offset; i < cntEnd; i++)
			{
				// The default 0x00 leaves bytes unchanged, so callers pass the bits to set.
				data[i] |= val;
			}
		}

		// HEX To BIN
		public static byte[] fConvertHexStringToBinary(string hex)
		{
			// Odd-length input returns null; e.g. "1a2B" becomes "1A2B" and then {0x1A, 0x2B}.
			// Characters that are not hex give no error, only whatever getHexVal computes for
			// them.
			if (hex.Length % 2 == 1) return null;	// cannot convert

			string hex2 = hex.ToUpper();

			byte[] hexData = ASCIIEncoding.ASCII.GetBytes(hex2);
			if(hexData.Length %2 == 1) return null;

			byte[] buf = new byte[hexData.Length >> 1];
			for (int i = 0; i < buf.Length; i++)
			{
				buf[i] = (byte)((getHexVal(hex2[i << 1]) << 4) + getHexVal(hex2[(i << 1) + 1]));
			}
			return buf;
		}

		/// ////////////////////////////////////////////////////////////////////
		// data배열의 내용을 화면에 뿌리질 않고 string으로 반환한다.
		public static string fGetBin01String(byte[] data, int startIdx = 0, int len = 0, int lineBytes = 0)
		{
			// Skips the first startIdx bytes and emits each later byte as eight binary digits plus
			// a space, e.g. 5 gives "00000101 "; it stops after len bytes when len is nonzero, and
			// null data gives an empty string.
			int idx = 0;
			int total = 0;
			string tempStr = string.Empty;

			if (data != null)
			{
				foreach (byte c in data)
				{
					total++;
					idx++;
					if (idx > startIdx)
					{
						tempStr += Convert.ToString(c, 2).PadLeft(8, '0');
						tempStr += " ";
					}
					if (len != 0 && (idx - startIdx == len)) break;
				}
			}

			return tempStr;
		}

		public static string fGetHexString(byte[] data, int startIdx = 0, int len = 0, int lineBytes = 0, bool bWithH = false)
		{
			int idx = 0;
			int total = 0;
			string tempStr = string.Empty;

			if (data != null)
			{
				foreach (byte c in data)
				{
					total++;
					idx++;
					if (idx > startIdx)
					{
						// Two upper-case digits per byte with no separator, e.g. {0x0A,0xFF} gives
						// "0AFF", or "0AH FFH " with bWithH.
						tempStr += c.ToString("X02");
						if (bWithH) tempStr += "H ";
					}
					if (len != 0 && (idx - startIdx == len)) break;
				}
			}

			return tempStr;
		}

		public static string fGetDecString(byte[] data, int startIdx = 0, int len = 0, int lineBytes = 0)
		{
			int idx = 0;
			int total = 0;						// 총 byte수 (start offset 포함)
			string tempStr = string.Empty;

			if (data != null)
			{
				foreach (byte c in data)
				{
					total++;
					idx++;
					if (idx > startIdx)
					{
						// Three zero-padded digits and a space per byte, e.g. 7 gives "007 ".
						tempStr += c.ToString("D3");
						tempStr += " ";
					}
					if (len != 0 && (idx - startIdx == len)) break;
				}
			}

			return tempStr;
		}

		public static string fGetCArrayString(byte[] data, int startIdx = 0, int lineBytes = 16)
		{
			int idx = 0;
			string tempStr;

			// The count is the number of bytes from startIdx on; e.g. {1,2} gives " Matrix[2] =
			// {", a line break, then "0x01,0x02 } ".
			tempStr = " Matrix[" + (data.Length - startIdx).ToString() + "] = {\r\n";

			for (int i = startIdx; i < data.Length; i++)
			{
				idx++;
				tempStr += "0x";
				tempStr += data[i].ToString("X02");
				// The comma test uses the array end, so the last element has no trailing comma.
				if (i < data.Length - 1) tempStr += ",";
			}
			tempStr += " } ";
			return tempStr;
		}

		public static string fGetPython1ArrayString(byte[] data, int startIdx = 0, int lineBytes = 16)
		{
			int idx = 0;
			string tempStr;

			tempStr = "Matrix  = [ \r\n";

			for (int i = startIdx; i < data.Length; i++)
			{
				idx++;
				// Each byte becomes a one-character Python string such as '\x0A'.
				tempStr += "'\\x";
				tempStr += data[i].ToString("X02");
				tempStr += "'";
				if (i < data.Length - 1) tempStr += ",";
			}
			tempStr += "\r\n]";
			return tempStr;
		}

		public static string fGetPython2ArrayString(byte[] data, int startIdx = 0, int lineBytes = 16)
		{
			int idx = 0;
			string tempStr;

			// Same layout as the C form, wrapped as a Python bytes([...]) call.
			tempStr = "Matrix  = bytes([\r\n";

			for (int i = startIdx; i < data.Length; i++)
			{
				idx++;
				tempStr += "0x";
				tempStr += data[i].ToString("X02");
				if (i < data.Length - 1) tempStr += ",";
			}
			tempStr += "\r\n])";
			return tempStr;
		}

		public static string fBinToUnicodeString(byte[] bc)
		{
			// Worst case each input byte becomes two UTF-16LE bytes, plus two for the terminator.
			byte[] tempbuf = new byte[bc.Length * 2 + 2];
			int idx = 0;
			for (int i = 0; i < bc.Length; i++)
			{
				// Decoding stops at the first CR LF pair.
				if (i + 1 < bc.Length && bc[i] == 0x0D && bc[i + 1] == 0x0A) break;
				if (i + 1 == bc.Length)	// 마지막 한바이트 = ASCII
				{
					tempbuf[idx++] = bc[i];
					tempbuf[idx++] = 0x00;
					break;
				}

				// A byte below 0x80 followed by a nonzero byte is taken as ASCII and padded with
				// 0x00; otherwise it and the next byte are copied as one UTF-16 unit, consuming
				// both. E.g. {0x41,0x42} gives 41 00 42 00, which decodes to "AB".
				if (bc[i] < 0x80 && bc[i + 1] != 0) // Check ASCII Code
				{
					tempbuf[idx++] = bc[i];
					tempbuf[idx++] = 0x00;
				}
				else
				{
					tempbuf[idx++] = bc[i++];
					tempbuf[idx++] = bc[i];
				}
			}
			tempbuf[idx++] = 0x00;
			tempbuf[idx] = 0x00;
			// idx is one past the first terminator byte, so idx-1 decodes exactly the built units;
			// an empty input decodes zero bytes to "".
			return System.Text.Encoding.Unicode.GetString(tempbuf, 0, idx - 1);

		}


		public static List<string> fSplitContentToStrings(string content)
		{
			List<string> lstStr = new List<string>();
			string tmpbuf;
			int end;
			int begin = 0;
			do
			{
				// Splits on CR and trims a leading LF from each piece, so CR LF and lone CR both
				// break lines and empty pieces are dropped; e.g. "a\r\n\r\nb" gives "a" and "b". A
				// lone LF does not split.
				end = content.IndexOf('\r', begin);
				if (end >= 0) tmpbuf = content.Substring(begin, end - begin);
				else tmpbuf = content.Substring(begin);
				tmpbuf = tmpbuf.TrimStart('\n');
				if (tmpbuf.Length > 0) lstStr.Add(tmpbuf);
				begin = end + 1;
			} while (end != -1);

			return lstStr;
		}

		public static string fRemoveSpace(string data)
		{
			while (true)
			{
				// Only the space character is removed; tabs and other whitespace stay.
				int spacePoint = data.IndexOf(' ');
				if (spacePoint >= 0)
				{
					data = data.Substring(0, spacePoint) + data.Substring(spacePoint + 1);
				}
				else break;
			}
			return data;
		}

		public static byte[] fConvt4bytes(int data)
		{
			byte[] ret = new byte[4];
			int tempData = data;
			for (int i = 0; i < 4; i++)
			{
				// Little-endian: 0x12345678 gives {0x78,0x56,0x34,0x12}; a negative value yields
				// its two's-complement bytes.
				ret[i] = (byte)(tempData & 0xFF);
				tempData >>= 8;
			}
			return ret;
		}

		public static void fConvt4bytes(int data, ref byte[] bytedata, int offset)
		{
			int tempData = data;
			for (int i = 0; i < 4; i++)
			{
				// Writes offset..offset+3, so the array needs four bytes from offset.
				bytedata[i + offset] = (byte)(tempData & 0xFF);
				tempData >>= 8;
			}
		}


		public static ulong fGetValueFromBytes(byte[] buf, int pos, int len)
		{
			ulong val = 0;

			// Reads len bytes little-endian into a ulong, capped at 8; e.g. {0x78,0x56} gives
			// 0x5678, and len 0 gives 0.
			if (len > 8) len = 8;
			for (int i = len - 1; i >= 0; i--)
			{
				val = val << 8;
				val += buf[pos + i];
			}
			return val;
		}

		// Unicode string의 유무를 판단 한다.
		public static bool IsUniCodeString(string veriString)
		{
			// ASCII encoding turns any character above 0x7F into '?', so the round trip differs
			// exactly when such a character is present.
			System.Text.Encoding latin = System.Text.Encoding.ASCII;
			byte[] latinBytes = latin.GetBytes(veriString.ToCharArray());
			string convertedString = latin.GetString(latinBytes);
			return convertedString != veriString ? true : false;
		}

		/// <summary>
		/// data must already hold at least ucs.Length bytes, since exactly that many are copied.
		/// </summary>
		public static void fStringToAsciiBytes(string ucs, ref byte[] data)
		{
			// data : byte를 new[string.length]로 생성 해 두어야 한다.
			// 이 함수는 string to Ascii byte[]로 변경
			Array.Copy(Encoding.ASCII.GetBytes(ucs.ToCharArray()), data, ucs.Length);
		}
		public static byte[] fStringToAsciiBytes(string ucs)
		{
			return Encoding.ASCII.GetBytes(ucs.ToCharArray());
		}


		/// ////////////////////////////////////////////////////////////////////
		//  시간 offset 을 구한다.
		public static DateTime fGetTimeOffset(DateTime refTime, int nDays, int nHours)
		{
			// If days and hours have opposite signs the time is returned unchanged; e.g. -1 day,
			// -2 hours gives a -26 h span whose 26 h duration is subtracted.
			if (nDays * nHours < 0) return refTime;

			TimeSpan tspan = new TimeSpan(nDays, nHours, 0, 0);
			if (nDays >= 0)
				return refTime.Add(tspan);
			else
				return refTime.Subtract(tspan.Duration());

		}

		public static int fGetWeekNumber(DateTime dtPassed)
		{
			CultureInfo ciCurr = CultureInfo.CurrentCulture;
			// Uses the current culture's calendar: week 1 is the week holding January 1, with
			// weeks starting on Monday.
			return ciCurr.Calendar.GetWeekOfYear(dtPassed, CalendarWeekRule.FirstDay, DayOfWeek.Monday);
		}
		#endregion

	}

	class exTooltip : ToolTip
	{
		struct imgTagInfo
		{
			public Size imgSize;
			public Image imageData;
		}
		public exTooltip()
		{
			// Owner drawing lets OnPopup size the tip and OnDraw paint the image instead of text.
			base.OwnerDraw = true;
			base.Popup += new PopupEventHandler(this.OnPopup);
			base.Draw += new DrawToolTipEventHandler(this.OnDraw);
		}

		public void SetTipImage(Control ctrlObj, Image img)
		{
			imgTagInfo imgInfo;
			imgInfo.imageData = img;
			imgInfo.imgSize = img.Size;
			// Overwrites the control's Tag; every control shown with this tooltip needs this call
			// first, since both handlers unbox Tag as imgTagInfo.
			ctrlObj.Tag = imgInfo;
		}

		private void OnPopup(object sender, PopupEventArgs e)
		{
			Control ctrl = e.AssociatedControl;

			e.ToolTipSize = ((imgTagInfo)(ctrl.Tag)).imgSize;
		}

		private void OnDraw(object sender, DrawToolTipEventArgs e)
		{
			Graphics g = e.Graphics;
			TextureBrush tb = new TextureBrush(((imgTagInfo)(e.AssociatedControl.Tag)).imageData);
			// The image fills the tip as a texture, drawn at its own size to match the size set in
			// OnPopup.
			g.FillRectangle(tb, e.Bounds);
			tb.Dispose();
		}
	}

	/// <summary>
	/// A value type, so Set or Clear on a copy does not change the original.
	/// </summary>
	public struct resolutionset
	{
		public int Width;		// Width*Height Mode*Freq.color
		public int Height;
		public int PosX;		// resolution, grid size
		public int PosY;
		public byte GridSize;
		public bool bUseScrollBar;
		public int ScrollX;
		public int ScrollY;
		public bool bUsePicBox;
		public int PicBoxX;		// control panel pos x
		public int PicBoxY;

		/// <summary>
		/// The constructor and Set assign the same fields with the same defaults.
		/// </summary>
		public resolutionset(int W, int H, byte G, int X, int Y, bool busepb = true, int pbX = 920, int pbY = 7, bool bUseScroll = false, int ScX = 0, int ScY = 0)
		{
			Width = W;
			Height = H;
			GridSize = G;
			PosX = X;
			PosY = Y;
			bUseScrollBar = bUseScroll;
			bUsePicBox = busepb;
			PicBoxX = pbX;
			PicBoxY = pbY;
			ScrollX = ScX;
			ScrollY = ScY;
		}
		public void Set(int W, int H, byte G, int X, int Y, bool busepb = true, int pbX = 920, int pbY = 7, bool bUseScroll = false, int ScX = 0, int ScY = 0)
		{
			Width = W;
			Height = H;
			GridSize = G;
			PosX = X;
			PosY = Y;
			bUseScrollBar = bUseScroll;
			bUsePicBox = busepb;
			PicBoxX = pbX;
			PicBoxY = pbY;
			ScrollX = ScX;
			ScrollY = ScY;
		}
		public void Clear()
		{
			Width = 0;
			Height = 0;
			GridSize = 0;
			PosX = 0;
			PosY = 0;
			bUseScrollBar = false;
			bUsePicBox = false;
			PicBoxX = 0;
			PicBoxY = 0;
			ScrollX = 0;
			ScrollY = 0;
		}
	}
}
