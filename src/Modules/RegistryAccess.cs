/*
 * Reads and writes typed settings under HKEY_CURRENT_USER\Software\<company>\<app>, with one
 * subkey per section and lowercased value names. Every Write and Get call opens or creates the
 * section subkey through GetSubRegKey, then goes through SetKeyItem or ReadKeyItem, which catch
 * registry errors, keep them in lastException and return false or the default. Open switches the
 * base key to another app name under the same company key. The finalizer closes the root and base
 * keys.
 */
using Microsoft.Win32;
using Utility;

namespace tons
{
    public class EzRegistry
    {
        public static RegistryKey RegitryCurrentUser = Registry.CurrentUser;
        /// <summary>
        /// Opened writable once, when the type is first used, because the constructor creates the
        /// company subkey under it.
        /// </summary>
        public static RegistryKey RegitrySoftware = RegitryCurrentUser.OpenSubKey("Software", true);
        /// <summary>
        /// Holds the last error caught by SetKeyItem or ReadKeyItem; a later success does not clear
        /// it.
        /// </summary>
        public System.Exception lastException;
        private RegistryKey _Root_RegistryKey;
        private RegistryKey _Base_RegistryKey;
        public RegistryKey RegBase
        {
            get
            {
                return _Base_RegistryKey;
            }
        }

        /// <summary>
        /// Both names are lowercased, so ("AbC","XyZ") and ("abc","xyz") share Software\abc\xyz;
        /// CreateSubKey opens a key that already exists and creates it otherwise.
        /// </summary>
        public EzRegistry(string CompName, string AppName)
        {
            CompName = CompName.ToLower();
            AppName = AppName.ToLower();
            _Root_RegistryKey = RegitrySoftware.CreateSubKey(CompName);
            _Base_RegistryKey = _Root_RegistryKey.CreateSubKey(AppName);
            RegitrySoftware.Flush();
        }

        /// <summary>
        /// Unlike the constructor, AppName is not lowercased here; Windows key names ignore case,
        /// so lookups still match. The result is always true, because a failing CreateSubKey throws
        /// instead of returning.
        /// </summary>
        public bool Open(string AppName)
        {
            _Base_RegistryKey = _Root_RegistryKey.CreateSubKey(AppName);
            _Root_RegistryKey.Flush();
            return true;
        }

        public void Flush()
        {
            _Base_RegistryKey.Flush();
        }

        ~EzRegistry()
        {
            if (_Base_RegistryKey != null)
            {
                _Base_RegistryKey.Close();
            }
            if (_Root_RegistryKey != null)
            {
                _Root_RegistryKey.Close();
            }
        }

        /// <summary>
        /// Because CreateSubKey is used, even a read from an unknown section leaves an empty subkey
        /// behind.
        /// </summary>
        private RegistryKey GetSubRegKey(string secName)
        {
            return _Base_RegistryKey.CreateSubKey(secName);
        }

        /// <summary>
        /// SetValue picks the registry kind from the .NET type: an int becomes a DWORD, a string a
        /// string value, and bool, uint and double are stored as their ToString text, for example
        /// true as "True".
        /// </summary>
        private bool SetKeyItem(string name, object data, RegistryKey myKey)
        {
            name = name.ToLower();
            try
            {
                myKey.SetValue(name, data);
                return true;
            }
            catch (System.Exception failed)
            {
                this.lastException = failed;
                return false;
            }
        }

        /// <summary>
        /// GetValue returns defV when the value name is absent, so a missing setting and a read
        /// error both give the default.
        /// </summary>
        private object ReadKeyItem(string name, object defV, RegistryKey myKey)
        {
            name = name.ToLower();
            try
            {
                return myKey.GetValue(name, defV);
            }
            catch (System.Exception failed)
            {
                this.lastException = failed;
                return defV;
            }
        }

        public bool WriteBool(string secName, string keyName, bool data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteKey(string secName, string keyName, object data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteString(string secName, string keyName, string data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteInt(string secName, string keyName, int data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteDWORD(string secName, string keyName, uint data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteDouble(string secName, string keyName, double data)
        {
            return this.SetKeyItem(keyName, data, this.GetSubRegKey(secName));
        }

        public bool WriteHex(string secName, string keyName, byte[] data)
        {
            return this.SetKeyItem(keyName, exTools.fGetHexString(data, 0, 0, 0), this.GetSubRegKey(secName));
        }

        public bool GetBool(string secName, string keyName, bool defV = false)
        {
            // Convert.ToBoolean parses the "True" or "False" text stored by WriteBool.
            return System.Convert.ToBoolean(this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName)));
        }

        public object GetKey(string secName, string keyName, object defV = null)
        {
            return this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName));
        }

        public string GetString(string secName, string keyName, string defV = "")
        {
            return (string)this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName));
        }

        public int GetInt(string secName, string keyName, int defV = 0)
        {
            // The cast runs outside ReadKeyItem's try block, so a value stored as text, for
            // example a string passed to WriteKey, raises InvalidCastException to the caller
            // instead of returning defV.
            return (int)this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName));
        }

        public uint GetDWORD(string secName, string keyName, uint defV = 0u)
        {
            // WriteDWORD stores a uint as text, and Convert.ToUInt32 parses that text back.
            return System.Convert.ToUInt32(this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName)));
        }

        public double GetDouble(string secName, string keyName, double defV = 0.0)
        {
            return System.Convert.ToDouble(this.ReadKeyItem(keyName, defV, this.GetSubRegKey(secName)));
        }

        /// <summary>
        /// Reads the text written by WriteHex and converts it back to bytes; when the value is
        /// absent, the default text "0000" is converted instead.
        /// </summary>
        public byte[] GetHex(string secName, string keyName, string defV = "0000")
        {
            return exTools.fConvertHexStringToBinary(this.GetString(secName, keyName, defV));
        }

        /// <summary>
        /// Names written through SetKeyItem appear here in lowercase.
        /// </summary>
        public string[] GetAllKeyNames(string secName)
        {
            return this.GetSubRegKey(secName).GetValueNames();
        }

        /// <summary>
        /// Sections are the subkeys of the base key, so this lists every section that any Write or
        /// Get call has created.
        /// </summary>
        public string[] GetAllSectionNames()
        {
            return this._Base_RegistryKey.GetSubKeyNames();
        }
    }
}
