using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Clitch.Utils
{
    public static class VLC
    {
        /// <summary>
        /// libVLC is expected in a "VLC" folder next to the application's executable.
        /// </summary>
        public static readonly string LIB_DIRECTORY = Path.Combine(System.Windows.Forms.Application.StartupPath, "VLC");

        [DllImport("libvlc", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr libvlc_get_version();

        public static string GetVersion()
        {
            return Marshal.PtrToStringAnsi(libvlc_get_version());
        }
    }
}
