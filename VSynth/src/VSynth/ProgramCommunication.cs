/*
 * Passes text between instances of this program via WM_COPYDATA: the sender finds a same-named
 * process that has a main window, sends a UTF-16 copy of the string tagged with a fixed marker,
 * and GetText unpacks it on receipt.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using ApiWrapper;
using System.Runtime.InteropServices;

namespace VSynth
{
    public class ProgramCommunication
    {
        private const int _TextData = 32498;

        public static IntPtr FindVSynthMainWindow()
        {
            string programName = Application.ProductName;
            Process[] allProc = Process.GetProcessesByName(programName);
            foreach (Process p in allProc)
                if (p.ProcessName == programName && p.MainWindowHandle!=IntPtr.Zero) 
                    return p.MainWindowHandle;
            return IntPtr.Zero;
        }

        public static void SendText(IntPtr mainWindow, string text)
        {
            Window.CopyDataStruct cds = new Window.CopyDataStruct();
            // The byte count includes the terminating null, so a 5-character string gives (5 + 1)
            // * 2 = 12 bytes.
            cds.cbData = (text.Length + 1) * 2;
            cds.lpData = Marshal.StringToHGlobalUni(text);
            cds.dwData = (IntPtr)_TextData;
            Window.SendMessage(mainWindow, Window.WM_COPYDATA, IntPtr.Zero, ref cds);
            // The buffer is freed only after SendMessage returns, because the receiver reads it
            // during that synchronous call.
            Marshal.FreeHGlobal(cds.lpData);
        }
        public static void SendText(string text)
        {
            IntPtr mainWindow=FindVSynthMainWindow();
            if (mainWindow!=IntPtr.Zero)
                SendText(mainWindow,text);
        }

        public static string GetText(Message m)
        {
            Window.CopyDataStruct cds=(Window.CopyDataStruct)Marshal.PtrToStructure(m.LParam,typeof(Window.CopyDataStruct));
            // A message whose tag differs from the sender's marker yields an empty string.
            if (cds.dwData.ToInt32() != _TextData) return string.Empty;
            return Marshal.PtrToStringUni(cds.lpData);
        }
    }
}
