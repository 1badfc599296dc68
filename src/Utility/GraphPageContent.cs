/*
 * Holds one page of a grid picture as a Width by Height byte matrix indexed [column, row], plus
 * the screen centre point of each grid cell. It moves this matrix to and from 8-bit BMP data,
 * image files and bitmaps. SetResolution must run before the matrix methods, because it allocates
 * xSketchMaker and CenterPos from a resolutionset; the single-argument constructor leaves them
 * unallocated. In color mode a cell holds a palette index; otherwise any nonzero cell counts as
 * drawn, and switching modes clears the matrix. GetByteArray and SetDataToMatrix share the same
 * row padding and header offset, and Save and Load build on them through the exTools image
 * helpers.
 */
using System;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using static Utility.exTools;

namespace Utility
{
    public class GraphPageContent
    {
        public byte PageNo;
        public byte ResolutionMode;
        private bool _IsColorData;
        /// <summary>
        /// Cell values indexed [column, row]. In color mode each is a palette index; in mono mode 0
        /// is blank and any other value is drawn.
        /// </summary>
        public byte[,] xSketchMaker;
        /// <summary>
        /// The screen point at the centre of each grid cell, computed in SetResolution.
        /// </summary>
        public Point[,] CenterPos;
        public resolutionset ResolutionInfo;
        /// <summary>
        /// Changing the mode clears the matrix first, because values mean different things in each
        /// mode. Setting the same value keeps the data.
        /// </summary>
        public bool bIsColorData
        {
            get
            {
                return _IsColorData;
            }
            set
            {
                if( _IsColorData != value )
                {
                    Clear();
                    _IsColorData = value;
                }
            }
        }

