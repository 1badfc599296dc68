using System;

namespace Utility
{
    public class name_Object
    {
        /// <summary>
        /// 元件或機構名稱或是欄位名稱
        /// </summary>
        public string _Name;

        /// <summary>
        /// _Value 的真實資料型態就是 .NET Object - Boxing 版本 !! 萬物皆此型態
        /// 查值時記得 unbox 時須指定為原來的型態 !
        /// 否則會陷入 exception !
        /// </summary>
        public object _Value;

        /// <summary>
        /// 元件宣告時的需要長度
        /// </summary>
        public ushort _elementLimit;

        /// <summary>
        /// 元件實際內容長度
        /// </summary>
        public ushort _elementCounter;

        /// <summary>
        /// 最後例外事件
        /// </summary>
        public Exception lastException;

        public bool IsArray()
        {
            if (_Value == null) return false;
            return _Value.GetType().IsArray;
        }

        /// <summary>
        ///  Should Check Non-null outside !
        /// </summary>
        /// <returns></returns>
        public Type GetType()
        {
            // Returns the type of _Value, not of this instance, and null when there is no value. A
            // typeof comparison on an empty entry is therefore simply false.
            if (_Value == null) return null;
            return _Value.GetType();
        }

        public int ElementsInside()
        {
            // _Value must be an array; check IsArray() first.
            return ((Array)(_Value)).Length;
        }
        /// <summary>
        /// 初始化可以用來交換的參數內容。
        /// </summary>
        public name_Object()
        {
            _Name = "";
            _Value = null;
            _elementCounter = _elementLimit = 0;
        }

        /// <summary>
        /// 用來取得參數的字串內容 -- 使用 string.Format() 自動判斷型態
        /// </summary>
        /// <returns>返回字串格式的名稱內容。</returns>
        public override string ToString()
        {
            string retStr = _Name + " : ";
            if (_Name == null)
            {
                retStr = " (null) : ";
            }
            else
            {
                retStr = _Name + " : ";
            }

            // Each byte prints as two uppercase hex digits followed by a comma, e.g. {0x0A,0xFF}
            // gives "name : 0A,FF,".
            if (GetType() == typeof(Byte[]))
            {
                foreach (Byte b in (Byte[])_Value)
                {
                    retStr += b.ToString("X02") + ",";
                }
            }
            else if (GetType() == typeof(Byte))
            {
                retStr += ((Byte)_Value).ToString("X02");
            }
            else
            {
                // A null _Value formats as an empty string here.
                retStr += string.Format("{0}", _Value);
            }
            return retStr;
        }


        /// <summary>
        /// 須依據參數類型來對應輸出
        /// </summary>
        /// <returns> 輸出的結果是 bool 值。 </returns>
        public bool GetBool()
        {
            // Only a value that converts to exactly 1 is true, so 2 is false. Null converts to 0,
            // and non-numeric text throws FormatException.
            return Convert.ToInt16(_Value) == 1;
        }

        /// <summary>
        /// 以字串型態取得原始資料。
        /// </summary>
        /// <returns>原始資料的字串型態。</returns>
        public string GetValueInString()
        {
            return string.Format("{0}", _Value);
        }

        /// <summary>
        /// 自動將資料值轉換為 Long型態 ,可以避開各種內部型態的導致的問題
        /// </summary>
        /// <returns>資料值轉換後的 Long 長整數結果</returns>
        public long GetValueInLong()
        {
            // Going through text lets a boxed integer of any width or a numeric string convert. A
            // null value formats to "" and throws FormatException, as do "3.5" and a byte array's
            // type name.
            return Convert.ToInt64(string.Format("{0}", _Value));
        }

        /// <summary>
        /// 自動將資料值轉換為 integer型態 , 可以避開各種內部型態的導致的問題
        /// </summary>
        /// <returns> 資料值轉換後的 integer 整數結果</returns>
        public int GetValueInInt()
        {
            return Convert.ToInt32(string.Format("{0}", _Value));
        }

