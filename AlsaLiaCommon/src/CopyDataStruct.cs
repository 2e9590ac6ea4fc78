/*
 * Mirrors a native record of a pointer, an int length and a data pointer in declared order;
 * Dispose frees lpData with LocalFree and zeroes it, so a second Dispose does nothing.
 */
using System;
using System.Runtime.InteropServices;

namespace AlsaLia.Common
{
    [StructLayout(LayoutKind.Sequential)]
    public struct CopyDataStruct : IDisposable
    {
        public IntPtr dwData;
        public int cbData;
        public IntPtr lpData;

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr LocalFree(IntPtr p);

        public void Dispose()
        {
            if (lpData != IntPtr.Zero)
            {
                LocalFree(lpData);
                lpData = IntPtr.Zero;
            }
        }
    }
}
