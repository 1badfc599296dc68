/*
 * Encrypts and decrypts strings, and builds a registration scheme tied to the WMI ProcessorId of
 * the machine. Each Encrypt and Decrypt hashes the password with MD5 into a 16-byte value used as
 * both key and IV for RijndaelManaged with its defaults (128-bit block, CBC, PKCS7), so the same
 * text and password produce the same ciphertext. The hex wrappers pair these with ExtTools hex
 * conversion. GenerateRegistCode, GenerateResponseCode and CheckResponseCode form a request and
 * response exchange, and RegisterWrite and RegisterCheck store and verify a value in the registry,
 * all layered on two encryptions and the CPU id.
 */
using System.Security;
using System.Security.Cryptography;
using System.Management;
using System;

using System.Windows.Forms;

namespace tons 
{
    public class Security
    {

        #region Crypto
        /// <summary>
        /// Password bytes are UTF-8 of AES_Key_String. PKCS7 adds padding to every message, so
        /// output is the UTF-8 length rounded up to the next multiple of 16: 5 bytes give 16 and 16
        /// bytes give 32.
        /// </summary>
        public static byte [] Encrypt( string string_secretContent,string AES_Key_String )
        {
            byte [] byte_content = System.Text.Encoding.UTF8.GetBytes( string_secretContent );

            byte [] byte_key = System.Text.Encoding.UTF8.GetBytes( AES_Key_String );
            
            MD5CryptoServiceProvider md_ret = new MD5CryptoServiceProvider();
            byte [] byte_aes = md_ret.ComputeHash( byte_key );
			RijndaelManaged encryptCode = new RijndaelManaged();

            return encryptCode.CreateEncryptor( byte_aes,byte_aes ).TransformFinalBlock( byte_content, 0, byte_content.Length );
        }

        public static byte [] Encrypt( string string_secretContent,byte [] byte_pwd )
        {
            byte [] byte_content = System.Text.Encoding.UTF8.GetBytes( string_secretContent );

            MD5CryptoServiceProvider md_ret = new MD5CryptoServiceProvider();
            byte [] byte_aes = md_ret.ComputeHash( byte_pwd );
            RijndaelManaged encryptCode = new RijndaelManaged();

            return encryptCode.CreateEncryptor( byte_aes,byte_aes ).TransformFinalBlock( byte_content, 0, byte_content.Length );
        }

        /// <summary>
        /// Null input gives an empty string. A wrong password normally fails the padding check and
        /// TransformFinalBlock throws CryptographicException.
        /// </summary>
        public static string Decrypt( byte [] byte_ciphertext,string AES_Key_String )
        {
            if ( byte_ciphertext == null )
                return "";

            byte [] byte_key = System.Text.Encoding.UTF8.GetBytes( AES_Key_String );

            MD5CryptoServiceProvider md_ret = new MD5CryptoServiceProvider();
            byte [] byte_aes = md_ret.ComputeHash( byte_key );
            RijndaelManaged decryptCode = new RijndaelManaged();
            byte [] ret_byte = decryptCode.CreateDecryptor( byte_aes,byte_aes ).TransformFinalBlock( byte_ciphertext, 0, byte_ciphertext.Length );

            return System.Text.Encoding.UTF8.GetString( ret_byte );
        }

        public static string Decrypt( byte [] byte_ciphertext,byte [] byte_pwd )
        {
            if ( byte_ciphertext == null ) { return ""; }

            MD5CryptoServiceProvider md_ret = new MD5CryptoServiceProvider();
            byte [] byte_aes = md_ret.ComputeHash( byte_pwd );

            RijndaelManaged decryptCode = new RijndaelManaged();
            byte [] byte_content = decryptCode.CreateDecryptor( byte_aes,byte_aes ).TransformFinalBlock( byte_ciphertext, 0, byte_ciphertext.Length );

            return System.Text.Encoding.UTF8.GetString( byte_content );
        }

        /// <summary>
        /// Ciphertext as uppercase hex, two characters per byte.
        /// </summary>
        public static string GetEncHexString( string src,string encSeed )
        {
            return ExtTools.GetHexStringFromBin( Security.Encrypt( src,encSeed ) );
        }

        public static string GetEncHexString( string src,byte [] key )
        {
            return ExtTools.GetHexStringFromBin( Encrypt( src,key ) );
        }

