using Clitch.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Text;

namespace Clitch.Utils
{
    public static class Utils
    {
        private delegate bool EnumWindowsProc(IntPtr hWnd, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern bool EnumChildWindows(IntPtr hWndParent, EnumWindowsProc lpEnumFunc, IntPtr lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// One blocking request; the path and query are sent to the address in the TwitchApiUri
        /// setting. A WebException is left to the caller.
        /// </summary>
        public static string DownloadEncodedString(Uri uri)
        {
            using (WebClient client = new WebClient())
            {
                byte[] data = client.DownloadData(new Uri(new Uri(Settings.Default.TwitchApiUri), uri.PathAndQuery));
                return Encoding.UTF8.GetString(data);
            }
        }

        /// <summary>
        /// Downloads one image from its full address, which, unlike DownloadEncodedString, is
        /// taken as it is. A WebException is left to the caller.
        /// </summary>
        public static Image DownloadImage(Uri uri)
        {
            using (WebClient client = new WebClient())
                return Image.FromStream(new MemoryStream(client.DownloadData(uri)));
        }

        /// <summary>
        /// Returns the handles of all child windows of the parent whose title is exactly the given
        /// one.
        /// </summary>
        public static HashSet<IntPtr> FindChildWindows(IntPtr parent, string title)
        {
            HashSet<IntPtr> handles = new HashSet<IntPtr>();
            EnumChildWindows(parent, (hWnd, lParam) =>
            {
                StringBuilder text = new StringBuilder(title.Length + 2);
                GetWindowText(hWnd, text, text.Capacity);
                if (text.ToString() == title)
                    handles.Add(hWnd);
                return true;
            }, IntPtr.Zero);
            return handles;
        }
    }
}
