/*
 * Converts System.Drawing bitmaps and icons into WPF image sources. The bitmap paths ask GDI+ for
 * a new GDI bitmap handle and let WPF interop build a BitmapSource from it over the whole image at
 * its own size. They then free that handle through the gdi32 DeleteObject import. The methods
 * differ on failure: two throw Win32Exception when the handle cannot be freed, one turns any
 * conversion error into a null result, and the icon-handle path creates no GDI bitmap and so frees
 * nothing.
 */
using QUAVADOR.DotNetUtils.Geometry;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace QUAVADOR.DotNetUtils.Extend
{
    public static class BitmapExtend
    {
        /// <summary>
        /// SetLastError keeps the Win32 error code, so the parameterless Win32Exception thrown
        /// after a false return can report why freeing failed.
        /// </summary>
        [DllImport("gdi32.dll", SetLastError = true)]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>  
        /// 将System.Drawing.Bitmap 转换成System.Windows.Media.ImageSource  
        /// </summary>  
        /// <param name="bitmap">需要转换的图片</param>  
        /// <returns>返回转换后的ImageSource</returns>  
        public static ImageSource ChangeBitmapToImageSource(this System.Drawing.Bitmap bitmap)
        {
            if (bitmap == null) return null;

            // GetHbitmap hands the caller a new GDI object that only DeleteObject releases;
            // without that call each conversion would leave one behind.
            IntPtr hBitmap = bitmap.GetHbitmap();
            ImageSource wpfBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap, IntPtr.Zero, System.Windows.Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());
            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }
            return wpfBitmap;
        }

        /// <summary>
        /// Because bmp.GetHbitmap is inside the try, a null bmp raises NullReferenceException
        /// there, and the catch turns it into a null result instead of an exception.
        /// </summary>
        public static BitmapSource ChangeBitmapToBitmapSource(this System.Drawing.Bitmap bmp)
        {
            BitmapSource img;
            // Zero marks that no handle exists yet, so finally frees only a handle that was really
            // created.
            IntPtr hBitmap = IntPtr.Zero;
            try
            {
                hBitmap = bmp.GetHbitmap();
                img = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(hBitmap,
                                 IntPtr.Zero,
                                 System.Windows.Int32Rect.Empty,
                                 System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            }
            catch
            {
                img = null;
            }
            finally
            {
                if (hBitmap != IntPtr.Zero)
                {
                    DeleteObject(hBitmap);
                }
            }
            return img;
        }

        /// <summary>
        /// Reads pixels straight from the icon's own handle, which stays owned by the Icon, so
        /// there is no GDI bitmap to delete here.
        /// </summary>
        public static ImageSource ChangeIconToImageSource(this System.Drawing.Icon icon)
        {
            ImageSource imgSource = System.Windows.Interop.Imaging.CreateBitmapSourceFromHIcon(
                    icon.Handle,
                    Int32Rect.Empty,
                    System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
            return imgSource;
        }

        /// <summary>  
        /// 将System.Drawing.Icon 转换成 System.Windows.Media.ImageSource  
        /// </summary>  
        /// <param name="icon">需要转换的图标</param>  
        /// <returns>返回转换好的ImageSource</returns>  
        public static ImageSource ToImageSource(this System.Drawing.Icon icon)
        {
            Bitmap bitmap = icon.ToBitmap();
            IntPtr hBitmap = bitmap.GetHbitmap();
            ImageSource wpfBitmap = System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(
                hBitmap, IntPtr.Zero, Int32Rect.Empty,
                BitmapSizeOptions.FromEmptyOptions());

            if (!DeleteObject(hBitmap))
            {
                throw new Win32Exception();
            }

            return wpfBitmap;
        }
    }
}
