/*
 * Keeps an ordered list of named name_Object entries and offers lookup by name, positional value
 * setting, CSV and text output, splitting of separator-delimited strings, fixed-width text and
 * binary unpacking and packing, and mirroring to a Windows registry key. Name lookups scan Items
 * linearly, comparing _Name, and a miss stores an exception in lastException instead of throwing
 * it. The fixed-width text and binary readers walk Items in order and give each entry
 * _elementLimit characters or bytes, so the entries and their widths must exist first, made
 * through AddParam(name, length) or CopyParams. Registry work needs EnableRegistryOperation to
 * open _registry first; SaveToRegistry writes only when write-back was enabled, and Destroy, also
 * run by the finalizer, calls it before clearing Items.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.Windows.Forms;

namespace Utility
{
    /// <summary>
    /// Extends name_Object and resets the inherited single-value fields in the constructor, while
    /// the members below work on the entries held in Items.
    /// </summary>
    public class name_Objects : name_Object
    {
        /// <summary>
        /// Order matters: SetValues, the CSV output and the binary and text readers map entries to
        /// data by position. AddParam keeps names unique by returning an existing entry, but the
        /// two string-splitting methods add entries directly without that check.
        /// </summary>
        public List<name_Object> Items;
        /// <summary>
        /// Stays null until EnableRegistryOperation succeeds; the three Remove...FromRegistry
        /// methods then hit an exception on the null key, catch it and return false.
        /// </summary>
        private RegistryKey _registry;
        /// <summary>
        /// Guards Items only in Destroy, both Remove overloads and the search part of
        /// AddParam(name, length); every other member reads or changes Items without taking it.
        /// </summary>
        private object locker;
        /// <summary>
        /// Set by EnableRegistryOperation; while false, SaveToRegistry returns false at once, so
        /// Destroy and the finalizer write nothing.
        /// </summary>
        private bool _bEnableWriteBack;

        public name_Objects()
        {
            _Name = "";
            _Value = null;
            // lastException starts null and is later overwritten by failed name lookups and failed
            // registry calls, so it holds only the most recent failure.
            _elementLimit = _elementCounter = 0; lastException = null;
            Items = new List<name_Object>();
            locker = new object();
            _bEnableWriteBack = false;
        }

        /// <summary>
        /// Runs Destroy at collection time, so with write-back enabled the entries are written to
        /// the registry once more, on the finalizer thread.
        /// </summary>
        ~name_Objects()
        {
            Destroy();
        }

        public int Count { get { return Items.Count; } }

        public void Destroy()
        {
            // Saving comes before clearing so that the registry receives the current entries; in
            // the reverse order there would be nothing left to write. Save errors are caught
            // inside SaveToRegistry.
            SaveToRegistry();
            if (Items != null)
            {
                lock (locker)
                {
                    Items.Clear();
                }
            }
        }

        public void Clean()
        {
            // Each entry keeps its name and _elementLimit and loses only its value and count,
            // which leaves a blank layout ready for SetValueFromBinary or SetValueFromTextString.
            foreach (name_Object obj in Items)
            {
                // 將數據清除 !
                obj._Value = null;
                obj._elementCounter = 0;
            }
        }

        /// <summary>
        /// Remove an entire value from regedit
        /// </summary>
        /// <param name="name">Eg. value name </param>
        /// <returns></returns>
        public bool RemoveValueFromRegistry(string name)
        {
            try
            {
                // Any exception, such as a value that does not exist or a key opened read-only,
                // becomes a false return; lastException is not updated here.
                _registry.DeleteValue(name);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove a layer key from regedit
        /// </summary>
        /// <param name="name">Eg. \\TestApp</param>
        /// <returns></returns>
        public bool RemoveSubKeyFromRegistry(string name)
        {
            try
            {
                // DeleteSubKey fails when the subkey still has child keys, and that also ends as
                // false; RemoveSubKeyTreeFromRegistry removes the children as well.
                _registry.DeleteSubKey(name);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Remove a layer tree & its subitems from regedit
        /// </summary>
        /// <param name="name">Eg. \\TestApp</param>
        /// <returns></returns>
        public bool RemoveSubKeyTreeFromRegistry(string name)
        {
            try
            {
                // Removes the subkey together with all nested keys and values; a failure gives
                // false with no detail kept.
                _registry.DeleteSubKeyTree(name);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 根據名稱移除內部的資料 Name -- 接著會自動刪除 !!
        /// </summary>
        /// <param name="name">內部存在的名字字串。</param>
        public bool Remove(string name)
        {
            name_Object obj = null;
            // The search and the removal share one lock, so no other locked caller can change
            // Items between them; only the first entry with a matching name is removed.
            lock (locker)
            {
                foreach (name_Object item in Items)
                {
                    if (item._Name == name)
                    {
                        obj = item;
                        break;
                    }
                }
                if (obj != null)
                    return Items.Remove(obj);

                return false;
            }
        }

        /// <summary>
        /// 自動刪除 !! 提供近來移除特定內容 !
        /// </summary>
        /// <param name="name">移除的物件。</param>
        public bool Remove(name_Object obj)
        {
            lock (locker)
            {
                // name_Object does not override Equals, so List.Remove matches by reference and
                // removes only this exact instance.
                return Items.Remove(obj);
            }
        }

        /// <summary>
        /// 從其他物件中完整複製 name_Objects(內部的 list 內容) 到本物件 !
        /// </summary>
        /// <param name="objs">已經消耗 name_Objects 資料 !</param>
        public void Duplicate(name_Objects objs)
        {
            // Items is rebuilt through AddParam, so a name repeated in the source collapses into
            // one entry carrying the fields of its last occurrence. _Value is assigned by
            // reference, so an array value is shared by both collections.
            Items.Clear();
            foreach (name_Object obj in objs.Items)
            {
                name_Object newObj = AddParam(obj._Name);
                newObj._Value = obj._Value;
                newObj._elementCounter = obj._elementCounter;
                newObj._elementLimit = obj._elementLimit;
            }
        }

        /// <summary>
        /// 從其他物件中只複製 name_Objects( _elementLimit ) 到本物件 !
        /// </summary>
        /// <param name="objs">已經消耗 name_Objects 資料 !</param>
        public void CopyParams(name_Objects objs)
        {
            Items.Clear();
            foreach (name_Object obj in objs.Items)
            {
                // Only names and _elementLimit are copied; Clean then makes sure every value is
                // null and every count is zero, giving an empty layout of the same widths.
                name_Object newObj = AddParam(obj._Name);
                newObj._elementLimit = obj._elementLimit;
            }
            Clean();
        }

        /// <summary>
        /// 將內部物件都轉換成大寫的字串編碼格式
        /// </summary>
        public void ToUpper()
        {
            foreach (name_Object obj in Items)
            {
                // obj.GetType() is name_Object's own method, which returns the type of _Value or
                // null when it is empty, so null and non-string values are skipped.
                if (obj.GetType() == typeof(string))
                {
                    // string.ToUpper without arguments uses the current culture's casing rules;
                    // ToLower below does the same.
                    obj._Value = ((string)(obj._Value)).ToUpper();
                }
            }
        }

        /// <summary>
        /// 將內部物件都轉換成小寫的字串編碼格式
        /// </summary>
        public void ToLower()
        {
            foreach (name_Object obj in Items)
            {
                if (obj.GetType() == typeof(string))
                {
                    obj._Value = ((string)(obj._Value)).ToLower();
                }
            }
        }

        public char GetChar(string name)
        {
            return GetChar(name, 0);
        }
        /// <summary>
        /// Returns '\0' when the name is missing, the value is null, idx is past the end of a
        /// string, or the value is a char and idx is not zero. Example: the value "AB" with idx 1
        /// gives 'B'.
        /// </summary>
        public char GetChar(string name, int idx)
        {
            char retChar = '\0';
            name_Object obj = GetObject(name);
            if (obj != null && obj._Value != null)
            {
                if (obj._Value.GetType() == typeof(string) && idx < ((string)obj._Value).Length)
                {
                    retChar = ((string)obj._Value).ToCharArray()[idx];
                }
                else if (obj._Value.GetType() == typeof(char) && idx == 0)
                {
                    retChar = (char)obj._Value;
                }
            }
            return retChar;
        }

        /// <summary>
        /// 在現有的Objects物件中返回帶有欄位名稱的資料結構內容
        /// </summary>
        /// <returns></returns>
        public string ToCSVWithName(bool IncludeNullValue, string defaultValForNull)
        {
            string onePack = "";
            string totalPackage = "";

            // A null defaultValForNull is replaced with "(null)", so null values are never printed
            // as an empty field when IncludeNullValue is true.
            if (defaultValForNull == null) defaultValForNull = "(null)";

            // Builds name=value pairs joined by commas. Example: a=1 and b with a null value give
            // "a=1,b=(null)" when nulls are included, or just "a=1" when they are not.
            foreach (name_Object obj in Items)
            {
                if (IncludeNullValue)
                {
                    onePack = obj._Name + "=";
                    onePack += (obj._Value == null) ? defaultValForNull : obj._Value.ToString();
                    onePack += ",";
                    totalPackage += onePack;
                }
                else
                {
                    if (obj._Value != null)
                    {
                        onePack = obj._Name + "=" + obj._Value.ToString() + ",";
                        totalPackage += onePack;
                    }
                }
            }
            // Drops the trailing comma; Math.Max keeps the length at 0 when nothing was appended,
            // so an empty list or all-null list returns an empty string.
            return totalPackage.Substring(0, Math.Max(totalPackage.Length - 1, 0));
        }


        /// <summary>
        /// 將內部物件轉換為CSV字串物件 123,45,678 
        /// </summary>
        /// <returns> 返回字串物件。 </returns>
        public string ToCSV()
        {
            string onePack;
            string totalPackage = "";
            foreach (name_Object obj in Items)
            {
                // A null value becomes an empty field so positions still line up with Items;
                // values are neither quoted nor escaped, so a value containing a comma reads back
                // as more than one field through ExtractValueFromComaString.
                onePack = (obj._Value == null) ? "" : obj._Value.ToString();
                onePack += ",";
                totalPackage += onePack;
            }
            return totalPackage.Substring(0, Math.Max(totalPackage.Length - 1, 0));
        }

        /// <summary>
        /// 組合物件內容為字串型態
        /// </summary>
        /// <returns>字串類型物件</returns>
        public override string ToString()
        {
            string onePack;
            string totalPackage = "";
            foreach (name_Object obj in Items)
            {
                // Each entry is formatted by name_Object.ToString, so byte and byte[] values
                // appear as two-digit hex; a byte[] already ends in its own comma, so "n : 0A,0B,"
                // gains a second one before the next entry.
                onePack = obj.ToString() + ",";
                totalPackage += onePack;
            }
            return totalPackage.Substring(0, Math.Max(totalPackage.Length - 1, 0));
        }


        /// <summary>
        /// 上述 GetValueInInt 的近似處理 -- 只是將 0 與 -1 的解說做一個互換
        /// </summary>
        /// <param name="name">名稱字串</param>
        /// <returns> 返回 bool 物件。 </returns>
        public bool GetValueInBool(string name)
        {
            // Any non-zero result counts as true. GetValueInInt returns -1 for a missing name or a
            // null value, so those cases also give true, while "0" or an empty string gives false.
            return GetValueInInt(name) != 0;
        }

        /// <summary>
        /// 可以取得內部物件的內容
        /// </summary>
        /// <param name="name">內部物件的名稱 - 在初始化或添加時依 name 添入的字串</param>
        /// <returns>返回 object 任何型態的物件 , 需要自行解開</returns>
        public object GetValue(string name)
        {
            // Returns the value of the first matching name. A miss stores a NullReferenceException
            // in lastException without throwing it and returns null, which a caller cannot tell
            // apart from an entry whose value is null.
            foreach (name_Object obj in Items)
            {
                if (obj._Name == name)
                {
                    return obj._Value;
                }
            }
            lastException = new System.NullReferenceException("沒有 [ " + name + " ] 這個物件名稱 !");
            return null; // if not found 
        }


        /// <summary>
        /// 以字串返回物件內容 - 避開各種內部型態的導致的問題 
        /// </summary>
        /// <param name="name">內部物件的名稱。</param>
        /// <returns></returns>
        public string GetValueInString(string name)
        {
            object obj = GetValue(name);
            // Missing names and null values both come back as an empty string.
            if (obj == null)
            {
                return "";
            }
            else
            {
                return string.Format("{0}", obj);
            }
        }

        /// <summary>
        /// 以字串返回物件內容  可以避開各種內部型態的導致的問題
        /// </summary>
        /// <param name="name"> 參數1 - 內部物件的名稱。</param>
        /// <returns></returns>
        public long GetValueInLong(string name)
        {
            object obj = GetValue(name);
            // A missing name or a null value gives -1 and an empty formatted value gives 0. Any
            // other value is parsed from its text by Convert.ToInt64, which throws FormatException
            // for text such as "1.5" or "True" and OverflowException beyond the Int64 range.
            if (obj == null)
                return -1L;

            string strObj = string.Format("{0}", obj);
            if (strObj.Length == 0)
                return 0L;

            return Convert.ToInt64(strObj);
        }

        /// <summary>
        /// 以字串返回物件內容  可以避開各種內部型態的導致的問題
        /// </summary>
        /// <param name="name"> 參數1 - 內部物件的名稱。</param>
        /// <returns></returns>
        public int GetValueInInt(string name)
        {
            object obj = GetValue(name);
            // Follows the same rules as GetValueInLong but parses to Int32, so a stored long
            // 3000000000 formats to text that Convert.ToInt32 rejects with OverflowException.
            if (obj == null)
                return -1;

            string strObj = string.Format("{0}", obj);
            if (strObj.Length == 0)
                return 0;

            return Convert.ToInt32(strObj);
        }


        /// <summary>
        /// 以字串返回物件內容  可以避開各種內部型態的導致的問題
        /// </summary>
        /// <param name="name"> 參數1 - 內部物件的名稱。</param>
        /// <returns></returns>
        public double GetValueInDouble(string name)
        {
            object obj = GetValue(name);
            // Unlike the integer readers, a missing name gives 0 rather than -1. Formatting and
            // parsing both use the current culture, so a double round-trips through its text as
            // long as the culture stays the same.
            if (obj == null)
                return 0;

            string strObj = string.Format("{0}", obj);
            if (strObj.Length == 0)
                return 0;

            return Convert.ToDouble(strObj);
        }


        /// <summary>
        /// 返回內部物件 name_Object 的實體 , 可以用來使用與修改
        /// </summary>
        /// <param name="name">字串名稱。</param>
        /// <returns>返回內部物件實例。</returns>
        public name_Object GetObject(string name)
        {
            // Returns the live entry, so any change made to its fields is seen through this
            // collection; a miss records lastException and returns null.
            foreach (name_Object obj in Items)
            {
                if (obj._Name == name)
                {
                    return obj;
                }
            }
            lastException = new System.NullReferenceException("沒有 [ " + name + " ] 這個物件名稱 !");
            return null; // if not found 
        }


        /// <summary>
        ///  與函式 GetObject(string name) 相同
        /// </summary>
        /// <param name="name">內部物件的名稱。</param>
        /// <returns>返回物件實體。</returns>
        public name_Object findObject(string name)
        {
            return GetObject(name);
        }

        /// <summary>
        /// 從內部物件 -- 移除指定名稱的一個物件
        /// </summary>
        /// <param name="name">內部物件的名稱。</param>
        public void DelParam(string name)
        {
            if (Items != null)
            {
                // Walks by index without the lock; when a match is removed at i, the following
                // entry moves into slot i before i is incremented.
                for (int i = 0; i < Items.Count; i++)
                {
                    if (Items[i]._Name == name)
                    {
                        Items.RemoveAt(i);
                    }
                }

            }
        }

        /// <summary>
        /// 添加一個內部物件 , 須指定名稱為後續使用依據 , 若傳回值為 null 則是不成功 !
        /// </summary>
        /// <param name="name">物件名稱。</param>
        /// <returns>返回一個物件實體。</returns>
        public name_Object AddParam(string name)
        {
            // Acts as find-or-add: an existing entry with the same name comes back unchanged,
            // keeping its value and _elementLimit. A new entry starts with a null value and a zero
            // limit and is appended, which fixes its position for the positional methods.
            if (Items != null)
            {
                foreach (name_Object obj in Items)
                {
                    if (obj._Name == name) return obj;
                }
            }
            name_Object param = new name_Object();
            param._Name = name;
            Items.Add(param);
            return param;
        }

        /// <summary>
        /// 添加一個內部物件 , 須指定名稱及顯示長度為後續使用依據 , 若傳回值為 null 則是不成功 !
        /// </summary>
        /// <param name="name">物件名稱。</param>
        /// <returns>返回一個物件實體。</returns>
        public name_Object AddParam(string name, ushort Limited_Length)
        {
            lock (locker)
            {
                // If the name already exists, Limited_Length is ignored and the old entry is
                // returned. Only this search runs inside the lock; the new entry is created and
                // appended after the lock is released.
                foreach (name_Object obj in Items)
                {
                    if (obj._Name == name) return obj;
                }
            }
            name_Object param = new name_Object();
            param._Name = name;
            // This width is how many bytes or characters the entry takes in SetValueFromBinary,
            // SetValueFromBinaryTail and SetValueFromTextString, and it is the cap that
            // SetValueInBytes trims to.
            param._elementLimit = Limited_Length;
            Items.Add(param);
            return param;
        }

        /// <summary>
        /// 設定某個物件的值在內部物件中 -- 變動式參數 可以指定多個傳入的值
        /// </summary>
        /// <param name="datalist">欲設定的資料代入到物件中。</param>
        public void SetValues(params object[] datalist)
        {
            // Assigns by position, stopping at whichever list is shorter. Example: with three
            // entries, SetValues(1, "x") sets the first two and leaves the third as it was;
            // name_Object.SetValue sets each count to 1 for a scalar or to the array length.
            for (int i = 0; i < Items.Count; i++)
            {
                if (i >= datalist.Length)
                    break;
                Items[i].SetValue(datalist[i]);
            }
        }

        /// <summary>
        /// 依名稱所取得的內部物件來設定其值
        /// </summary>
        /// <param name="name"> 內部物件 名稱</param>
        /// <param name="val"> 欲設定之內容 </param>
        /// <returns></returns>
        public bool SetValue(string name, object val)
        {
            bool bRet = true;
            // A missing name returns false and records lastException; unlike InsertValue, it never
            // adds an entry.
            name_Object obj = GetObject(name);
            if (obj != null)
            {
                obj.SetValue(val);
            }
            else
            {
                bRet = false;
                lastException = new System.NullReferenceException("沒有 [ " + name + " ] 這個物件 !");
            }
            return bRet;
        }

        /// <summary>
        /// 添加內部物件的方法 , 以提供更清楚的代碼
        /// </summary>
        /// <param name="name">名稱與代入資料(傳址)。</param>
        /// <param name="val">欲設定之內容。</param>
        public void InsertValue(string name, object val)
        {
            // Find-or-add and then set, so calling it twice with one name overwrites the value
            // instead of adding a second entry; InsertParam below does the same.
            AddParam(name).SetValue(val);
        }

        /// <summary>
        /// 添加內部物件的方法 , 以提供更清楚的代碼
        /// </summary>
        /// <param name="name">名稱與代入資料(傳址)。</param>
        /// <param name="val">欲設定之內容。</param>
        public void InsertParam(string name, object val)
        {
            AddParam(name).SetValue(val);
        }

        /// <summary>
        /// 從逗號區隔的字串中取出部分的參數 , 並添加到內部的陣列中 
        /// </summary>
        /// <param name="comaString">逗號區隔的字串 , 要制定固定的區隔方式 </param>
        /// <returns></returns>
        public int ExtractValueFromComaString(string comaString)
        {
            // The defaults are the ASCII comma and the full-width comma, and a segs of -1 never
            // equals a piece number, so the string is split at every separator.
            char[] seperators = { ',', '，' };
            return ExtractValueFromComaString(comaString, seperators, -1, false);
        }
        public int ExtractValueFromComaString(string comaString, char[] seperators)
        {
            return ExtractValueFromComaString(comaString, seperators, -1, false);
        }
        public int ExtractValueFromComaString(string comaString, int segs)
        {
            char[] seperators = { ',', '，' };
            return ExtractValueFromComaString(comaString, seperators, segs, false);
        }

        /// <summary>
        /// 從逗號區隔的字串中取出部分的參數 , 並添加到內部的陣列中
        /// </summary>
        /// <param name="comaString">逗號區隔的字串 , 要制定固定的區隔方式</param>
        /// <param name="seperators">      一陣列內容為 char , seperators 的定義 !</param>
        /// <param name="segs">            整個字串該要分為幾個區段</param>
        /// <param name="withFieldName">   字串中帶有欄位名稱   Name=value</param>
        /// <returns> 返還 內部陣列的個數 integer </returns>
        public int ExtractValueFromComaString(string comaString, char[] seperators, int segs, bool withFieldName)
        {
            // Each piece becomes a new entry named by its position ("0", "1", ...) whose value is
            // the trimmed text. A null comaString returns 0 and leaves Items as it was; any other
            // input clears Items first.
            int nextComa = 0;

            if (comaString == null)
                return 0;

            Items.Clear(); // 清除原有的設定
            int nTargetSize;
            int cycle = 0;

            do
            {
                cycle++;
                nTargetSize = comaString.Length;
                // 切分段落

                string t;
                // Piece numbers count from 1, so segs 2 on "a,b,c" gives "a" and then "b,c", the
                // last piece keeping its separators; a segs of zero or below never matches.
                if (cycle == segs)
                {
                    t = comaString;
                    nextComa = -1; // 強制結束迴圈
                }
                else
                {
                    // When no separator remains, nTargetSize stays at the full remaining length
                    // and the -1 makes this the last piece. Empty input still yields one entry
                    // with an empty value, and a trailing separator yields a final empty entry.
                    nextComa = comaString.IndexOfAny(seperators);
                    if (nextComa >= 0) nTargetSize = nextComa;
                    t = comaString.Substring(0, nTargetSize);
                }
                t = t.Trim();   // 去除前後的 "Space" 字元

                name_Object param = new name_Object();

                if (withFieldName)
                {
                    // Only an '=' after the first character splits name from value; "=5", or text
                    // with no '=', keeps the positional name and the whole text as the value. The
                    // name part is not trimmed again, so "a =1" gives the name "a " and the value
                    // "1".
                    int equalPos = t.IndexOf("=");
                    if (equalPos > 0)
                    {
                        param._Name = t.Substring(0, equalPos);
                        t = t.Substring(equalPos + 1);
                    }
                    else
                    {
                        // Positional names come from Items.Count, so they reflect the piece's
                        // index even when mixed with named pieces: "x=1,2" gives the names "x" and
                        // "1".
                        param._Name = String.Format("{0}", Items.Count);
                    }
                    param._Value = t;
                }
                else
                {
                    param._Name = String.Format("{0}", Items.Count);
                    param._Value = t;
                }

                Items.Add(param);

                // Steps past exactly one character because every separator is a single char.
                if (nextComa >= 0) // 找到逗號 或是找到已經接近結尾
                    comaString = comaString.Substring(nextComa + 1);

            } while (nextComa >= 0);
            return Items.Count;
        }


        /// <summary>
        /// 從逗號區隔的字串中取出參數名稱 並依本身內部陣列重新添加到內部的陣列中 , 名稱是即為 參數值 ,
        /// 值會被清空
        /// </summary>
        /// <param name="comaString"> 逗號區隔的字串 , 要制定固定的區隔方式 </param>
        /// <returns></returns>
        public int CreateObjFromComaString(string comaString)
        {
            char[] seperators = { ',', '，' };
            return CreateObjFromComaString(comaString, seperators, -1, false);
        }


        /// <summary>
        /// 從字串中取出參數名稱 並依本身內部陣列重新添加到內部的陣列中 , 名稱是即為 參數值 , 值會被清空
        /// </summary>
        /// <param name="comaString">逗號區隔的字串 , 要制定固定的區隔方式</param>
        /// <param name="seperators">           一陣列內容為 char , seperators 的定義 !</param>
        /// <returns></returns>
        public int CreateObjFromComaString(string comaString, char[] seperators)
        {
            return CreateObjFromComaString(comaString, seperators, -1, false);
        }

        /// <summary>
        /// 從逗號區隔的字串中取出參數名稱 並依本身內部陣列重新添加到內部的陣列中 , 名稱是即為 參數值 ,
        /// 值會被清空
        /// </summary>
        /// <param name="comaString"> 逗號區隔的字串 , 要制定固定的區隔方式 </param>
        /// <param name="segs">       整個字串該要分為幾個區段</param>
        /// <returns></returns>
        public int CreateObjFromComaString(string comaString, int segs)
        {
            char[] seperators = { ',', '，' };
            return CreateObjFromComaString(comaString, seperators, segs, false);
        }

        /// <summary>
        /// 從字串中取出參數名稱 並依本身內部陣列重新添加到內部的陣列中 , 名稱是即為 參數值 , 值會被清空
        /// </summary>
        /// <param name="comaString">  逗號區隔的字串 , 要制定固定的區隔方式</param>
        /// <param name="seperators">  一陣列內容為 char , seperators 的定義 !</param>
        /// <param name="segs">            整個字串該要分為幾個區段</param>
        /// <param name="withValue">   字串中帶有 Value 內容   Name=Value</param>
        /// <returns></returns>
        public int CreateObjFromComaString(string comaString, char[] seperators, int segs, bool withValue)
        {
            // Splits the same way as ExtractValueFromComaString, but each trimmed piece becomes an
            // entry name with a null value, building an empty layout; with withValue, "name=value"
            // pieces also keep their text as the value.
            int nextComa = 0;

            if (comaString == null)
                return 0;

            Items.Clear(); // 清除原有的設定
            int nTargetSize;
            int cycle = 0;

            do
            {
                cycle++;
                nTargetSize = comaString.Length;
                // 切分段落

                string t;
                if (cycle == segs)
                {
                    t = comaString;
                    nextComa = -1; // 強制結束迴圈
                }
                else
                {
                    nextComa = comaString.IndexOfAny(seperators);
                    if (nextComa >= 0) nTargetSize = nextComa;
                    t = comaString.Substring(0, nTargetSize);
                }
                t = t.Trim();   // 去除前後的 "Space" 字元

                name_Object param = new name_Object();

                if (withValue)
                {
                    int equalPos = t.IndexOf("=");
                    if (equalPos > 0)
                    {
                        param._Name = t.Substring(0, equalPos);
                        t = t.Substring(equalPos + 1);
                        param._Value = t;
                    }
                    else
                    {
                        // Without an '=' after the first character, the whole trimmed piece
                        // becomes the name, so "=5" gives an entry named "=5".
                        param._Name = t;
                        param._Value = null;
                    }
                }
                else
                {
                    param._Name = t;
                    param._Value = null;
                }
                // Added directly rather than through AddParam, so a repeated name produces
                // separate entries and name lookups then find only the first of them.
                Items.Add(param);

                if (nextComa >= 0) // 找到逗號 或是找到已經接近結尾
                    comaString = comaString.Substring(nextComa + 1);

            } while (nextComa >= 0);

            return Items.Count;
        }

        /// <summary>
        /// 字串型態 - 字串           MyData.InputParam.SetValueFromTextString(dataStream);
        /// </summary>
        /// <param name="income"></param>
        /// <returns></returns>
        public bool SetValueFromTextString(string income)
        {
            // Cuts income into consecutive fields, each entry taking _elementLimit characters in
            // Items order. Example: limits 3 and 2 on "ABCDEF" give "ABC" and "DE", and the
            // trailing "F" is ignored. A null income throws when its Length is read.
            int curPos = 0;
            int lenthToCopy;
            int inputLength = income.Length;
            if (Items.Count == 0)
            {
                // An empty layout throws instead of returning false, so the entries and their
                // widths must be created before calling.
                throw (new System.NullReferenceException("Nothing in Object list to set ! You should use AddParam(...) in advance !"));
            }

            foreach (name_Object obj in Items)
            {
                lenthToCopy = obj._elementLimit;
                // Check whether we are in the right boundary !
                if ((curPos + lenthToCopy) > inputLength)
                { //exceed 
                    // A field that runs past the end takes only the remaining characters; on "AB",
                    // limits 3 and 2 give "AB" and then an empty string.
                    lenthToCopy = inputLength - curPos;
                }
                if (lenthToCopy < 0) return false;

                // The count records the characters actually taken, which is below the limit when
                // the input ran short; an entry with a zero limit gets an empty string and
                // consumes nothing.
                obj._elementCounter = (ushort)lenthToCopy;
                obj._Value = income.Substring(curPos, lenthToCopy);
                curPos += lenthToCopy;
            }
            return true;
        }


        /// <summary>
        /// SetValueInBytes
        /// </summary>
        /// <param name="name">物件名稱。</param>
        /// <param name="val">要設置的值。</param>
        /// <param name="bFitLimit">是否符合界限。</param>
        public void SetValueInBytes(string name, byte[] val, bool bFitLimit)
        {
            // A newly created entry has _elementLimit 0, and name_Object.SetValueInBytes trims any
            // longer val down to that limit, leaving an empty array; an entry made earlier with
            // AddParam(name, length) keeps up to its width.
            AddParam(name).SetValueInBytes(val, bFitLimit);
        }

        /// <summary>
        /// 傳入一連串的 bytes -- 將值分配到每一個物件的 _Value , 是以 內部的 _elementLimit 限定大小
        /// 
        /// 當物件內部定義為 byte[2] 則 _Value 值會是一個 byte[2] 但是若為 1 則 _Value 值會是 byte !! 務必注意
        /// 
        /// 則 _elementLimit == 1 -> byte  ,_elementLimit > 1 -> byte[]
        /// </summary>
        /// <param name="data">Byte Array</param>
        /// <returns>傳回是否成功處理  bool</returns>
        public bool SetValueFromBinary(Byte[] data)
        {
            return SetValueFromBinary(data, data.Length);
        }
        public bool SetValueFromBinary(Byte[] data, int dataLen)
        {
            // Gives each entry, in order, _elementLimit bytes of data. A width of exactly 1 stores
            // a single boxed byte and any other width a new byte array, so readers must check the
            // type. Example: limits 1, 2 and 4 over 7 bytes give a byte, a byte[2] and a byte[4].
            int curPos = 0;
            int lenthToCopy;
            if (Items.Count == 0)
            {
                throw (new System.NullReferenceException("Nothing in Object list to set ! "));
            }
            // dataLen may be shorter than data so that only a prefix is parsed, while a longer one
            // throws. A negative dataLen makes the first entry's length negative, so the method
            // returns false.
            if (dataLen > data.Length)
            {
                throw (new System.NullReferenceException("Assigned data length exceeds the array size ! "));
            }
            foreach (name_Object obj in Items)
            {
                lenthToCopy = obj._elementLimit;
                // Check whether we are in the right boundary !
                if ((curPos + lenthToCopy) > dataLen)
                { //exceed 
                    // An entry that runs past the end gets only the remaining bytes, and entries
                    // after that get empty arrays; if exactly one byte remains for a wider entry,
                    // it is stored as a single byte rather than a byte[1].
                    lenthToCopy = dataLen - curPos;
                }
                // Returning here leaves any earlier entries already filled.
                if (lenthToCopy < 0) return false;

                obj._elementCounter = (ushort)lenthToCopy;

                if (lenthToCopy == 1)
                {
                    obj._Value = data[curPos];
                }
                else
                {
                    obj._Value = new Byte[lenthToCopy];
                    Array.Copy(data, curPos, ((Byte[])obj._Value), 0, lenthToCopy);
                }
                curPos += lenthToCopy;
            }
            return true;
        }

        /// <summary>
        /// 傳入一連串的 bytes 由 buffer 末端反著取值 -- 將值分配到每一個物件的 _Value , 是以 內部的 _elementLimit 限定大小
        /// 
        /// 當物件內部定義為 byte[2] 則 _Value 值會是一個 byte[2] 但是若為 1 則 _Value 值會是 byte !! 務必注意
        /// 
        /// 則 _elementLimit == 1 -> byte  ,_elementLimit > 1 -> byte[]
        /// </summary>
        /// <param name="data">Byte Array</param>
        /// <returns> 是否處理成功  bool</returns>
        public bool SetValueFromBinaryTail(Byte[] data)
        {
            return SetValueFromBinaryTail(data, data.Length);
        }
        /// <summary>
        /// Fills entries from the last one backwards, each taking its _elementLimit bytes from the
        /// end of the first dataLen bytes, so a fixed trailing layout can be read after a front
        /// part of varying size. Example: limits 2 and 1 over 10,20,30,40 give the last entry 40
        /// and the first {20,30}; the 10 is ignored.
        /// </summary>
        public bool SetValueFromBinaryTail(Byte[] data, int dataLen)
        {
            int curPos;
            int curLst;
            if (Items.Count == 0)
            {
                throw (new System.NullReferenceException("Nothing in Object list to set ! "));
            }
            if (dataLen > data.Length)
            {
                throw (new System.NullReferenceException("Assigned data length exceeds the array size ! "));
            }
            curPos = dataLen - 1;
            for (curLst = Items.Count - 1; curLst >= 0; curLst--)
            {
                int lenthToCopy;
                name_Object obj = Items[curLst];
                lenthToCopy = obj._elementLimit;
                // A negative result means fewer than the limit remain, so the entry takes the
                // curPos + 1 bytes that are left; once curPos reaches -1, later entries take 0
                // bytes and get empty arrays.
                if ((curPos - lenthToCopy) < 0)
                { //exceed 
                    lenthToCopy = (curPos + 1);
                }
                // A negative length, possible only when dataLen is negative, ends the loop, and
                // the method still reports true, unlike the forward version's false.
                if (lenthToCopy < 0) break;

                obj._elementCounter = (ushort)lenthToCopy;

                if (lenthToCopy == 1)
                {
                    // As in the forward version, a single byte taken is stored as a boxed byte
                    // rather than a byte[1].
                    obj._Value = data[curPos];
                }
                else
                {
                    obj._Value = new Byte[lenthToCopy];
                    Array.Copy(data, curPos - lenthToCopy + 1, ((Byte[])obj._Value), 0, lenthToCopy);
                }
                curPos -= lenthToCopy;
            }
            return true;
        }

        /// <summary>
        /// -- 各物件內有50 String -- 4 integer -- 4 array[20] -- 1 byte (+2 array) 合成一個出口 Byte Array
        /// </summary>
        /// <returns></returns>
        public Byte[] GenerateBinary()
        {
            // Packs entries back into one buffer in Items order, the reverse of
            // SetValueFromBinary: null values are skipped, a byte adds one byte and a byte[] adds
            // its first _elementCounter bytes. A value of any other type makes the whole call
            // return null before anything is allocated.
            Byte[] output;
            int total = 0;
            int outPos;
            foreach (name_Object obj in Items)
            {
                if (obj._Value != null)
                {
                    if (obj.GetType() != typeof(Byte[]) &&
                        obj.GetType() != typeof(Byte))
                        return null;

                    // Sizing uses _elementCounter rather than the array length, so a byte value
                    // needs a count of 1, as SetValueFromBinary and name_Object.SetValue give, and
                    // an array shorter than its count makes Array.Copy throw.
                    total = total + obj._elementCounter;
                }
            }
            output = new Byte[total];
            outPos = 0;
            foreach (name_Object obj in Items)
            {
                if (obj._Value != null)
                {
                    total = obj._elementCounter;
                    if (obj.GetType() == typeof(Byte[]))
                    {
                        Array.Copy((Byte[])obj._Value, 0, output, outPos, total);
                    }
                    else
                    {
                        output[outPos] = (Byte)obj._Value;
                    }
                    // outPos advances by the same count used for sizing, which keeps each value
                    // directly after the one before it.
                    outPos += total;
                }
            }
            return output;
        }

        /// <summary>
        /// Opens keyName under the chosen hive in the default registry view; with write-back,
        /// CreateSubKey makes the key if missing and opens it writable, otherwise OpenSubKey opens
        /// it read-only and the method returns false when the key is absent. Any earlier key is
        /// closed first, and the write-back flag is stored before the open is tried.
        /// </summary>
        public bool EnableRegistryOperation(RegistryHive subRootKind, string keyName, bool bEnableWriteBack)
        {
            RegistryKey baseKey = null;
            _bEnableWriteBack = bEnableWriteBack;
            baseKey = RegistryKey.OpenBaseKey(subRootKind, RegistryView.Default);
            if (baseKey == null) return false;

            if (_registry != null) _registry.Close();
            try
            {
                if (bEnableWriteBack) _registry = baseKey.CreateSubKey(keyName);
                else _registry = baseKey.OpenSubKey(keyName);
            }
            catch (System.Exception ex)
            {
                lastException = ex;
                return false; // 不能創建
            }
            return _registry != null;
        }

        /// <summary>
        /// 將物件內容存回 registry
        /// </summary>
        /// <returns></returns>
        public bool SaveToRegistry()
        {
            // Writes each entry with a non-null value as a registry value of the same name,
            // choosing the value kind from the type of _Value; null entries leave the registry
            // untouched. The first failing write stops the loop, records lastException and returns
            // false, with earlier values already written.
            if (!_bEnableWriteBack) return false;

            if (_registry != null)
            {
                try
                {
                    Type type;
                    RegistryValueKind regValueKind;
                    foreach (name_Object obj in Items)
                    {
                        type = obj.GetType();
                        if (type != null)
                        {
                            if (type == typeof(System.IntPtr))
                            {
                                regValueKind = RegistryValueKind.QWord;
                                _registry.SetValue(obj._Name, ((IntPtr)(obj._Value)).ToInt64(), regValueKind);
                            }
                            else if ((type == typeof(Byte)) || (type == typeof(uint)) || (type == typeof(int)) || (type == typeof(UInt16)) || (type == typeof(Int16)) || (type == typeof(ushort)) || (type == typeof(short)) || (type == typeof(float)))
                            {
                                regValueKind = RegistryValueKind.DWord;
                                // A DWord holds a 32-bit int, so values go through Int64 and are
                                // cut down with unchecked: uint 4294967295 is stored as -1, shown
                                // as 0xFFFFFFFF. A float is rounded by Convert.ToInt64, so 3.7f is
                                // stored as 4.
                                _registry.SetValue(obj._Name, unchecked((int)Convert.ToInt64(obj._Value)), regValueKind);
                            }
                            else if ((type == typeof(Double)) || (type == typeof(Int64)) || (type == typeof(UInt64)) || (type == typeof(ulong)) || (type == typeof(long)))
                            {
                                regValueKind = RegistryValueKind.QWord;
                                // A double is rounded to a whole number here, and a UInt64 above
                                // Int64.MaxValue makes Convert.ToInt64 throw OverflowException,
                                // which ends the save with false.
                                _registry.SetValue(obj._Name, Convert.ToInt64(obj._Value), regValueKind);
                            }
                            else if (type == typeof(Byte[]))
                            {
                                regValueKind = RegistryValueKind.Binary;
                                _registry.SetValue(obj._Name, obj._Value, regValueKind);
                            }
                            else if (type == typeof(string))
                            {
                                regValueKind = RegistryValueKind.String;
                                _registry.SetValue(obj._Name, obj._Value, regValueKind);
                            }
                            else
                            {
                                // Any other type, such as bool or char, is stored as its ToString
                                // text.
                                regValueKind = RegistryValueKind.String;
                                _registry.SetValue(obj._Name, obj._Value.ToString(), regValueKind);
                            }
                        }
                    }
                    // Flush pushes the written values to storage before success is reported.
                    _registry.Flush();   // 強制回寫
                    return true;
                }
                catch (System.Exception ex)
                {
                    lastException = ex;
                }
            }
            return false;
        }

        /// <summary>
        /// 將 RegistryKey 裡的內容更新到本物件的內容中
        /// </summary>
        /// <returns></returns>
        public bool LoadFromRegistry()
        {
            // Reads back only names already in Items; a value missing from the key sets that entry
            // to null and makes the result false, while the rest are still read. Values return in
            // registry form, such as int for a DWord and long for a QWord, so a saved byte or
            // float comes back as int. Counts are not updated, and with no key open the result is
            // true.
            bool bRet = true;
            if (_registry != null)
            {
                try
                {
                    foreach (name_Object obj in Items)
                    {
                        // 直接把內容做複製到我們的 Items 結構中 
                        obj._Value = _registry.GetValue(obj._Name);
                        if (obj._Value == null) bRet = false;
                    }
                }
                catch (System.Exception ex) // 無法取得值 
                {
                    bRet = false; lastException = ex;
                }
            }
            return bRet;
        }

        /// <summary>
        /// 完整從 SubKey 開始讀取 registry 的值 到 Items 裡面
        /// </summary>
        /// <param name="bClearFirst">將原有的資料清除</param>
        /// <returns></returns>
        public int LoadAllValuesFromRegistry(bool bClearFirst)
        {
            // Adds or updates one entry per value under the key through AddParam and SetValue, so
            // same-named entries are overwritten and others stay unless bClearFirst is set, which
            // clears even when no key is open.
            string[] names = null;
            if (bClearFirst) Items.Clear();
            if (_registry != null)
            {
                try
                {
                    names = _registry.GetValueNames();
                    foreach (string name in names)
                    {
                        AddParam(name).SetValue(_registry.GetValue(name));
                    }
                }
                catch (System.Exception ex) // 無法取得值 
                {
                    lastException = ex;
                }
            }
            // Returns 0 when no key is open or the names could not be read; if a later read fails,
            // the total name count is still returned although only some values were applied.
            if (names == null) return 0;
            return names.Length;
        }
    }
}
