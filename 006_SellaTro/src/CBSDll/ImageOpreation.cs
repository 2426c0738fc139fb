/*
 * WPF image helpers: paste one bitmap onto another, render an element to a bitmap, save a PNG,
 * load an image file into memory and capture a window through GDI. The window capture chains
 * GetWindow, which draws the window into a GDI bitmap with PrintWindow, and bitMap2BitmapImage,
 * which turns that into a BitmapSource. Each step deletes the GDI handles it created before it
 * returns.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SellaTro.CBSDll
{
    public static class ImageOpreation
    {
        /// <summary>
        /// 将图片二和图片一进行合并
        /// </summary>
        /// <param name="fpBitMap1">图片一</param>
        /// <param name="fpBitMap2">图片二</param>
        /// <param name="fpPasteRect">粘贴到图片一的位置</param>
        /// <returns>合并后的图片</returns>
        public static BitmapSource BitMapSource2To1(BitmapSource fpBitMap1, BitmapSource fpBitMap2, Int32Rect fpPasteRect)
        {
            // The result has image one's pixel size and DPI. Image one is drawn at its DIP size so
            // it fills the target exactly. Image two is scaled into fpPasteRect, given in DIPs,
            // and clipped at the edges. Example: image one 200x100 at 96 DPI with rect
            // (150,50,100,100) keeps only a 50x50 corner of image two.
            RenderTargetBitmap _tmpBitMap = new RenderTargetBitmap(fpBitMap1.PixelWidth, fpBitMap1.PixelHeight, fpBitMap1.DpiX, fpBitMap1.DpiY, PixelFormats.Default);
            DrawingVisual _tmpVisual = new DrawingVisual();
            DrawingContext _tmpContext = _tmpVisual.RenderOpen();
            _tmpContext.DrawImage(fpBitMap1, new Rect(0, 0, fpBitMap1.Width, fpBitMap1.Height));
            _tmpContext.DrawImage(fpBitMap2, new Rect(fpPasteRect.X, fpPasteRect.Y, fpPasteRect.Width, fpPasteRect.Height));
            // The context must be closed before Render, otherwise the drawing is not committed to
            // the visual.
            _tmpContext.Close();
            _tmpBitMap.Render(_tmpVisual);
            return _tmpBitMap;
        }

        /// <summary>
        /// 对UI 元素进行截图，效果和打印屏幕差不多
        /// </summary>
        /// <param name="fpVisual">UI元素</param>
        /// <returns>截图</returns>
        public static BitmapSource renderVisaul2BitMap(FrameworkElement fpVisual)
        {
            // ActualWidth and ActualHeight are truncated to whole pixels at 96 DPI, one pixel per
            // DIP, so display scaling does not raise the capture resolution.
            RenderTargetBitmap _tmpRenderImage = new RenderTargetBitmap((int)fpVisual.ActualWidth, (int)fpVisual.ActualHeight, 96, 96, PixelFormats.Default);
            _tmpRenderImage.Render(fpVisual);
            return _tmpRenderImage;
        }

        /// <summary>
        /// BitMapSource保存成Png文件
        /// </summary>
        /// <param name="fpBitMapSource"></param>
        /// <param name="fpFileFullName"></param>
        public static void BitMapSource2PngFile(BitmapSource fpBitMapSource, string fpFileFullName)
        {
            BitmapEncoder pngEncoder;
            MemoryStream msSource;
            pngEncoder = new PngBitmapEncoder();
            pngEncoder.Frames.Add(BitmapFrame.Create(fpBitMapSource));
            msSource = new MemoryStream();
            // The whole PNG is encoded into memory before the file is opened. An existing file is
            // truncated before the new image is written.
            pngEncoder.Save(msSource);
            using (var fsSave = System.IO.File.Create(fpFileFullName))
            {
                msSource.WriteTo(fsSave);
                fsSave.Flush();
                fsSave.Close();
            }
        }


        /// <summary>
        /// 窗体截图
        /// </summary>
        /// <param name="fpHandle">窗体句柄</param>
        /// <returns></returns>
        public static BitmapSource GetWinFormBitMap(IntPtr fpHandle)
        {
            return bitMap2BitmapImage(GetWindow(fpHandle));
        }

        /// <summary>
        /// 读取本地图片
        /// </summary>
        /// <param name="fpFilePath"></param>
        /// <returns></returns>
        public static BitmapSource LoadImageFile(string fpFilePath)
        {
            BitmapImage _bitmapImage;
            Byte[] buffer;
            FileInfo fInfo;
            // FileShare.ReadWrite lets the file be read while another process has it open for
            // writing.
            FileStream fstream = File.Open(fpFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            BinaryReader binReader = new BinaryReader(fstream);

            fInfo = new FileInfo(fpFilePath);
            // The whole file is copied into memory, and the reader, which closes the stream, is
            // released before decoding, so the BitmapImage never holds the file open. Files larger
            // than Int32.MaxValue bytes make Convert.ToInt32 throw.
            buffer = binReader.ReadBytes(Convert.ToInt32(fInfo.Length));

            binReader.Close();

            _bitmapImage = new BitmapImage();
            _bitmapImage.BeginInit();
            _bitmapImage.StreamSource = new MemoryStream(buffer);
            _bitmapImage.EndInit();
            return _bitmapImage;
        }

        /// <summary>
        /// 进行 windows form 窗体截图
        /// </summary>
        /// <param name="fpWindowHandle"></param>
        /// <returns></returns>
        private static Bitmap GetWindow(IntPtr fpWindowHandle)
        {
            // 获取窗口的DC

            IntPtr _hdcSrc = Win32API.GetWindowDC(fpWindowHandle);
            //获取窗口的大小
            Win32API.Rect _iWindowRect = new Win32API.Rect();
            // GetWindowRect gives screen coordinates of the whole window, frame and title bar
            // included, so the bitmap is Right-Left by Bottom-Top. Example: Left 100 and Right 900
            // give 800 pixels.
            Win32API.GetWindowRect(fpWindowHandle, ref _iWindowRect);
            //创建一个和窗口大小一样的位图
            IntPtr _iHbitmap = Win32API.CreateCompatibleBitmap(_hdcSrc, _iWindowRect.Right - _iWindowRect.Left, _iWindowRect.Bottom - _iWindowRect.Top);

            //创建一个兼容窗口DC
            IntPtr _hdcDest = Win32API.CreateCompatibleDC(_hdcSrc);
            //在兼容DC中创建一张窗口大小的位图
            Win32API.SelectObject(_hdcDest, _iHbitmap);
            //这句是关键，在兼容DC中将窗口所画的东西拷贝到新创建的位图中去
            Bitmap _iResultBitmap = null;
            // Flag 0 asks for the full window, not only the client area. On failure the result
            // stays null, but the handles are still released below. The memory DC is deleted
            // before the bitmap selected into it, so that bitmap is free to delete.
            if (Win32API.PrintWindow(fpWindowHandle, _hdcDest, 0))
            {
                // FromHbitmap makes its own copy of the pixels, so deleting _iHbitmap afterwards
                // leaves the returned Bitmap intact.
                _iResultBitmap = System.Drawing.Image.FromHbitmap(_iHbitmap);
            }
            //删除创建的兼容DC
            Win32API.DeleteDC(_hdcDest);
            //删除创建的GDI对象
            Win32API.DeleteObject(_iHbitmap);
            //删除获取的窗口DC
            Win32API.ReleaseDC(fpWindowHandle, _hdcSrc);
            return _iResultBitmap;
        }


        /// <summary>
        /// 将 Bitmap 转为 BitmapSource
        /// </summary>
        /// <param name="fpBitmap"></param>
        /// <returns></returns>
        private static BitmapSource bitMap2BitmapImage(Bitmap fpBitmap)
        {
            IntPtr _hBitmap;
            BitmapSource _returnBitMap = null;

            // GetHbitmap creates a new GDI bitmap owned by this method. The finally block deletes
            // it whether or not conversion succeeds; CreateBitmapSourceFromHBitmap has copied the
            // pixels by then.
            _hBitmap = fpBitmap.GetHbitmap();
            try
            {
                // Int32Rect.Empty converts the whole bitmap. A failed conversion is swallowed and
                // the method returns null.
                _returnBitMap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                                      _hBitmap,
                                      IntPtr.Zero,
                                      System.Windows.Int32Rect.Empty,
                                      System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Exception)
            {
            }
            finally
            {
                Win32API.DeleteObject(_hBitmap);
            }
            return _returnBitMap;
        }
    }

}