        public bool Modified;
        /// <summary>
        /// Swaps the top three bits with the bottom three and keeps bits 3 and 4. Example: 0xE1
        /// gives 0x07 from its top bits and 0x20 from its bottom bits. Its bits 3 and 4 are 0, so
        /// the result is 0x27.
        /// </summary>
        public static byte SwitchRB(byte bgr)
        {
            #region Color 43 = B15 G21 R11
            byte blue, red;
            blue = (byte)(bgr & 0xe0);
            blue >>= 5;
            red = (byte)(bgr & 0x07);
            red <<= 5;
            bgr &= 0x18; // G
            bgr |= blue; // bgr = G B
            bgr |= red;
            return bgr;
            #endregion
        }
        /// <summary>
        /// ColorPalette has no public constructor, so the palette is taken from a temporary 8-bit
        /// indexed bitmap. Each of its 256 entries is then filled from exTools.ConvertByteToColor.
        /// </summary>
        public static ColorPalette CreatePalette()
        {
            Bitmap bt = new Bitmap(64, 64, PixelFormat.Format8bppIndexed);
            ColorPalette cp = bt.Palette;
            for (int i = 0; i < 256; i++)
            {
                cp.Entries[i] = exTools.ConvertByteToColor((byte)i);
            }
            bt.Dispose();
            return cp;
        }
        public GraphPageContent(byte pageNo)
        {
            // 0xff marks that no resolution is set yet, so the first SetResolution call with any
            // other mode allocates the matrix.
            ResolutionMode = 0xff;
            PageNo = pageNo;
            _IsColorData = false;
            Modified = false;
        }
        public GraphPageContent( byte pageNo , bool bIsColor , byte resMode , resolutionset res )
        {
            ResolutionMode = 0xff;
            PageNo = pageNo;
            SetResolution( resMode, res , bIsColor );
        }
        public void Clear()
        {
            for (int i = 0; i < ResolutionInfo.Width; i++)
                for (int j = 0; j < ResolutionInfo.Height; j++)
                {
                    xSketchMaker[i, j] = 0x00;
                }
            Modified = false;
        }
        public void SetResolution( byte mode, resolutionset res , bool bIsColor )
        {
            // Only a change of mode reallocates. Passing a different resolutionset with the same
            // mode leaves the current matrix and resolution in place.
            if (mode != ResolutionMode)
            {
                _IsColorData = bIsColor;
                ResolutionMode = mode;
                ResolutionInfo = res;
                xSketchMaker = null;
                xSketchMaker = new byte[ResolutionInfo.Width, ResolutionInfo.Height];
                CenterPos = new Point[ResolutionInfo.Width, ResolutionInfo.Height];
                int i, j;
                // Each centre is the grid origin plus the cell offset plus half a cell. With PosX
                // 10, GridSize 8 and column 2, X is 10 + 16 + 4 = 30. Integer division drops the
                // remainder of an odd GridSize.
                int halfGrid = ResolutionInfo.GridSize / 2; 
                for (i = 0; i < ResolutionInfo.Width; i++)
                    for (j = 0; j < ResolutionInfo.Height; j++)
                    {
                        CenterPos[i, j] = new Point(
                            ResolutionInfo.PosX + i * ResolutionInfo.GridSize + halfGrid,
                            ResolutionInfo.PosY + j * ResolutionInfo.GridSize + halfGrid);
                    }
                Clear();
            }
        }        
        /// <summary>
        /// With bSetIntoBMP, the cells are written into the pixel area of a blank 8-bit BMP of the
        /// page size. That area starts at the 4-byte offset stored at 0x0A in the BMP header.
        /// Otherwise the result is a bare Width*Height array, one row after another.
        /// </summary>
        public byte[] GetByteArray(bool bSetIntoBMP = false, byte vDraw = 255, byte vNone = 0)
        {
            int iIndex, c, c2, w;
            int iHeaderSize;
            byte[] data;

            if (bSetIntoBMP)
            {
                Bitmap bmp = new Bitmap(ResolutionInfo.Width, ResolutionInfo.Height, PixelFormat.Format8bppIndexed);
                bmp.Palette = CreatePalette();
                data = exTools.GetByteArrayFromImage(bmp, ImageFormat.Bmp);
                bmp.Dispose();
                iHeaderSize = (int)exTools.fGetValueFromBytes(data, 0x0a, 4);
            }
            else
            {
                iHeaderSize = 0;
                data = new byte[ResolutionInfo.Width * ResolutionInfo.Height];
            }
            if (bSetIntoBMP)
            {
                // BMP rows are padded to a multiple of 4 bytes, so width 10 uses a stride of
                // (10/4+1)*4 = 12.
                if (ResolutionInfo.Width % 4 != 0)
                    w = (ResolutionInfo.Width / 4 + 1) * 4;
                else
                    w = ResolutionInfo.Width;
            }
            else
                w = ResolutionInfo.Width;
            for (c = 0; c < ResolutionInfo.Height; c++)
            {
                for (c2 = 0; c2 < ResolutionInfo.Width; c2++)
                {
                    iIndex = c * w + c2;
                    // Color cells are copied unchanged. Mono cells become vDraw when nonzero and
                    // vNone when zero.
                    if (bIsColorData)
                        data[iIndex + iHeaderSize] = xSketchMaker[c2, c];
                    else
                    {
                        data[iHeaderSize + iIndex] = xSketchMaker[c2, c] > 0 ? vDraw : vNone;
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Matrix row 0 is written first, and BMP rows are stored bottom-up. The bytes are
        /// therefore turned into an image with Rotate180FlipX, which equals a vertical flip.
        /// Modified is cleared only when the save succeeds.
        /// </summary>
        public bool Save(string path)
        {
            byte[] data = GetByteArray(true);
            Bitmap bmp = (Bitmap)exTools.GetImageFromBytes(data, true , RotateFlipType.Rotate180FlipX );
            try
            {
                bmp.Save(path, ImageFormat.Bmp);
            }
            catch (System.Exception)
            {
                bmp.Dispose();
                return false;
            }
            bmp.Dispose();
            Modified = false;
            return true;
        }        
        /// <summary>
        /// Reverses GetByteArray using the same stride and header offset. Indices past the end of
        /// data are skipped, so short input leaves those cells unchanged. In mono mode a zero byte
        /// becomes 0xff and any other byte becomes 0.
        /// </summary>
        public void SetDataToMatrix(byte[] data, bool bIsBmpData = true)
        {
            int c, c2, iIndex, w;
            int iHeaderSizeBmp;
            if (bIsBmpData)
                iHeaderSizeBmp = (int)exTools.fGetValueFromBytes(data, 0X0a, 4);
            else
                iHeaderSizeBmp = 0;

            if( bIsBmpData && ResolutionInfo.Width % 4 != 0)
                w = (ResolutionInfo.Width / 4 + 1) * 4;
            else
                w = ResolutionInfo.Width;
            for (c = 0; c < ResolutionInfo.Height; c++)
            {
                for (c2 = 0; c2 < ResolutionInfo.Width; c2++)
                {
                    iIndex = c * w + c2;
                    if (iHeaderSizeBmp + iIndex >= data.Length)
                        continue;
                    if (bIsColorData)
                        xSketchMaker[c2, c] = data[iHeaderSizeBmp + iIndex];
                    else
                    {
                        xSketchMaker[c2, c] = (byte)(data[iHeaderSizeBmp + iIndex] == 0x00 ? 0xff : 0);
                    }
                }
            }
        }
        /// <summary>
        /// Returns false when the file is missing or cannot be read as an image. The image is
        /// scaled to the page size if needed and flipped vertically, as in Save. In color mode it
        /// then goes through 8-bit indexed data. In mono mode it goes through 1-bit data, expanded
        /// to one byte per pixel inside an empty 8-bit BMP buffer. SetDataToMatrix then reads the
        /// result.
        /// </summary>
        public bool Load(string path)
        {
            Size size = new Size();
            if (!File.Exists(path))
                return false;
            Image image;
            Bitmap bmp , bmp1, bmp2;
            try
            {
                image = Image.FromFile(path);
            }
            catch (System.Exception)
            {
                return false;
            }
            // A blank 8-bit BMP of the page size, used only so its bytes can receive the expanded
            // mono pixels.
            Bitmap bmp3 = new Bitmap(ResolutionInfo.Width, ResolutionInfo.Height, PixelFormat.Format8bppIndexed);
            if (image.Width != ResolutionInfo.Width || image.Height != ResolutionInfo.Height)
            {
                size.Width = ResolutionInfo.Width;
                size.Height = ResolutionInfo.Height;
                bmp1 = new Bitmap(image, size);
            }
            else
                bmp1 = (Bitmap)image;
            bmp = exTools.RotateImage(bmp1, RotateFlipType.Rotate180FlipX);
            byte[] data1, data2;
            Bitmap bmp24 = exTools.ConvertBitmapFormat(bmp, PixelFormat.Format24bppRgb);
            if (bIsColorData)
            {
                // An image that is already 8-bit indexed is used directly, keeping its palette
                // indices.
                if ( bmp.PixelFormat != PixelFormat.Format8bppIndexed)
                    bmp2 = exTools.ConvertBitmapFormat(bmp24, PixelFormat.Format8bppIndexed);
                else
                    bmp2 = bmp;
                data1 = exTools.GetByteArrayFromImage(bmp2, ImageFormat.Bmp);
                SetDataToMatrix(data1, true);
            }
            else
            {
                int iHeaderSize2, iHeaderSize3;
                bmp2 = exTools.ConvertBitmapFormat(bmp24, PixelFormat.Format1bppIndexed);
                data1 = exTools.GetByteArrayFromImage(bmp2, ImageFormat.Bmp);
                iHeaderSize2 = (int)exTools.fGetValueFromBytes( data1, 0x0a, 4);
                data2 = exTools.GetByteArrayFromImage(bmp3, ImageFormat.Bmp);
                iHeaderSize3 = (int)exTools.fGetValueFromBytes(data2, 0x0a, 4);
                exTools.ExpandBit2Byte(ref data1, iHeaderSize2, ref data2, iHeaderSize3, ResolutionInfo.Width * ResolutionInfo.Height, 0xff, 0x00);

                SetDataToMatrix(data2 , true );
            }
            image.Dispose();
            bmp1.Dispose();
            bmp24.Dispose();
            bmp2.Dispose();
            bmp3.Dispose();
            bmp1 = null;
            return true;
        }
        /// <summary>
        /// Draws one pixel per cell into a new bitmap of the page size, colored by
        /// exTools.ConvertByteToColor. The caller owns the returned bitmap and must dispose it.
        /// </summary>
        public Bitmap GetBitmap()
        {
            Bitmap bmp = new Bitmap(ResolutionInfo.Width, ResolutionInfo.Height);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.Black);
            g.Dispose();
            int w = ResolutionInfo.Width;
            int h = ResolutionInfo.Height;
            for (int i = 0; i < h; i++)
            {
                for (int j = 0; j < w; j++)
                {
                    bmp.SetPixel(j, i, exTools.ConvertByteToColor(xSketchMaker[j, i]));
                }
            }
            return bmp;
        }
        /// <summary>
        /// Stamps bmp onto the matrix with its top-left corner at the given column and row, clipped
        /// to the page. In color mode black pixels are left out and the rest take drawColor. In
        /// mono mode any pixel whose red part is not 0xff sets the cell to 0xff, and drawColor is
        /// not used.
        /// </summary>
        public void SetBmpToMatrix(Bitmap bmp, byte drawColor, int iPositionToColumn, int iPositionToRow)
        {
            int h = ResolutionInfo.Height;
            int w = ResolutionInfo.Width;
            Color c;

            for (int i = iPositionToRow; i < h; i++)
            {
                if (i - iPositionToRow >= bmp.Height)
                    break;
                if (i - iPositionToRow < 0)
                    continue;
                for (int j = iPositionToColumn; j < w; j++)
                {
                    if (j - iPositionToColumn >= bmp.Width)
                        break;
                    if (j - iPositionToColumn < 0)
                        continue;
                    // Cells at negative positions are skipped. With a row offset of -2 the loop
                    // starts at -2 and skips rows -2 and -1, so matrix row 0 reads bitmap row 2.
                    if ( j < 0 || i < 0 )
                        continue;
                    c = bmp.GetPixel(j - iPositionToColumn, i - iPositionToRow);
                    if (bIsColorData)
                    {
                        if (c.R == 0 && c.G == 0 && c.B == 0)
                            continue;
                        xSketchMaker[j, i] = drawColor;
                    }
                    else if (c.R != 0xff)
                        xSketchMaker[j, i] = 0xff;
                }
            }
        }
    }
}