        /// <summary>
        /// 自動將資料值轉換為 double 型態 , 可以避開各種內部型態的導致的問題
        /// </summary>
        /// <returns> 資料值轉換後的 double 實數結果</returns>
        public double GetValueInDouble()
        {
            return Convert.ToDouble(string.Format("{0}", _Value));
        }

        /// <summary>
        /// 將一個 ushort 數值放入 byte Array 中
        /// </summary>
        /// <param name="word"> ushort 數值。</param>
        public void SetValueAs2Bytes(ushort word)
        {
            // An existing array of at least 2 bytes is reused, so a longer array keeps its
            // trailing bytes. Little-endian: 0x1234 gives {34,12}.
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < 2) _Value = new Byte[2];
            _elementCounter = 2;
            _elementLimit = 2;
            ushort halfWord = (ushort)(word >> 8);
            ((Byte[])_Value)[1] = (Byte)(halfWord);
            ((Byte[])_Value)[0] = (Byte)(word);
        }

        /// <summary>
        /// 將物件內的 2bytes 資料做組合的動作 , 可以得到 ushort 數值。
        /// </summary>
        /// <returns> 2bytes 組合的 ushort 數值 </returns>
        public ushort GetValueFrom2Bytes()
        {
            // Inverse of SetValueAs2Bytes: {34,12} gives 0x1234. _Value must be a byte array of at
            // least 2.
            return (ushort)((((Byte[])_Value)[1] << 8) + ((Byte[])_Value)[0]);
        }

        /// <summary>
        /// 將一個 uint 數值(帶有符號) 放入 byte Array 中
        /// </summary>
        /// <param name="dword"> uint 數值。可以是帶符號的數值</param>
        public void SetValueAs4Bytes(uint dword)
        {
            // Little-endian: 0x12345678 gives {78,56,34,12}.
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < 4) _Value = new Byte[4];
            _elementCounter = 4;
            _elementLimit = 4;

            ushort halfWord = (ushort)(dword >> 16);
            ((Byte[])_Value)[3] = (Byte)(halfWord >> 8);
            ((Byte[])_Value)[2] = (Byte)(halfWord);

