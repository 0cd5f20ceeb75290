/*
 * Declares a P/Invoke binding to gdi32's SetPixel for a device context.
 */
using System;
using System.Runtime.InteropServices;

namespace H_3D_Engine
{
    public class Win32
    {

        [DllImport("gdi32.dll")]
        internal static extern int SetPixel(IntPtr hDC, int x, int y, int color);



    }
}
