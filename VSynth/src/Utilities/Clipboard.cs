/*
 * Reads and writes symbol data on the Windows Forms clipboard under the custom "vsynthsymbols"
 * format. Every read goes through GetText, which picks a thread for the read, and GetSymbols
 * checks the text it returns with CopyData.
 */
using System;
using System.Threading;
using MMSystem;

namespace Utilities
{
    public class Clipboard
    {
        private const string _DataFormatSymbols = "vsynthsymbols";


        private static string GetText()
        {
            string data = null;

            // Clipboard.GetData needs an STA thread, so the read runs on a new STA thread and Join
            // blocks until it finishes. Mono needs none, and there the clipboard's owner answers
            // only through the caller's messages: the caller reads.
            ThreadStart read = new ThreadStart(
                    delegate
                    {
                        // A failed read is swallowed, so callers get null instead of an exception.
                        try
                        {
                            data = (string)System.Windows.Forms.Clipboard.GetData(_DataFormatSymbols);
                        }
                        catch (Exception) { }
                    }
            );
            if (Type.GetType("Mono.Runtime") != null)
            {
                read();
                return data;
            }
            Thread t = new Thread(read);
            t.SetApartmentState(ApartmentState.STA);
            t.Start();
            t.Join();
            return data;
        }

        public static bool ContainsSymbols()
        {
            return System.Windows.Forms.Clipboard.ContainsData(_DataFormatSymbols);
        }

        public static string GetDataSymbols()
        {
            return GetText();
        }
        public static SymbolLib.SSymbolList GetSymbols()
        {
            SymbolLib.SSymbolList symbols = null;
            string text = GetText();
            // Returns null when the clipboard holds no text or CopyData.GetCopyData returns null
            // for it; otherwise it returns a new list.
            if (!String.IsNullOrEmpty(text))
            {
                CopyData data = CopyData.GetCopyData(text);
                if (data != null)
                    symbols = new SymbolLib.SSymbolList();
            }
            return symbols;
        }

        public static void SetDataSymbols(string text)
        {
            System.Windows.Forms.Clipboard.SetData(_DataFormatSymbols, text);
        }

        public static void ClearDataSymbols()
        {
            // Clears the whole clipboard, not only this format, and ignores any error.
            try
            {
                System.Windows.Forms.Clipboard.Clear();
            }
            catch (Exception)
            {
            }
        }

    }
}