            halfWord = (ushort)(dword);
            ((Byte[])_Value)[1] = (Byte)(halfWord >> 8);
            ((Byte[])_Value)[0] = (Byte)(halfWord);
        }

        /// <summary>
        /// 將一個 int 數值(帶有符號) 放入 byte Array 中
        /// </summary>
        /// <param name="dword"> int 數值。可以是帶符號的數值</param>
        public void SetValueAs4Bytes(int dword)
        {
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < 4) _Value = new Byte[4];
            _elementCounter = 4;
            _elementLimit = 4;

            // Same layout as the uint overload. The signed shifts still give two's-complement
            // bytes, e.g. -2 gives {FE,FF,FF,FF}.
            Int16 halfWord = (Int16)(dword >> 16);
            ((Byte[])_Value)[3] = (Byte)(halfWord >> 8);
            ((Byte[])_Value)[2] = (Byte)(halfWord);

            halfWord = (Int16)(dword);
            ((Byte[])_Value)[1] = (Byte)(halfWord >> 8);
            ((Byte[])_Value)[0] = (Byte)(halfWord);
        }

        /// <summary>
        /// 將物件內的 4bytes 資料(Big-Endian) 做組合的動作 , 可以得到 uint 數值。
        /// </summary>
        /// <returns> 4bytes 組合的 uint 數值 </returns>
        public uint GetValueFrom4BytesBE()
        {
            return GetValueFrom4BytesBE(0);
        }

        /// <summary>
        /// 將物件內的 4bytes 資料(Big-Endian) 做組合的動作 , 可以得到 uint 數值。
        /// </summary>
        /// <returns> 4bytes 組合的 uint 數值 </returns>
        public uint GetValueFrom4BytesBE(int idx)
        {
            // Big-endian read starting at idx: {12,34,56,78} gives 0x12345678, so this is not the
            // inverse of SetValueAs4Bytes. With fewer than 4 bytes left only those are used, e.g.
            // {01,02} gives 0x0102. A boxed single byte returns itself and ignores idx, and null
            // returns 0. idx must lie inside the array.
            UInt32 ret = 0;
            if (_Value != null)
            {
                if (_Value.GetType() == typeof(byte))
                {
                    ret = (Byte)_Value;
                }
                else
                {
                    int iLen = Math.Min(((Byte[])_Value).Length - idx, 4);
                    ret = ((Byte[])_Value)[idx];
                    for (int i = 1; i < iLen; i++)
                    {
                        ret <<= 8;
                        ret += ((Byte[])_Value)[i + idx];
                    }
                }

            }
            return ret;
        }

        public uint GetValueFrom4Bytes()
        {
            return GetValueFrom4Bytes(0);
        }

        /// <summary>
        /// 將物件內的 4bytes 資料做組合的動作 , 可以得到 uint 數值。
        /// </summary>
        /// <returns> 4bytes 組合的 uint 數值 </returns>
        public uint GetValueFrom4Bytes(int idx)
        {
            // Little-endian read, the inverse of SetValueAs4Bytes: {78,56,34,12} gives 0x12345678.
            // Bytes idx+2 and idx+3 are optional, so {34,12} gives 0x1234. Bytes idx and idx+1
            // must exist.
            UInt32 ret = 0;
            if (_Value != null)
            {
                if (_Value.GetType() == typeof(byte))
                {
                    ret = (Byte)_Value;
                }
                else
                {
                    if (((Byte[])_Value).Length > (3 + idx)) { ret = ((Byte[])_Value)[idx + 3]; }
                    if (((Byte[])_Value).Length > (2 + idx)) { ret = (ret << 8) + ((Byte[])_Value)[idx + 2]; }
                    ret = (ret << 8) + ((Byte[])_Value)[idx + 1];
                    ret = (ret << 8) + ((Byte[])_Value)[idx];
                }
            }
            return ret;
        }

        /// <summary>
        /// 將一個 ulong 數值放入 byte Array 中 , 返回 Byte Array
        /// </summary>
        /// <param name="lword"> ulong 數值。</param>
        /// <returns> 流出的 byte Array 是以原物件內所添入的 byte Array 為主 !!  會覆蓋 </returns>
        public Byte[] SetValueAs8Bytes(ulong lword)
        {
            // The high half is written first into bytes 0..3 and copied up to 4..7, then the low
            // half overwrites 0..3. SetValueAs4Bytes keeps this 8-byte array because it is at
            // least 4 long. The result is little-endian: 0x0102030405060708 gives
            // {08,07,06,05,04,03,02,01}.
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < 8) _Value = new Byte[8];
            uint half = (uint)(lword >> 32);
            SetValueAs4Bytes(half);
            for (int i = 0; i < 4; i++)
            {
                ((Byte[])_Value)[i + 4] = ((Byte[])_Value)[i];
            }
            half = (uint)(lword);
            SetValueAs4Bytes(half);
            // SetValueAs4Bytes left both counts at 4, so they are set back to 8 here.
            _elementCounter = 8;
            _elementLimit = 8;
            // This is the stored array itself, so writing into the result changes _Value.
            return (Byte[])_Value;
        }

        /// <summary>
        /// 將一個 long 數值放入 byte Array 中 , 返回 Byte Array
        /// </summary>
        /// <param name="lword"> long 數值。</param>
        /// <returns> 流出的 byte Array 是以原物件內所添入的 byte Array 為主 !!  會覆蓋 </returns>
        public Byte[] SetValueAs8Bytes(long lword)
        {
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < 8) _Value = new Byte[8];
            int half = (int)(lword >> 32);
            SetValueAs4Bytes(half);
            for (int i = 0; i < 4; i++)
            {
                ((Byte[])_Value)[i + 4] = ((Byte[])_Value)[i];
            }
            half = (int)(lword);
            SetValueAs4Bytes(half);
            _elementCounter = 8;
            _elementLimit = 8;
            return (Byte[])_Value;
        }

        /// <summary>
        /// 將物件內的 8bytes 資料做組合的動作 , 可以得到 ulong 數值。
        /// </summary>
        /// <returns> 8bytes 組合的 ulong 數值 </returns>
        public ulong GetValueFrom8Bytes()
        {
            // Bytes 4..7 hold the high word. The product is a long and wraps for a high word of
            // 0x80000000 or more. In the default unchecked context the cast back to ulong still
            // yields the same bits.
            return (ulong)((GetValueFrom4Bytes(4) * 0x100000000) + GetValueFrom4Bytes());
        }

        /// <summary>
        /// 將字串數值放入 byte Array 中 , 變成 byte Array 格式 - UTF8 格式
        /// </summary>
        /// <param name="data"> 字串數值。</param>
        public void SetUTF8bytes(string data)
        {
            byte[] b = System.Text.Encoding.UTF8.GetBytes(data);
            // Passing true pads with zeros or cuts to _elementLimit, e.g. "abc" with limit 8 gives
            // 3 text bytes and 5 zeros.
            SetValueInBytes(b, true);
        }

        /// <summary>
        /// 返回 UTF8 格式編碼的字串內容 , 記住 !! 須要是 Byte Array
        /// </summary>
        /// <returns> 字串格式的資料。 </returns>
        public string GetUTF8StringFromBytes()
        {
            // NUL and space are trimmed from both ends, so the zero padding from SetUTF8bytes
            // drops out; real leading or trailing spaces are lost as well. Any value other than a
            // byte array gives an empty string.
            char[] charsToTrim = { '\0', ' ' };
            if (GetType() == typeof(Byte[]))
            {
                return System.Text.Encoding.UTF8.GetString((byte[])_Value).Trim(charsToTrim);
            }
            else
            {
                return string.Empty;
            }
        }

        public void SetValue(object val)
        {
            _Value = val;
            if (val == null) _elementCounter = 0;
            else
            {
                Type valueType = val.GetType();
                // The counter is the array length, or 1 for any scalar including a string.
                // _elementLimit is not touched. Lengths above 65535 wrap in the ushort cast, e.g.
                // 70000 becomes 4464.
                _elementCounter = (ushort)(valueType.IsArray ? ((Array)val).Length : 1);
            }
        }

        public void SetValueInBytes(Byte[] val, int length, bool bFitLimit)
        {
            _elementCounter = (ushort)length;

            // Rules, shown for _elementLimit 4: six bytes are cut to {1,2,3,4}. {1,2} with
            // bFitLimit becomes {1,2,0,0} with counter 4, and {1,2} without it keeps counter 2.
            // With the default limit of 0, every non-empty input is stored as an empty array.
            if ((length < _elementLimit & bFitLimit) ||
               (length > _elementLimit))
            {
                _elementCounter = _elementLimit;
                _Value = new Byte[_elementCounter];
                Array.Copy(val, (Byte[])_Value, (_elementCounter > length) ? length : _elementCounter);
                return;
            }

            _elementCounter = (ushort)length;
            // A longer existing array is reused, so bytes past _elementCounter keep their old
            // content and _Value.Length can exceed _elementCounter.
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < _elementCounter) _Value = new Byte[_elementCounter];
            // val must hold at least length bytes.
            Array.Copy(val, (Byte[])_Value, length);
        }
        public void SetValueInBytes(Byte[] val, bool bFitLimit)
        {
            _elementCounter = (ushort)val.Length;

            // Same rules as the overload above, with the length taken from val.
            if ((val.Length < _elementLimit & bFitLimit) ||
               (val.Length > _elementLimit))
            {
                _elementCounter = _elementLimit;
                _Value = new Byte[_elementCounter];
                Array.Copy(val, (Byte[])_Value, (_elementCounter > val.Length) ? val.Length : _elementCounter);
                return;
            }

            _elementCounter = (ushort)val.Length;
            if (!(_Value is Byte[]) || ((Byte[])_Value).Length < _elementCounter) _Value = new Byte[_elementCounter];
            Array.Copy(val, (Byte[])_Value, _elementCounter);
        }
    }
}
