/*
 * Small holders for grid cells: column/row and X/Y pairs, and a cell with an on/off flag.
 */
namespace Utility
{
    /// <summary>
    /// 定義 Grid POS 使用
    /// </summary>
    public class clsGridPosCR
    {
        public int Row;
        public int Col;

        public clsGridPosCR() { Row = 0; Col = 0; }
        /// <summary>
        /// Takes col before row, the opposite of the field order.
        /// </summary>
        public clsGridPosCR(int col, int row) { Row = row; Col = col; }
    }

    public class clsGridPosXY
    {
        public int X;
        public int Y;
        public clsGridPosXY(int x, int y) { X = x; Y = y; }
    }

    public struct structFontMakerInfo
    {
        public int R;
        public int C;
        public bool Value;
        public structFontMakerInfo(int r, int c) { R = r; C = c; Value = false;  }
        public void Clear() { Value = false; }
        /// <summary>
        /// Flips Value and returns the new state.
        /// </summary>
        public bool Push() { Value = (Value) ? (false) : (true); return Value; }
    }
}
