using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace ApiWrapper
{
    /// <summary>
    /// The user32 calls of the program: WM_COPYDATA to hand the command line to a running copy,
    /// and DestroyIcon for the icons made with Bitmap.GetHicon.
    /// </summary>
    public static class Window
    {
        public const int WM_COPYDATA = 0x004A;

        [StructLayout(LayoutKind.Sequential)]
        public struct CopyDataStruct
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref CopyDataStruct lParam);

        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);
    }

    public static class Utils
    {
        /// <summary>
        /// File associations of the current user, in HKEY_CURRENT_USER\Software\Classes: the
        /// extension key names a program id, and the program id key holds the description, the
        /// icon and the shell verbs.
        /// </summary>
        public static class FileAssociations
        {
            private const string ClassesKey = @"Software\Classes\";

            /// <summary>
            /// The program id written for an extension, e.g. "VSynth.vssound" for ".vssound".
            /// </summary>
            private static string ProgId(string extension)
            {
                return System.Windows.Forms.Application.ProductName + extension;
            }

            /// <summary>
            /// True when the extension names a program id and that program id exists.
            /// </summary>
            public static bool IsFileTypeRegistered(string extension)
            {
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ClassesKey + extension))
                {
                    string progId = key == null ? null : key.GetValue(string.Empty) as string;
                    if (string.IsNullOrEmpty(progId))
                    {
                        return false;
                    }
                    using (RegistryKey progIdKey = Registry.CurrentUser.OpenSubKey(ClassesKey + progId))
                    {
                        return progIdKey != null;
                    }
                }
            }

            /// <summary>
            /// iconPath is "file,index", e.g. the executable with ",0" for its first icon.
            /// </summary>
            public static void RegisterFileType(string extension, string description, string iconPath)
            {
                string progId = ProgId(extension);
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClassesKey + extension))
                {
                    key.SetValue(string.Empty, progId);
                }
                using (RegistryKey key = Registry.CurrentUser.CreateSubKey(ClassesKey + progId))
                {
                    key.SetValue(string.Empty, description);
                    using (RegistryKey iconKey = key.CreateSubKey("DefaultIcon"))
                    {
                        iconKey.SetValue(string.Empty, iconPath);
                    }
                }
            }

            /// <summary>
            /// Adds the verb to the program id of a registered extension: text is the menu text and
            /// command the command line, with %1 for the file.
            /// </summary>
            public static void AddAction(string extension, string verb, string text, string command)
            {
                string progId;
                using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ClassesKey + extension))
                {
                    progId = key == null ? null : key.GetValue(string.Empty) as string;
                }
                if (string.IsNullOrEmpty(progId))
                {
                    throw new InvalidOperationException("The file type '" + extension + "' is not registered.");
                }
                using (RegistryKey verbKey = Registry.CurrentUser.CreateSubKey(ClassesKey + progId + @"\shell\" + verb))
                {
                    verbKey.SetValue(string.Empty, text);
                    using (RegistryKey commandKey = verbKey.CreateSubKey("command"))
                    {
                        commandKey.SetValue(string.Empty, command);
                    }
                }
            }
        }
    }
}
