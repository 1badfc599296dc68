/*
 * Gathers static helpers used across the program: type lookup by name, stream and file copying,
 * date and time formatting, blocking waits, directory creation, text, hex and decimal parsing,
 * little-endian integer packing, in-place byte masking, image resizing, and nested helpers for
 * Chinese script mapping, random draws and CRC checksums. Many helpers report failure by returning
 * null or false and hand any caught exception back through an out parameter instead of throwing.
 * Get2Bytes, Get4bytes and Get8Bytes write the least significant byte first, and GetValueFromBin
 * reads that same order, so packed values round-trip. Security relies on GetHexStringFromBin and
 * GetBinFromHexString to carry ciphertext as text. The static state is the trim character array,
 * the Random instance in Randoms and the lazily built CRC32 table.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Linq;

using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Printing;

using System.Globalization;
using System.Security.Cryptography;

using System.Runtime.InteropServices;
using System.Reflection;


namespace tons
{
    public static class ExtTools
    {
        /// <summary>
        /// Scans every type of every assembly loaded in the current AppDomain and matches on the
        /// simple Name without its namespace, so two types with the same name in different
        /// namespaces cannot be told apart and the first one enumerated is returned. The query is
        /// deferred and is evaluated once by Count() and again by First().
        /// </summary>
        public static Type GetTypeFromName( string typeName )
        {
            var results = from a in AppDomain.CurrentDomain.GetAssemblies()
                          from t in a.GetTypes()
                          let b= new { assembly=a, type=t}
                          where b.type.Name == typeName
                          select b.type;
            // An empty match set yields null instead of letting First() throw.
            if ( results == null || ( results != null && results.Count() == 0 ) )
                return null;

            return results.First();
        }

        /// <summary>
        /// Decodes image bytes in any format GDI+ reads; null input gives null. The MemoryStream is
        /// left open because a GDI+ Bitmap needs its source stream for the bitmap's whole lifetime.
        /// </summary>
        public static Bitmap ConvertBytesToBitmap( byte [] binary )
        {
            if ( binary != null ) return new Bitmap( new MemoryStream( binary ) );
            return null;
        }

        /// <summary>
        /// Copies input from its current position into a new MemoryStream that the caller owns. On
        /// success the returned stream is positioned at its end, so callers must reset Position to
        /// 0 before reading it. On failure the partial buffer is disposed, the exception goes out
        /// through ex, and null is returned.
        /// </summary>
        public static MemoryStream StreamCopy( Stream input,out Exception ex )
        {
            MemoryStream ms = null;
            ex = null;
            try
            {
                ms = new MemoryStream();
                input.CopyTo( ms );
                return ms;
            } catch ( Exception ex2 )
            {
                if ( ms != null )
                {
                    ms.Dispose();
                }
                ex = ex2;
            }
            return null;
        }

        /// <summary>
        /// The key's string.GetHashCode value, as decimal text, becomes the password that
        /// Security.Encrypt then hashes with MD5.
        /// </summary>
        public static byte [] GetEncrypBytes( string EncryptKey,string data )
        {
            string code = EncryptKey.GetHashCode().ToString();

            return Security.Encrypt( data, code );
        }

        /// <summary>
        /// Reads input until Read returns 0 and returns a new array of everything read. An empty
        /// stream gives an empty array, not null. bufSize 0 also gives an empty array because Read
        /// is asked for 0 bytes; a negative bufSize throws while allocating, which is caught, so
        /// null comes back with ex set.
        /// </summary>
        public static byte [] StreamToBin( Stream input,out Exception ex,int bufSize=1024 )
        {
            byte [] bBufFF;
            int nLen;
            MemoryStream buffer = null;
            ex = null;

            try
            {
                buffer = new MemoryStream();

                bBufFF = new byte [ bufSize ];
                while ( (nLen=input.Read( bBufFF, 0, bBufFF.Length ) ) != 0 )
                {
                    buffer.Write( bBufFF, 0, nLen );
                }

                bBufFF = null;

                return buffer.ToArray();
            }
            catch ( Exception ex2 )
            {
                if ( buffer != null )
                {
                    buffer.Dispose();
                }

                ex = ex2;
            }
            return null;
        }

        /// <summary>
        /// Wraps bin in a MemoryStream and delegates to WriteStreamToFile, so an empty bin returns
        /// false without touching the file.
        /// </summary>
        public static bool WriteBinToFile( byte [] bin,string fileFullPath,out Exception ex,int bufSize=0x1000 )
        {
            MemoryStream ms = new MemoryStream( bin );
            bool bRet = WriteStreamToFile( ms, fileFullPath, out ex, bufSize );
            ms.Close();
            ms.Dispose();

            return bRet;
        }

        /// <summary>
        /// Opens the file with FileMode.Create, which truncates an existing file, and
        /// FileShare.None, then copies from the stream's current position in bufSize chunks. The
        /// result is true only after Flush succeeds. On any failure ex is set and false returned,
        /// and the finally block still closes the file, so a failed copy can leave a truncated or
        /// partial file. The stream must support Length.
        /// </summary>
        public static bool WriteStreamToFile( Stream inStream,string fileFullPath,out Exception ex,int bufSize=0x1000 )
        {
            int nLen;
            FileStream fs = null;
            byte [] bBufFF = null;
            bool bSuccess = false;
            ex = null;

            // A zero-length stream returns false before the file is opened, so an existing file at
            // that path is left intact and ex stays null.
            if ( inStream.Length == 0 ) { return false; };

            try
            {
                bBufFF = new byte [ bufSize ];

                fs = new FileStream( fileFullPath, FileMode.Create, FileAccess.Write, FileShare.None );

                while ( ( nLen = inStream.Read( bBufFF, 0, bBufFF.Length ) ) > 0 )
                {
                    fs.Write( bBufFF, 0, nLen );
                }
                fs.Flush();
                bSuccess = true;
            }
            catch ( Exception ex2 )
            {
                bBufFF = null;
                ex = ex2;
            }
            finally
            {
                if ( fs != null )
                {
                    fs.Close();
                    fs.Dispose();
                    fs = null;
                }

                bBufFF = null;
            }

            return bSuccess;
        }

        /// <summary>
        /// In .NET custom formats '/' is the culture's date separator and ':' the culture's time
        /// separator, not literal characters, so the "with colon" output can vary by culture.
        /// </summary>
        public static string GetDateString( DateTime theDay,bool bWithColon=false )
        {
            if ( bWithColon ) return theDay.ToString( "yyyy/MM/dd" );
            return theDay.ToString( "yyyyMMdd" );
        }

        /// <summary>
        /// Hours use the 24-hour "HH" pattern; 9:05:07 in the evening gives "210507".
        /// </summary>
        public static string GetTimeString( DateTime theDay,bool bWithColon=false )
        {
            if ( bWithColon ) return theDay.ToString( "HH:mm:ss" );
            return theDay.ToString( "HHmmss" );
        }
        /// <summary>
        /// "ffff" adds ten-thousandths of a second as four digits; the hyphen is literal.
        /// </summary>
        public static string GetTimeStringLong( DateTime theDay,bool bWithColon=false )
        {
            if ( bWithColon ) return theDay.ToString( "HH:mm:ss-ffff" );
            return theDay.ToString( "HHmmssffff" );
        }

        public static string GetDateTimeString( DateTime theDay,bool bWithColon = false )
        {
            if ( bWithColon ) return theDay.ToString( "yyyy/MM/dd-HH:mm:ss" );
            return theDay.ToString( "yyyyMMddHHmmss" );
        }

        public static string GetDateTimeStringLong( DateTime theDay,bool bWithColon = false )
        {
            if ( bWithColon ) return theDay.ToString( "yyyy/MM/dd-HH:mm:ss-ffff" );
            return theDay.ToString( "yyyyMMddHHmmssffff" );
        }

        /// <summary>
        /// Blocks the calling thread by waiting on an event that is never signalled, so the wait
        /// runs to its timeout. Example: (1, 30) gives (60 + 30) * 1000 = 90000 ms. A total of -1
        /// ms, such as (0, -1), means an infinite wait to WaitOne.
        /// </summary>
        public static void WaitFor( int iMin,int iSec )
        {
            ManualResetEvent ev = new ManualResetEvent( false );

            int nWaitMs = ( iMin * 60 + iSec ) * 1000;

            ev.WaitOne( nWaitMs );
            ev.Close();
        }

        /// <summary>
        /// Waits until the given local time of day, measured in whole seconds. Example: now
        /// 10:00:00, target (10, 0, 30) gives 30000 ms. A target already passed today gives n &lt;=
        /// 0 and returns at once. Hours above 23 carry into days inside TimeSpan, so (25, 0, 0) at
        /// 10:00 waits 15 hours.
        /// </summary>
        public static void WaitUntil( int iHour,int iMin,int iSec )
        {
            ManualResetEvent ev = new ManualResetEvent( false );

            TimeSpan spWillWait = new TimeSpan( iHour, iMin, iSec );
            TimeSpan spCurrent = new TimeSpan( DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second );

            spWillWait = spWillWait - spCurrent;

            int n = (int)spWillWait.TotalMilliseconds;

            if ( n > 0 )
            {
                // Sleep(0) gives up the rest of the current time slice before the timed wait
                // starts.
                Thread.Sleep( 0 );
                ev.WaitOne( n );
            }
            ev.Close();
            ev = null;
        }

        /// <param name="dirInfo">full path</param>
        public static bool CreateDirectory( string dirInfo )
        {
            string directory = dirInfo;
            string temp;

            int iStart = 0;
            int iStartOld = 0;

            try
            {
                // Finds each directory separator after the first character and creates any missing
                // prefix, then the full path. Example "C:\a\b": the prefix "C:" ends in ':' and is
                // skipped as a drive, "C:\a" is created, the search finds no more separators, and
                // "C:\a\b" is created last. An empty path makes IndexOf throw for start index 1,
                // which the catch turns into false.
                while ( true )
                {
                    iStart = directory.IndexOf( Path.DirectorySeparatorChar, iStartOld + 1 );
                    if ( iStart < 0 ) { break; }

                    temp = directory.Substring( 0, iStart );
                    // temp has at least one character because a separator is searched from index 1
                    // onward, so the last-character test cannot go out of range.
                    if ( ( temp [ temp.Length - 1 ] != ':' ) && ( !Directory.Exists( temp ) ) )
                    {
                        Directory.CreateDirectory( temp );
                    }

                    iStartOld = iStart;
                }
                if ( !Directory.Exists( directory ) ) { Directory.CreateDirectory( directory ); }
            }
            catch ( Exception )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// create multi-directory
        /// </summary>
        /// <param name="dirInfo">directory list from root</param>
        public static string CreateDirectory( params string [] dirInfo )
        {
            string curDir = string.Empty;

            try
            {
                // Appends each part followed by a literal backslash, creating each level that is
                // missing. Example {"C:", "data", "logs"} checks "C:", creates "C:\data" and
                // "C:\data\logs", and returns "C:\data\logs\" with a trailing backslash. An empty
                // array returns an empty string. On failure null is returned, and any levels
                // already created stay.
                for ( int i = 0; i < dirInfo.Length; i++ )
                {
                    curDir += dirInfo [ i ];

                    if ( !Directory.Exists( curDir ) )
                    {
                        Directory.CreateDirectory( curDir );
                    }
                    curDir += '\\';
                }

                return curDir;
            }
            catch ( Exception )
            {
                return null;
            }
        }

        /// <summary>
        /// Encoding.ASCII replaces every character above 0x7F with '?', so the encode-decode round
        /// trip matches src exactly when src holds ASCII characters alone.
        /// </summary>
        public static bool IsPureASCIIString( string src )
        {
            Encoding encoding = Encoding.ASCII;
            byte [] buff = encoding.GetBytes( src.ToCharArray() );

            return encoding.GetString( buff ) == src;
        }

        /// <summary>
        /// Round-trips through UTF-8 bytes; a well-formed string comes back equal, while a lone
        /// surrogate is replaced with U+FFFD by the default encoder.
        /// </summary>
        public static string ConvertToUTF8( string src )
        {
            UTF8Encoding utf8 = new UTF8Encoding();
            byte [] encodedBytes = Encoding.UTF8.GetBytes( src );

            return utf8.GetString( encodedBytes );
        }

        /// <summary>
        /// Maps a hex digit by character code: below 58 ('0'-'9') subtract 48, below 97 (uppercase)
        /// subtract 55, otherwise (lowercase) subtract 87. 'B' (66) gives 11 and 'f' (102) gives
        /// 15. Input is not validated, so 'G' gives 16, an out-of-range nibble that
        /// GetBinFromHexString uses to reject the string.
        /// </summary>
        private static int GetHexVal( char hex )
        {
            int val = (int) hex;
            return val - ( val < 58 ? 48 : ( val < 97 ? 55 : 87 ) );
        }
        private static int GetHexVal( byte hex )
        {
            int val = (int) hex;
            return val - ( val < 58 ? 48 : ( val < 97 ? 55 : 87 ) );
        }

        /// <summary>
        /// Accumulates digits most significant first, shifting left 4 bits per digit: "1A" gives 1,
        /// then 1 * 16 + 10 = 26. Beyond eight digits, high bits shift out of the 32-bit int.
        /// </summary>
        public static int GetHexVal( string codes )
        {
            int val;
            int ret = 0;

            for ( int i = 0; i < codes.Length; i++ )
            {
                ret <<= 4;
                val = codes [ i ];
                ret += val - ( val < 58 ? 48 : ( val < 97 ? 55 : 87 ) );
            }
            return ret;
        }

        /// <summary>
        /// Same pattern in base 10: "255" gives 2, 25, then 255. There is no sign handling, and a
        /// non-digit adds its character code minus 48.
        /// </summary>
        public static int GetDecimal( string codes )
        {
            int val;
            int ret = 0;

            for ( int i = 0; i < codes.Length; i++ )
            {
                ret *= 10;
                val = codes [ i ];
                ret += val - ( 48 );
            }
            return ret;
        }

        /// <summary>
        /// Parses text such as "0x1F, 32, 0x0a" into bytes; an item holding 0x or 0X is read as
        /// hex, otherwise as decimal. Trailing separators are trimmed, so "1,2," gives two bytes,
        /// and blank input gives null. Each value is cast to byte, so 300 becomes 44.
        /// </summary>
        public static byte [] GetBinFromArrayTxt( string cbtxt,char sepChar=',' )
        {
            cbtxt = cbtxt.Trim( new char [] { ' ', '\t', '\n', '\r' } );
            cbtxt = cbtxt.TrimEnd( new char [] { sepChar } );

            if ( cbtxt.Length == 0 ) { return null; }

            int cnt = 0;

            for ( int i = 0; i < cbtxt.Length; i++ )
            {
                if ( cbtxt [ i ] == sepChar ) cnt++;
            }
            // The item count is separators plus one; an empty item between separators parses as 0,
            // so "1,,2" gives {1, 0, 2}.
            cnt++;

            byte [] bin = new byte [ cnt ];

            int start = 0;
            int end = 0;

            for ( int i = 0; i < cnt; i++ )
            {
                bool bHexPrefixFound = false;

                end = cbtxt.IndexOf( sepChar, start );

                if ( end == -1 ) end = cbtxt.Length;

                string str0 = cbtxt.Substring( start, ( end - start ) );
                str0 = str0.Trim( new char [] { ' ', '\t', '\n', '\r' } );

                // A hex item has its first two characters removed, which assumes the prefix starts
                // the item.
                if ( ( str0.IndexOf( "0x" ) >= 0 ) || ( str0.IndexOf( "0X" ) >= 0 ) )
                {
                    bHexPrefixFound = true;
                    str0 = str0.Substring( 2 );
                }

                if ( bHexPrefixFound )
                    bin [ i ] = (byte) GetHexVal( str0 );
                else
                    bin [ i ] = (byte) GetDecimal( str0 );

                start = end + 1;
            }

            return bin;
        }

        /// <summary>
        /// Converts pairs of hex digits, either case thanks to ToUpper, into bytes with the first
        /// digit as the high nibble: "0aFF" gives {0x0A, 0xFF}. Odd length returns null and an
        /// empty string returns an empty array.
        /// </summary>
        public static byte [] GetBinFromHexString( string hex )
        {
            if ( hex.Length % 2 == 1 )return null;

            string strHex = hex.ToUpper();
            byte [] bHex= Encoding.ASCII.GetBytes( strHex );

            if ( bHex.Length % 2 == 1 )return null;

            int len = bHex.Length >> 1;
            byte [] ret = new byte [ len ];

            byte hx, lx;

            for ( int i = 0; i < len; i++ )
            {
                hx = (byte) GetHexVal( strHex [ i << 1 ] );
                lx = (byte) GetHexVal( strHex [ (i << 1) + 1 ] );
                // Non-hex characters map outside 0-15 (a space gives -16, stored as 240 after the
                // byte cast), so the string is rejected with null.
                if ( ( hx > 0xf ) || ( lx > 0xf ) )
                {
                    ret = null;
                    bHex= null;
                    return null;
                }
                ret [ i ] = (byte) ( ( hx<<4 ) | lx );
            }
            bHex = null;

            return ret;
        }

        /// <summary>
        /// Emits two uppercase hex digits per byte with no separator: {0x0A, 0xFF} gives "0AFF".
        /// Null data gives an empty string, and len -1 means up to the end of the array.
        /// </summary>
        public static string GetHexStringFromBin( byte [] data,int offset = 0,int len = -1 )
        {
            int i;
            string ret = string.Empty;

            if ( data != null )
            {
                if ( len == -1 )
                    len = data.Length - offset;

                for ( i = offset; i < offset + len; i++ )
                {
                    ret += string.Format( "{0:X2}", data [ i ] );
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds C-style initializer text with 16 values per line. Example {1, 2} gives "
        /// Matrix[2] = {\r\n0x01,0x02 } ". The comma test compares against the end of the whole
        /// array, not the end of the requested range.
        /// </summary>
        public static string GetCArrayString( byte [] data,int offset = 0,int len = -1 )
        {
            int n = 0;

            if ( len == -1 || ( offset + len ) > data.Length )
            {
                len = data.Length - offset;
            }

            string str = " Matrix[" + len.ToString() + "] = {\r\n";

            for ( int i = offset; i < offset + len; i++ )
            {
                n++;
                str += "0x";
                str += string.Format( "{0:X2}", data [ i ] );
                if ( i < data.Length - 1 )
                    str += ",";
                if ( n >= 16 )
                {
                    n = 0;
                    str += "\r\n";
                }
            }
            str += " } ";

            return str;
        }

        /// <summary>
        /// Encoding.ASCII turns each non-ASCII character into '?' (0x3F), one byte per character.
        /// </summary>
        public static byte [] GetBinFromString( string data )
        {
            return Encoding.ASCII.GetBytes( data );
        }
        public static byte [] GetBinFromUTF8( string data )
        {
            return Encoding.UTF8.GetBytes( data );
        }
        /// <summary>
        /// Encoding.Unicode is UTF-16 little-endian; GetBytes adds no byte-order mark.
        /// </summary>
        public static byte [] GetBinFromUTF16( string data )
        {
            return Encoding.Unicode.GetBytes( data );
        }
        public static byte [] GetBinFromUTF16BE( string data )
        {
            return Encoding.BigEndianUnicode.GetBytes( data );
        }
        /// <summary>
        /// len is clamped to the end of the array when it is -1 or reaches past it; offset is not
        /// checked.
        /// </summary>
        public static string GetStringFromBin( byte [] data,int offset = 0,int len = -1 )
        {
            if ( len == -1 || ( offset + len ) > data.Length )
            {
                len = data.Length - offset;
            }
            return Encoding.ASCII.GetString( data, offset, len );
        }
        public static string GetUTF8StringFromBin( byte [] data,int offset = 0,int len = -1 )
        {
            if ( len == -1 || ( offset + len ) > data.Length )
            {
                len = data.Length - offset;
            }

            // NUL and space characters are trimmed from both ends, which strips the padding of
            // fixed-width zero-filled fields.
            char [] charTrim = { '\x00', ' ' };

            return Encoding.UTF8.GetString( data, offset, len ).Trim( charTrim );
        }
        public static string GetUTF16StringFromBin( byte [] data,int offset = 0,int len = -1 )
        {
            if ( len == -1 || ( offset + len ) > data.Length )
            {
                len = data.Length - offset;
            }
            return Encoding.Unicode.GetString( data, offset, len );
        }

        public static string GetUTF16BEStringFromBin( byte [] data,int offset = 0,int len = -1 )
        {
            if ( len == -1 || ( offset + len ) > data.Length )
            {
                len = data.Length - offset;
            }
            return Encoding.BigEndianUnicode.GetString( data, offset, len );
        }

        /// <summary>
        /// Trailing separators are removed before splitting, so "a,b," gives {"a", "b"}, but inner
        /// empty items stay: "a,,b" gives three items.
        /// </summary>
        public static string [] SplitStringToArray( string content,char seperator = ',' )
        {
            char [] trimChars = { seperator };
            content = content.TrimEnd( trimChars );
            return content.Split( seperator );
        }

        /// <summary>
        /// Unlike SplitStringToArray, trailing separators are kept, so "a,b," gives "a", "b" and an
        /// empty last item.
        /// </summary>
        public static List<string> SplitStringToList( string content,char seperator = ',' )
        {
            List<string> list = new List<string>();

            string [] strlist = content.Split( seperator );

            for ( int i = 0; i < strlist.Length; i++ )
            {
                list.Add( strlist [ i ] );
            }

            return list;
        }

        public static void GetBytes( UInt64 data,short len )
        {
            UInt64 diget = data;
            byte [] bytes = new byte [ len ];
            if ( len > 8 )
            {
                len = 8;
            }

            for ( short i = 0; i < len; i++ )
            {
                bytes [ i ] = (byte) ( diget & 0xff );
                diget >>= 8;
            }
        }

        /// <summary>
        /// Writes the low len bytes of data, capped at 8, least significant first into buf at pos.
        /// Example: data 0x0102 with len 2 sets buf[pos] = 0x02 and buf[pos + 1] = 0x01. A len of 0
        /// or less writes nothing.
        /// </summary>
        public static void GetBytes( ref byte [] buf,short pos,UInt64 data,short len )
        {
            UInt64 diget = data;
            if ( len > 8 )
            {
                len = 8;
            }

            for ( short i = 0; i < len; i++ )
            {
                buf [ pos + i ] = (byte) ( diget & 0xff );
                diget >>= 8;
            }
        }

        /// <summary>
        /// Little-endian: 0x1234 gives {0x34, 0x12}.
        /// </summary>
        public static byte[] Get2Bytes( ushort word )
        {
            byte [] bytedata = new byte [ 2 ];

            bytedata [ 1 ] = (byte) ( word >> 8 );
            bytedata [ 0 ] = (byte) ( word );

            return bytedata;
        }

        public static void Get2Bytes( ushort word,ref byte [] bytedata,int idx = 0 )
        {
            bytedata [ 1 + idx ] = (byte) ( word >> 8 );
            bytedata [ idx ] = (byte) ( word );
        }

        /// <summary>
        /// Little-endian: 0x12345678 gives {0x78, 0x56, 0x34, 0x12}; the overload below writes the
        /// same bytes at idx.
        /// </summary>
        public static byte [] Get4bytes( uint data )
        {
            byte [] bytedata = new byte [ 4 ];

            uint wData = data;

            for ( int i = 0; i < 4; i++ )
            {
                bytedata [ i ] = (byte) ( wData & 0xff );
                wData >>= 8;
            }

            return bytedata;
        }

        public static void Get4bytes( uint data,ref byte [] bytedata,int idx = 0 )
        {
            uint wData = data;

            for ( int i = 0; i < 4; i++ )
            {
                bytedata [ i + idx ] = (byte) ( wData & 0xff );
                wData >>= 8;
            }
        }

        /// <summary>
        /// Eight bytes, least significant first, by repeated masking and shifting.
        /// </summary>
        public static byte [] Get8Bytes( UInt64 lword )
        {
            UInt64 lData = lword;

            byte [] bytedata = new byte [ 8 ];

            for ( int i = 0; i < 8; i++ )
            {
                bytedata [ i ] = (byte) ( lData & 0xff );
                lData >>= 8;
            }

            return bytedata;
        }

        public static void Get8Bytes( UInt64 lword,ref byte [] bytedata,int idx = 0 )
        {
            UInt64 lData = lword;

            for ( int i = 0; i < 8; i++ )
            {
                bytedata [ i + idx ] = (byte) ( lData & 0xff );
                lData >>= 8;
            }
        }

        /// <summary>
        /// Reads two little-endian bytes and truncates; {0xFF, 0xFF} gives 0xFFFF, which an
        /// unchecked cast turns into -1.
        /// </summary>
        public static short GetValueInShort( byte [] _value,int idx = 0 )
        {
            return ( short ) GetValueFromBin( _value, idx, 2 );
        }

        public static UInt16 GetValueInUShort( byte [] _value,int idx = 0 )
        {
            return (UInt16) GetValueFromBin( _value, idx, 2 );
        }

        public static Int32 GetValueInInt( byte [] _value,int idx = 0 )
        {
            return (Int32) GetValueFromBin( _value, idx, 4 );
        }

        public static UInt32 GetValueInUInt( byte [] _value,int idx = 0 )
        {
            return (UInt32) GetValueFromBin( _value, idx, 4 );
        }

        public static Int64 GetValueInLong( byte [] _value,int idx = 0 )
        {
            return (Int64) GetValueFromBin( _value, idx, 8 );
        }

        public static UInt64 GetValueInULong( byte [] _value,int idx = 0 )
        {
            return GetValueFromBin( _value, idx, 8 );
        }

        /// <summary>
        /// Reads DigiLen bytes from pos, capped at 8, with buf[pos] least significant, by looping
        /// from the highest byte down and shifting left. Example {0x34, 0x12} with length 2: count
        /// 1 gives 0x12, count 0 gives 0x1234. A length of 0 gives 0.
        /// </summary>
        public static UInt64 GetValueFromBin( byte [] buf,int pos,int DigiLen )
        {
            UInt64 uRet = 0;
            if ( DigiLen > 8 )
            {
                DigiLen = 8;
            }
            for ( int count = DigiLen - 1; count >= 0; count-- )
            {
                uRet = ( uRet << 8 ) + buf [ pos + count ];
            }

            return uRet;
        }

        //offset day,hour  0,10 0,-10 
        public static DateTime GetTimeOffset( DateTime refTime,int nDays,int nHours )
        {
            // Days and hours of opposite sign return refTime unchanged. Example (0, -10): nDays is
            // not negative, so the negative span is added and the result is 10 hours earlier.
            // Example (-1, -2): the absolute 26 hours from Duration() is subtracted.
            if ( ( nDays * nHours ) < 0 )
                return refTime;

            TimeSpan tsDayhour = new TimeSpan( nDays, nHours, 0, 0 );

            if ( nDays >= 0 ) return refTime.Add( tsDayhour );

            return refTime.Subtract( tsDayhour.Duration() );
        }

        public static int GetWeekNumber( DateTime dtPassed )
        {
            // Uses the current culture's calendar with the FirstDay rule and Monday as first
            // weekday, so week 1 is the week holding the first day of the year; this is not ISO
            // 8601 numbering.
            Calendar myCal = CultureInfo.CurrentCulture.Calendar;

            return myCal.GetWeekOfYear( dtPassed, CalendarWeekRule.FirstDay, DayOfWeek.Monday );
        }

        /// <summary>
        /// Replaces each byte in the range with table[byte]. Example: data {2} with table[2] = 9
        /// becomes {9}. table needs 256 entries for every byte value to index it. A cnt of -1, or a
        /// range past the end, runs to the end of the array.
        /// </summary>
        public static void fXCHG( ref byte [] data,ref byte [] table,int offset = 0,int cnt = -1 )
        {
            int len;
            if ( cnt == -1 )
            {
                len = data.Length;
            }
            else if ( ( cnt + offset ) > data.Length )
            {
                len = data.Length;
            }
            else
            {
                len = cnt + offset;
            }
            for ( int i = offset; i < len; i++ )
            {
                data [ i ] = table [ data [ i ] ];
            }
        }

        /// <summary>
        /// Same range rules as fXCHG; the default 0xFF inverts every bit.
        /// </summary>
        public static void fXOR( ref byte [] data,int offset = 0,int cnt = -1,byte val = 0xff )
        {
            int len;
            if ( cnt == -1 )
            {
                len = data.Length;
            }
            else if ( ( cnt + offset ) > data.Length )
            {
                len = data.Length;
            }
            else
            {
                len = cnt + offset;
            }
            for ( int i = offset; i < len; i++ )
            {
                data [ i ] ^= val;
            }
        }

        /// <summary>
        /// Same range rules; the default mask 0xFF leaves bytes unchanged.
        /// </summary>
        public static void fAND( ref byte [] data,int offset = 0,int cnt = -1,byte val = 0xff )
        {
            int len;
            if ( cnt == -1 )
            {
                len = data.Length;
            }
            else if ( ( cnt + offset ) > data.Length )
            {
                len = data.Length;
            }
            else
            {
                len = cnt + offset;
            }
            for ( int i = offset; i < len; i++ )
            {
                data [ i ] &= val;
            }
        }

        /// <summary>
        /// Same range rules; the default 0x00 leaves bytes unchanged.
        /// </summary>
        public static void fOR( ref byte [] data,int offset = 0,int cnt = -1,byte val = 0x00 )
        {
            int len;
            if ( cnt == -1 )
            {
                len = data.Length;
            }
            else if ( ( cnt + offset ) > data.Length )
            {
                len = data.Length;
            }
            else
            {
                len = cnt + offset;
            }
            for ( int i = offset; i < len; i++ )
            {
                data [ i ] |= val;
            }
        }

        /// <summary>
        /// Tabs and spaces trimmed from the results of the substring helpers.
        /// </summary>
        private static char [] CharsForTrim = { '\t', ' ' };

        /// <summary>
        /// Returns the trimmed text after the first st; "key = value" with '=' gives "value".
        /// Without st, src comes back untrimmed.
        /// </summary>
        public static string GetSubstringFrom( string src,char st )
        {
            if ( src.IndexOf( st ) < 0 ) return src;
            return src.Substring( src.IndexOf( st ) + 1 ).Trim( CharsForTrim );
        }

        /// <summary>
        /// Returns trimmed text between the first st and the next et after it: "f(a, b)" with '('
        /// and ')' gives "a, b". No st gives an empty string; no et gives everything after st.
        /// </summary>
        public static string GetSubstringBetween( string src,char st,char et )
        {
            int begin = src.IndexOf( st );
            if ( begin < 0 ) return string.Empty;
            int end = src.IndexOf( et, begin + 1 );
            if ( end < 0 ) return src.Substring( begin + 1 ).Trim( CharsForTrim );
            return src.Substring( begin + 1, end - begin - 1 ).Trim( CharsForTrim );
        }

        /// <summary>
        /// Draws the image into a new bitmap of exactly width by height, so the aspect ratio is not
        /// kept, and copies the source DPI. SourceCopy replaces destination pixels, alpha included.
        /// The TileFlipXY wrap mode mirrors edge pixels for the bicubic filter so borders do not
        /// blend with the empty area outside the image. The caller owns the returned bitmap.
        /// </summary>
        public static Bitmap ResizeImage( System.Drawing.Image image,int width,int height )
        {
            var destRect = new Rectangle( 0, 0, width, height );
            var destImage = new Bitmap( width, height );

            destImage.SetResolution( image.HorizontalResolution, image.VerticalResolution );

            using ( var graphics = Graphics.FromImage( destImage ) )
            {
                graphics.CompositingMode = CompositingMode.SourceCopy;
                graphics.CompositingQuality = CompositingQuality.HighQuality;
                graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graphics.SmoothingMode = SmoothingMode.HighQuality;
                graphics.PixelOffsetMode = PixelOffsetMode.HighQuality;

                using ( var wrapMode = new ImageAttributes() )
                {
                    wrapMode.SetWrapMode( WrapMode.TileFlipXY );
                    graphics.DrawImage( image, destRect, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode );
                }
            }

            return destImage;
        }

        /// <summary>
        /// Integer arithmetic truncates: 333x200 at 50 percent gives 166x100. A result of 0 in
        /// either dimension makes the Bitmap constructor throw.
        /// </summary>
        public static Bitmap ResizeImage( System.Drawing.Image image,int percent )
        {
            int width = image.Width;
            int height = image.Height;
            width = width * percent / 100;
            height = height * percent / 100;

            return ResizeImage( image, width, height );
        }

        /// <summary>
        /// Decodes, resizes and re-encodes as JPEG whatever the input format was, so transparency
        /// is lost and the returned bytes are JPEG.
        /// </summary>
        public static byte [] ResizeImage( byte [] ptr,int percent )
        {
            MemoryStream ms = new MemoryStream( ptr );
            Bitmap bmp = new Bitmap( ms );

            Bitmap sizedBMP = ExtTools.ResizeImage( bmp, percent );
            bmp.Dispose();
            ms.Close();

            ms = new MemoryStream();
            sizedBMP.Save( ms, ImageFormat.Jpeg );
            sizedBMP.Dispose();

            byte [] bb=ms.ToArray();
            ms.Close();
            return bb;

        }

        #region ChineseStringUtility
        /// <summary>
        /// Maps strings between Simplified and Traditional Chinese through the Win32 LCMapString
        /// call in kernel32, so it runs on Windows.
        /// </summary>
        public static class ChineseStringUtility
        {
            [DllImport( "kernel32", CharSet = CharSet.Auto, SetLastError = true )]
            internal static extern int LCMapString(
              int Locale,
              int dwMapFlags,
              string lpSrcStr,
              int cchSrc,
              [Out] string lpDestStr,
              int cchDest
              );
            internal const int LOCALE_SYSTEM_DEFAULT = 0x0800;
            internal const int LCMAP_SIMPLIFIED_CHINESE = 0x02000000;
            internal const int LCMAP_TRADITIONAL_CHINESE = 0x04000000;

            /// <summary>  
            /// Translate source string into its corresponding Simplified Chinese string  
            /// ! source string must be all Chinese-character  
            /// </summary>  
            public static string ToSimplified( string source )
            {
                // target is pre-sized to source.Length because that length is passed as both the
                // input count and the output capacity of the mapping.
                string target = new string( ' ', source.Length );
                LCMapString( LOCALE_SYSTEM_DEFAULT, LCMAP_SIMPLIFIED_CHINESE, source,
                  source.Length, target, source.Length );
                return target;
            }

            /// <summary>  
            /// Translate source string into its corresponding Traditional Chinese string  
            /// ! source string must be all Chinese-character  
            /// </summary>  
            public static string ToTraditional( string source )
            {
                string target = new string( ' ', source.Length );
                LCMapString( LOCALE_SYSTEM_DEFAULT, LCMAP_TRADITIONAL_CHINESE, source,
                  source.Length, target, source.Length );
                return target;
            }
        }
        #endregion //ChineseStringUtility
        #region Randoms
        public class Randoms
        {
            static Random rnd = new Random();

            /// <summary>
            /// Returns the integers in [min, max) in random order by sorting on random keys; with
            /// balls &gt; 0 it takes that many distinct numbers, so (1, 50, 6) draws six different
            /// values from 1 to 49. The sequence is deferred, so each enumeration shuffles again.
            /// max equal to min gives an empty sequence.
            /// </summary>
            public static IEnumerable<int> Random( int min,int max,int balls=0 )
            {
                if ( balls > 0 )
                    return Enumerable.Range( min, max - min ).OrderBy( n => rnd.Next() ).Take( balls );
                else
                    return Enumerable.Range( min, max - min ).OrderBy( n => rnd.Next() );
            }

            /// <summary>
            /// One value from [min, max); an empty range makes First() throw.
            /// </summary>
            public static int Random1( int min,int max )
            {
                return Enumerable.Range( min, max - min ).OrderBy( n => rnd.Next() ).First();
            }

            /// <summary>
            /// Divides a value from [min, max) by max: (0, 10) gives one of 0.0, 0.1, ... 0.9.
            /// </summary>
            public static double RandomEx( int min,int max )
            {
                return ( (double) Enumerable.Range( min, max - min ).OrderBy( n => rnd.Next() ).First() ) / ( (double) max );
            }
        }
        #endregion //Randoms

        #region CRC
        public class CRC
        {
            /// <summary>
            /// Built on the first GetCRC32 call and reused afterward.
            /// </summary>
            static uint [] crc32_Table = null;

            /// <summary>
            /// Builds the reflected CRC-32 table for polynomial 0xEDB88320, the bit-reversed form
            /// of 0x04C11DB7; each entry is its index run through eight shift-and-XOR steps.
            /// </summary>
            private static void _fGenerateCRC32Table()
            {
                uint crc;
                const uint CRC32_Const = 0xEDB88320;

                for ( int i = 0; i < 256; i++ )
                {
                    crc = (uint) i;
                    for ( int j = 8; j > 0; j-- )
                    {
                        if ( ( crc & 1 ) > 0 )
                        {
                            crc = ( crc >> 1 ) ^ CRC32_Const;
                        }
                        else
                        {
                            crc >>= 1;
                        }
                    }
                    crc32_Table [ i ] = crc;
                }
            }
            /// <summary>
            /// length is data.Length here, so the checksum covers posStart to the end of the array.
            /// </summary>
            public static UInt16 GetCRC16( ref byte [] data,int posStart )
            {
                return GetCRC16( ref data, posStart, data.Length );
            }

            /// <summary>
            /// CRC-16 with initial value 0xFFFF, reflected polynomial 0xA001 and no final XOR, the
            /// parameters of CRC-16/MODBUS; over "123456789" it gives 0x4B37. The loop runs from
            /// posStart up to length, so length acts as an exclusive end index: posStart 2 and
            /// length 5 cover bytes 2, 3 and 4.
            /// </summary>
            public static UInt16 GetCRC16( ref byte [] data,int posStart,int length )
            {
                char lsb;
                UInt16 wCRC = 0xffff;
                for ( int i = posStart; i < length; i++ )
                {
                    wCRC ^= data [ i ];
                    for ( int j = 0; j < 8; j++ )
                    {
                        lsb = (char) ( wCRC & 0x0001 );
                        wCRC = (UInt16) ( ( wCRC >> 1 ) & 0x7FFF );
                        if ( lsb == 1 )
                        {
                            wCRC ^= 0xA001;
                        }
                    }
                }
                return wCRC;
            }

            /// <summary>
            /// Standard CRC-32 with initial value and final XOR of all ones; over "123456789" it
            /// gives 0xCBF43926. Here len is a byte count from posStart.
            /// </summary>
            public static UInt32 GetCRC32( ref byte [] buf,int posStart,int len )
            {
                if ( crc32_Table == null )
                {
                    crc32_Table = new uint [ 256 ];
                    _fGenerateCRC32Table();
                }

                uint crc = 0xFFFFFFFF;
                for ( int i = 0; i < len; i++ )
                {
                    // The table index is the low byte of crc XOR the next data byte, combined with
                    // crc shifted right by eight bits.
                    crc = ( ( crc >> 8 ) & 0x00FFFFFF ) ^ crc32_Table [ ( int ) ( crc ^ buf [ posStart + i ] ) & 0xFF ];
                }
                return ( crc ^ 0xFFFFFFFF );
            }
        }
        #endregion //CRC

    }

}
