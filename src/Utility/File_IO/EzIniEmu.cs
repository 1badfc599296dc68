/*
 * Keeps an INI file in memory as a dictionary of named sections, each mapping keys to string
 * values, and writes it back in full. Open or OpenResource reads the whole text, and DoParse
 * rebuilds the section dictionary through findSection and findItems, which consume that text from
 * the front. All typed Get methods go through GetKey, and all Write methods go through WriteKey,
 * which marks the data as modified. Changes stay in memory until Flush rewrites the file, and
 * Close calls Flush only when something was written. Most errors are caught and kept in
 * lastException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Windows.Forms;
using Utility;

namespace Utility
{
   public class EzINI
   {
       /// <summary>
       /// Methods that catch an error store it here and then return false. It is never reset to
       /// null, so it can still hold an error from an earlier call.
       /// </summary>
       public Exception lastException = null;
       /// <summary>
       /// One bracketed section: its name and the key/value pairs read from the text or written
       /// back to the file.
       /// </summary>
       public class IniSection
       {
          public string SectionName;
          public Dictionary<string, string> Section = null;

          public Exception lastException = null;

          public IniSection()
          {
             SectionName = string.Empty;
             Section = new Dictionary<string, string>();
          }
          ~IniSection()
          {
             Section.Clear();
          }
          /// <summary>
          /// A missing key reads as an empty string, so an absent key cannot be told apart from one
          /// stored with an empty value.
          /// </summary>
          public string this[ string key ]
          {
             get
             {
                if (Section.ContainsKey(key))
                   return Section[key];
                return string.Empty;
             }
          }
          /// <summary>
          /// Writes the header line, then one name=value line per key with no spaces around '='. A
          /// write error goes into this section's own lastException, not the outer one, and the
          /// remaining keys are skipped.
          /// </summary>
          public void Write( StreamWriter ini )
          {
             try
             {
                ini.WriteLine("[" + SectionName + "]");
                string data;
                foreach (string name in Section.Keys)
                {
                   data = string.Format("{0}={1}", name, Section[name] );
                   ini.WriteLine(data);
                }
             }
             catch (System.Exception ex1)
             {
                lastException = ex1;
             }
          }

       }
       /// <summary>
       /// WriteKey sets this, and Flush, Close and Open clear it. Close uses it to decide whether
       /// the file must be rewritten.
       /// </summary>
       private bool _bModified = false;
       private string iniFilePath;
       private string IniContent;

       /// <summary>
       /// This is null until Open or OpenResource parses content, and null again after Close. The
       /// lookup methods dereference it directly, so they throw a NullReferenceException outside
       /// that window.
       /// </summary>
       private Dictionary<string, IniSection> IniStructure;
       public EzINI()
       {
          iniFilePath = string.Empty;
       }
       /// <summary>
       /// Finalization runs Close, so unflushed writes can reach the disk at an unpredictable time
       /// if Close is not called explicitly.
       /// </summary>
       ~EzINI()
       {
          Close();
       }
       /// <summary>
       /// Returns null for an unknown section name, unlike GetKey, which falls back to a default.
       /// </summary>
       public IniSection this[string secname]
       {
          get
          {
             if (IniStructure.ContainsKey(secname))
                return IniStructure[secname];
             return null;
          }
       }

       /// <summary>
       /// Truncates the file and rewrites it from IniStructure, so only section headers and
       /// key=value lines survive. Comment lines, and any other text that was in the file outside
       /// those, are not written back. The target is the path given to Open.
       /// </summary>
       public void Flush()
       {
          _bModified = false;
          if (IniStructure != null)
          {
             StreamWriter ini = new StreamWriter(iniFilePath, false);
             ini.NewLine = "\r\n";
             foreach (string key in IniStructure.Keys)
             {
                IniStructure[key].Write(ini);
             }
             ini.Flush();
             ini.Close();
          }
       }
       /// <summary>
       /// Writes pending changes first and then drops the parsed data, so the object must be opened
       /// again before any lookup.
       /// </summary>
       public void Close()
       {
          if (_bModified)
             Flush();
          if (IniStructure != null)
             IniStructure.Clear();
          IniStructure = null;
          _bModified = false;
       }

       /// <summary>
       /// Loads the text from a resource embedded in this assembly instead of a file, and leaves
       /// iniFilePath as it was. An unknown resource name gives a null stream, which fails inside
       /// the try, so the method returns false.
       /// </summary>
       public bool OpenResource(string rcname)
       {
          try
          {
             Stream fs = typeof(Utility.EzINI).GetTypeInfo().Assembly.GetManifestResourceStream(rcname);
             StreamReader sr = new StreamReader( fs );
             IniContent = sr.ReadToEnd();
             sr.Close();
             fs.Close();
             DoParse();
             return true;
          }
          catch (System.Exception ex)
          {
             lastException = ex;
             return false;
          }
       }
       /// <summary>
       /// Reads and parses an existing file, or creates a new file when the path does not exist.
       /// Either way the path is kept for Flush.
       /// </summary>
       public bool Open(string iniPath)
       {
          _bModified = false;
          iniFilePath = iniPath;
          if (File.Exists(iniPath))
          {
             try
             {
                StreamReader ini = new StreamReader(iniPath);
                IniContent = ini.ReadToEnd();
                ini.Close();
             }
             catch (System.Exception ex)
             {
                lastException = ex;
                return false;
             }
             // DoParse sits outside the try, so a section name repeated in the file makes
             // Dictionary.Add throw from here instead of returning false.
             DoParse();
             return true;
          }
          //------- create the file //---------------
          try
          {
             // A new file gets a single comment line. IniContent is set to empty instead of being
             // read back, so the parsed structure starts with no sections.
             StreamWriter sw = new StreamWriter(iniPath, false);
             sw.WriteLine("# INI File Created by Morgan's EzINIemu class");
             sw.Flush();
             sw.Close();
             sw.Dispose();
             IniContent = "";
             DoParse();
             return true;
          }
          catch (Exception ex)
          {
             iniFilePath = string.Empty;
             lastException = ex;
             return false;
          }
       }

       /// <summary>
       /// Returns the text between the first '[' and the next ']', and cuts data down to what
       /// follows that ']'. Any text before the '[', such as comment lines, is skipped. If there is
       /// no '[', or no ']' after it, the method returns an empty string, leaves data unchanged and
       /// so ends DoParse.
       /// </summary>
       private string findSection(ref string data)
       {
          int start, end;
          string sec = string.Empty;

          data.TrimStart( new char[]{'\r', '\n', ' '});
          start = data.IndexOf("[");
          if (start >= 0)
          {
             end = data.IndexOf("]", start);
             if (start >= 0 && end >= 0)
             {
                sec = data.Substring(start + 1, end - start - 1);
                data = data.Substring(end + 1); //skip ']'
             }
          }
          return sec;
       }

       /// <summary>
       /// Reads key=value lines until the next '[' line, the end of data, or remaining text with no
       /// '='. Example: for "Name = Bob" followed by CR LF and "[Next]", the '=' is at 5 and the CR
       /// at 10. The key "Name " trims to "Name" and the value " Bob" trims to "Bob". Data becomes
       /// LF plus "[Next]", which the next pass trims to "[Next]" and stops.
       /// </summary>
       private int findItems(ref string data, ref IniSection sec)
       {
          string key, val;
          int count = 0;
          while (true)
          {
             data = data.TrimStart(new char[] { '\r', '\n', ' ' });
             if (data.StartsWith("["))
                break;
             int sp = data.IndexOf("="); // find seperator //
             if (sp == -1)
                break;
             // The value ends at the first CR or LF after the '='; -1 means the value runs to the
             // end of data.
             int ep = data.IndexOfAny(new char[] { '\r', '\n' }, sp);
             if (sp < 0)
                break;
             try
             {
                // The count also includes an entry whose parsing throws, and DoParse does not use
                // the returned count.
                count++;
                key = data.Substring(0, sp);
                key = key.TrimStart(new char[] { '\r', '\n', ' ' });
                key = key.TrimEnd(new char[] { '\r', '\n', ' ' });
                if (ep == -1)
                   val = data.Substring(sp + 1);
                else
                   val = data.Substring(sp + 1, ep - sp - 1);
                val = val.TrimStart(new char[] { '\r', '\n', ' ' });
                val = val.TrimEnd(new char[] { '\r', '\n', ' ' });
                if (ep == -1)
                   data = string.Empty;
                else
                   data = data.Substring(ep + 1); //skip newline
                // When a key repeats within a section, the first value is kept and later ones are
                // dropped.
                if (!sec.Section.ContainsKey(key))
                   sec.Section.Add(key, val);
             }
             catch (System.Exception)
             {
                break;
             }
          }

          return count;
       }

       /// <summary>
       /// Discards any previous structure and rebuilds it from IniContent, pairing each section
       /// name found with the items that follow it.
       /// </summary>
       private void DoParse()
       {
          IniSection sc;
          string secname;
          string data = IniContent;
          if (IniStructure != null)
          {
             IniStructure.Clear();
             IniStructure = null;
          }

          IniStructure = new Dictionary<string, IniSection>();
          while (true)
          {
             sc = new IniSection();
             secname = findSection(ref data);
             // An empty name ends parsing, so a section written as [] and everything after it are
             // not loaded.
             if (secname == string.Empty)
                break;
             findItems(ref data, ref sc);
             sc.SectionName = secname;
             // Add throws on a section name that is already present.
             IniStructure.Add(secname, sc);
          }
       }

       public List<string> GetAllSectionNames()
       {
          List<string> secList = new List<string>();
          foreach (string key in IniStructure.Keys)
             secList.Add(key);
          return secList;
       }
       /// <summary>
       /// Returns null, not an empty list, when the section does not exist.
       /// </summary>
       public List<string> GetAllKeyNames(string secName)
       {
          List<string> keyList = null;
          IniSection sec;
          if (IniStructure.ContainsKey(secName))
          {
             sec = IniStructure[secName];
             keyList = new List<string>();
             foreach (string key in sec.Section.Keys)
             {
                keyList.Add(key);
             }
          }
          return keyList;
       }

       /// <summary>
       /// Returns the stored string only when both the section and the key exist. Otherwise it
       /// returns defVal, which is "*" when the caller gives none.
       /// </summary>
       public string GetKey(string secName, string keyName, string defVal = "*")
       {
          IniSection sec;
          if (IniStructure.ContainsKey(secName))
          {
             sec = IniStructure[secName];
             if (sec.Section.ContainsKey(keyName))
             {
                return sec.Section[keyName];
             }
          }
          return defVal;
       }

       public string GetString(string secName, string keyName, string defVal = "*")
       {
          return GetKey(secName, keyName, defVal);
       }
       /// <summary>
       /// The default goes through GetKey as text and is converted back. Any conversion failure,
       /// such as a stored "12a", yields 0 instead of defV. GetDWORD and GetDouble work the same
       /// way.
       /// </summary>
       public int GetInt(string secName, string keyName, int defV = 0)
       {
          int retV = 0;
          string ret = GetKey(secName, keyName, defV.ToString());
          try
          {
             retV = Convert.ToInt32(ret);
          }
          catch (System.Exception)
          {
             retV = 0;               
          }
          return retV;
       }
       public UInt32 GetDWORD(string secName, string keyName, UInt32 defV = 0 )
       {
          UInt32 retV = 0;
          string ret = GetKey(secName, keyName, defV.ToString());
          try
          {
             retV = Convert.ToUInt32(ret);
          }
          catch (System.Exception)
          {
             retV = 0;
          }
          return retV;
       }
       /// <summary>
       /// The default is turned into "Yes" or "No" so it passes the same test. Only the upper-cased
       /// first character counts: "true", "yes" and "1" give true, anything else gives false. A key
       /// stored with an empty value returns defV.
       /// </summary>
       public bool GetBool(string secName, string keyName, bool defV = false)
       {
          string data = defV ? "Yes" : "No";
          string ret = GetKey(secName, keyName, data).ToUpper();
          if (ret.Length == 0)
             return defV;
          if (ret.Length > 1)
             ret = ret.Substring(0, 1); // get the first char //
          return ret == "Y" || ret == "T" || ret == "1";
       }

       /// <summary>
       /// Val must be non-null because its runtime type selects the conversion, and the result
       /// replaces Val. A missing key yields an empty string, which makes the numeric, date and
       /// char conversions throw, so Val becomes null and the method returns false. For an unlisted
       /// type such as string, the raw text is returned with true.
       /// </summary>
       public bool GetValue(string secName, string keyName, ref object Val)
       {
          string data = GetKey(secName, keyName, "");
          Type type = Val.GetType();
          try
          {
             if (type == typeof(int))
                Val = Convert.ToInt32(data);
             else if (type == typeof(double))
                Val = Convert.ToDouble(data);
             else if (type == typeof(DateTime))
                Val = Convert.ToDateTime(data);
             else if (type == typeof(UInt32))
                Val = Convert.ToUInt32(data);
             else if (type == typeof(byte))
                Val = Convert.ToByte(data);
             else if (type == typeof(char))
                Val = Convert.ToChar(data);
             else if (type == typeof(byte[]))
                Val = exTools.fConvertHexStringToBinary(data);
             else
                Val = data;
             return true;
          }
          catch (Exception)
          {
             Val = null;
            return false;
          }
       }

       public byte[] GetHex(string secName, string keyName, string defV = "0000")
       {
          return exTools.fConvertHexStringToBinary( GetKey(secName, keyName, defV) );
       }
       public double GetDouble(string secName, string keyName, double defV = 0)
       {
          double retV = 0;
          string ret = GetKey(secName, keyName, defV.ToString());
          try
          {
             retV = Convert.ToDouble(ret);
          }
          catch (System.Exception)
          {
             retV = 0;
          }
          return retV;
       }

       /// <summary>
       /// Creates the section on first use and adds or overwrites the key, in memory only. The
       /// modified flag is set before the try, even if the call fails, so Close will still rewrite
       /// the file.
       /// </summary>
       public bool WriteKey(string secName, string keyName, string Val)
       {
          _bModified = true;
          IniSection sec = null;
          try
          {
             if (!IniStructure.ContainsKey(secName))
             {
                sec = new IniSection();
                sec.SectionName = secName;
                IniStructure.Add(secName, sec);
             }
             else
             {
                sec = IniStructure[secName];
             }
             if (sec.Section.ContainsKey(keyName))
             {
                sec.Section[keyName] = Val;
             }
             else
             {
                sec.Section.Add(keyName, Val);
             }
          }
          catch (Exception ex2)
          {
             lastException = ex2;
             return false;
          }
          return true;
       }

       public bool WriteInt(string secName, string keyName, int Val)
       {
          return WriteKey(secName, keyName, Val.ToString());
       }
       public bool WriteDouble(string secName, string keyName, Object Val)
       {
          return WriteKey(secName, keyName, Val.ToString());
       }
       public bool WriteHex(string secName, string keyName, byte[] val)
       {
          return WriteKey(secName, keyName, exTools.fGetHexString(val));
       }
       public bool WriteBool(string secName, string keyName, bool Val)
       {
          // Writes Y or N, whose first letters GetBool reads back as true and false.
          return WriteKey(secName, keyName, Val ? "Y" : "N");
       }

       /// <summary>
       /// Splits data at each separator and returns null for null or empty input. Splitting stops
       /// at the first empty field: "a,,b" gives only "a", ",a" gives an empty list, and "a,b,"
       /// gives "a" and "b". The default separator is char 0.
       /// </summary>
       public static List<string> StringToList(string data, char seperator = (char)0)
       {
          List<string> sList;
          string text;
          int sp = 0;
          int ep = -1;
          if (data == null)
             return null;
          if (data.Length == 0)
             return null;
          sList = new List<string>();
          while (true)
          {
             sp = ep + 1;
             ep = data.IndexOf(seperator, sp);
             if (ep < 0)
             {
                if (sp < data.Length)
                   sList.Add(data.Substring(sp));
                break;
             }
             if (ep == sp)
                break;
             text = data.Substring(sp, ep - sp);
             sList.Add(text);
          }
          return sList;
       }
   }
}
