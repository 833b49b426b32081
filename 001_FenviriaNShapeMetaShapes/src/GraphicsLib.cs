using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Fenviria.NShape.MetaShapes
{
    /// <summary>
    /// Static helpers that render through a caller-supplied drawing delegate into an EMF+ dual
    /// metafile, or re-save an existing metafile in a format chosen by extension.
    /// </summary>
    public class GraphicsLib
    {
        public delegate void delegate_DrawGraph(Graphics g);
       //This method saves the drawing as a file.            
        public static bool SaveEmf(string strFileName,Graphics g, delegate_DrawGraph DrawGraph)
        {
            string strExt;
            // Any extension other than ".emf" (compared case-insensitively) is replaced, so
            // "a.png" is written as "a.emf".
            strExt = Path.GetExtension(strFileName).ToLower();
            if (strExt != ".emf")
                strFileName = Path.ChangeExtension(strFileName, ".emf");
            // This overload never releases the HDC taken from g; the caller must call ReleaseHdc
            // on g afterwards, as the two-argument overload does.
            using (Metafile metafile = new Metafile(strFileName, g.GetHdc(),EmfType.EmfPlusDual))
            {    //Draw to the metafile
                 using (Graphics gExt = Graphics.FromImage(metafile))
                 {
                     // The delegate draws in metafile units; whatever it draws becomes the file
                     // content once the metafile is disposed.
                     DrawGraph(gExt);
                     gExt.Save();
                 }
            }
                // Returns true whenever no exception escapes; failures surface as exceptions, not
                // as false.
                return true;
        }

        /// <summary>
        /// Uses a 10x10 bitmap only to obtain a reference device context; the bitmap size does not
        /// limit the drawing.
        /// </summary>
        public static bool SaveEmf(string strFileName, delegate_DrawGraph DrawGraph)
        {
            //Create a temporary image and get a reference to a 'Graphics' object.
            Bitmap tmpbmp = new Bitmap(10, 10, PixelFormat.Format32bppArgb);
            Graphics tmpg = Graphics.FromImage(tmpbmp);
            try
            {
                SaveEmf(strFileName, tmpg, DrawGraph);
            }
            finally
            {
                // Must follow the inner call because that call took the HDC and left it open,
                // also when the drawing or the metafile throws.
                tmpg.ReleaseHdc();
                tmpg.Dispose();
                tmpbmp.Dispose();
            }
            return true;
        }

        //This method saves the drawing as a file.      
        public static bool SaveEmfBitmap(string strFileName, Graphics g, delegate_DrawGraph DrawGraph)
        {
            // Unlike SaveEmf, any failure is swallowed and reported as false.
            try
            {
                string strExt;
                strExt = Path.GetExtension(strFileName).ToLower();
                if (strExt != ".emf")
                    strFileName = Path.ChangeExtension(strFileName, ".emf");
                // The metafile records straight into the file, as in SaveEmf; GDI+ has no EMF
                // encoder, so Image.Save would write PNG data under the .emf name.
                using (Metafile metafile = new Metafile(strFileName, g.GetHdc(), EmfType.EmfPlusDual))
                {    //Draw to the metafile
                    using (Graphics gExt = Graphics.FromImage(metafile))
                    {
                        DrawGraph(gExt);
                        gExt.Save();
                    }
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool SaveEmfBitmap(string strFileName, delegate_DrawGraph DrawGraph)
        {
            try
            {
                //Create a temporary image and get a reference to a 'Graphics' object.
                Bitmap tmpbmp = new Bitmap(10, 10, PixelFormat.Format32bppArgb);
                Graphics tmpg = Graphics.FromImage(tmpbmp);
                bool bResult = SaveEmfBitmap(strFileName, tmpg, DrawGraph);
                tmpg.ReleaseHdc();
                tmpg.Dispose();
                tmpbmp.Dispose();
                return bResult;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses the output encoder from the file extension; unknown or missing extensions fall
        /// back to EMF with the extension rewritten.
        /// </summary>
        public static bool SaveMetafile(Metafile metafile, string strFileName)
        {
            string strExt;
            try
            {
                strExt = Path.GetExtension(strFileName).ToLower();
                switch (strExt)
                {//这里定义存储所支持的格式
                    case ".wmf":
                        metafile.Save(strFileName, ImageFormat.Wmf);
                        break;
                    case ".png":
                        metafile.Save(strFileName, ImageFormat.Png);
                        break;
                    case ".jpg":
                    case ".jpeg":
                        metafile.Save(strFileName, ImageFormat.Jpeg);
                        break;
                    case ".gif":
                        metafile.Save(strFileName, ImageFormat.Gif);
                        break;
                    case ".tif":
                    case ".tiff":
                        // Raster formats rasterise the metafile at its own bounds.
                        metafile.Save(strFileName, ImageFormat.Tiff);// tiff out of the emf.
                        break;
                    case ".bmp":
                        //BMP doesn't support multiple images so save only the first.
                        metafile.Save(strFileName, ImageFormat.Bmp);
                        break;
                    default:
                        strFileName = Path.ChangeExtension(strFileName, ".emf");
                        // GDI+ has no EMF encoder, so the metafile is drawn into a recorded one.
                        SaveEmf(strFileName, delegate (Graphics g) { g.DrawImage(metafile, 0, 0); });
                        break;
                }
                return true;
            }
            catch (Exception)
            {
                // Any save failure, including an unwritable path, yields false.
                return false;
            }
        }
    }
}
