using System;
using System.Runtime.InteropServices;

namespace SellaTro
{
    /// <summary>
    /// Sets the visible region of the login window: the 800x520 background, plus the strip of the
    /// 360x480 login panel (top 20) that stands past the background's right edge.
    /// </summary>
    public static class RectRegionVisible
    {
        private const int BackgroundWidth = 800;
        private const int BackgroundHeight = 520;
        private const int PanelTop = 20;
        private const int PanelHeight = 480;
        // At the end of the 78-px slide-in the panel's right edge stands 553 + 360 from the background's left edge.
        private const int PanelRight = 553 + 360;
        private const int SlideDistance = 78;
        private const int RGN_OR = 2;

        [DllImport("gdi32.dll")]
        private static extern IntPtr CreateRectRgn(int left, int top, int right, int bottom);

        [DllImport("gdi32.dll")]
        private static extern int CombineRgn(IntPtr hrgnDest, IntPtr hrgnSrc1, IntPtr hrgnSrc2, int fnCombineMode);

        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        [DllImport("user32.dll")]
        private static extern int SetWindowRgn(IntPtr hWnd, IntPtr hRgn, bool bRedraw);

        /// <summary>
        /// The background starts centerPX from the window's left edge. The panel strip grows with
        /// movePX (0 to 78) until it holds the whole part of the panel past the background, plus a
        /// border of borderPX around the panel (0 and 0 show the background alone).
        /// Sizes are in WPF units and scaled by dpiRatio to pixels.
        /// </summary>
        public static void CreateLoginRegionCenter(IntPtr hwnd, int borderPX, int movePX, double dpiRatio, int centerPX)
        {
            int left = Scale(centerPX, dpiRatio);
            int right = Scale(centerPX + BackgroundWidth, dpiRatio);
            IntPtr region = CreateRectRgn(left, 0, right, Scale(BackgroundHeight, dpiRatio));
            IntPtr panel = CreateRectRgn(right, Scale(PanelTop - borderPX, dpiRatio),
                Scale(centerPX + BackgroundWidth + movePX * (PanelRight - BackgroundWidth) / SlideDistance + borderPX, dpiRatio), Scale(PanelTop + PanelHeight + borderPX, dpiRatio));
            CombineRgn(region, region, panel, RGN_OR);
            DeleteObject(panel);
            // The window owns the region from here on, so it is not deleted.
            SetWindowRgn(hwnd, region, true);
        }

        private static int Scale(int value, double dpiRatio)
        {
            return (int)Math.Round(value * dpiRatio);
        }
    }
}