        /// <summary>
        /// Invalid hex makes GetBinFromHexString return null, which Decrypt turns into an empty
        /// string.
        /// </summary>
        public static string DecFromHexString( string src,string key )
        {
            return Decrypt( ExtTools.GetBinFromHexString( src ),key );
        }
        public static string DecFromHexString( string src,byte [] key )
        {
            return Decrypt( ExtTools.GetBinFromHexString( src ),key );
        }
        #endregion Crypto

        /// <summary>
        /// Queries WMI Win32_Processor and returns each ProcessorId in enumeration order, sized by
        /// the collection count.
        /// </summary>
        public static string [] GetCPUIDs()
        {
            string [] ids;
            int cnt = 0;
            ManagementObjectSearcher moSearcher = new ManagementObjectSearcher( "SELECT * FROM Win32_Processor" );

            ManagementObjectCollection moList = moSearcher.Get();
            cnt = moList.Count;
            ids = new string [cnt];
            cnt = 0;

            foreach ( ManagementObject processor in moList )
            {

                ids [cnt++] = processor [ "ProcessorId" ].ToString();
            }
            moList.Dispose();
            moSearcher.Dispose();

            return ids;
        }

        /// <summary>
        /// Binds to the processor whose DeviceID is "CPU" plus idx.
        /// </summary>
        public static string GetCPUID( int idx = 0 )
        {
            ManagementObject managementObject = new ManagementObject( "Win32_Processor.DeviceID='CPU" + idx.ToString() + "'" );

            return managementObject.GetPropertyValue( "ProcessorId" ).ToString();
        }

        /// <summary>
        /// Encrypts this machine's CPU id with the first fixed string as password, then encrypts
        /// that hex again with enc1, giving the request code.
        /// </summary>
        public static string GenerateRegistCode( string enc1 )
        {
            string tnstxt = "Example Systems";
            return GetEncHexString( GetEncHexString( GetCPUID(), tnstxt ), enc1 );
        }

        /// <summary>
        /// Removes both layers using the second fixed string and this machine's CPU id; the result
        /// equals the first fixed string when the response was made for this machine's request.
        /// Decryption errors are not caught here.
        /// </summary>
        public static bool CheckResponseCode( string code )
        {
            string procid = GetCPUID();
            string tnstxt = "Example Systems";
            string inotxt = "Innovation";
            string txtcom = DecFromHexString( DecFromHexString( code, inotxt ), procid );
            return (txtcom == tnstxt);
        }

        /// <summary>
        /// Undoes GenerateRegistCode with key1 and then the first fixed string to recover the
        /// requester's CPU id, then encrypts the first fixed string under that id and then under
        /// the second fixed string.
        /// </summary>
        public static string GenerateResponseCode( string code,string key1 )
        {
            string ret = "Example Systems";
            string tnstxt = "Example Systems";
            string inotxt = "Innovation";
            string procid = DecFromHexString( DecFromHexString( code, key1 ), tnstxt );
            return GetEncHexString( GetEncHexString( ret, procid ), inotxt );
        }

        /// <summary>
        /// Encrypts myBaseTxt with the CPU id, then with seed, and stores the hex as value "XC"
        /// under subkey "tons." plus appName.
        /// </summary>
        public static void RegisterWrite( string appName,string myBaseTxt,byte [] seed )
        {
            string cpuid = GetCPUID();
            string regString = GetEncHexString( GetEncHexString( myBaseTxt, cpuid ), seed );

            var key1 = EzRegistry.RegitrySoftware.CreateSubKey( "tons." + appName );

            key1.SetValue( "XC", regString );
        }

        /// <summary>
        /// Reverses RegisterWrite; a missing key, missing value, failed decryption or another
        /// machine's value all end in false through the catch.
        /// </summary>
        public static bool RegisterCheck( string appName,string myBaseTxt ,byte [] seed )
        {
            try
            {
                var key1 = EzRegistry.RegitrySoftware.OpenSubKey( "tons." + appName );
                string retcode = ( string ) key1.GetValue( "XC" );
                string cpuid = GetCPUID();
                return DecFromHexString( DecFromHexString( retcode, seed ), cpuid ).Equals( myBaseTxt );
            }
            catch
            {
                return false;
            }
        }

    }
}
