using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

namespace Utilities
{
    /// <summary>
    /// MD5 helpers.
    /// </summary>
    public static class Hash
    {
        /// <summary>
        /// The MD5 of the UTF-8 bytes of text as 32 lower-case hex digits.
        /// </summary>
        public static string Md5String(string text)
        {
            using (MD5 md5 = MD5.Create())
            {
                return ToHex(md5.ComputeHash(Encoding.UTF8.GetBytes(text)));
            }
        }

        /// <summary>
        /// Checks file against the checksum it carries: data marks the place in the file, the 16
        /// bytes after it are the MD5 of the whole file with those 16 bytes zeroed. False when
        /// data is not in the file or the file was changed; with showMessage the reason is shown.
        /// </summary>
        public static bool FileCheck(string file, byte[] data, bool showMessage)
        {
            byte[] content = File.ReadAllBytes(file);
            int at = IndexOf(content, data);
            bool ok = false;
            if (at >= 0 && at + data.Length + 16 <= content.Length)
            {
                at += data.Length;
                byte[] stored = new byte[16];
                Array.Copy(content, at, stored, 0, stored.Length);
                Array.Clear(content, at, stored.Length);
                using (MD5 md5 = MD5.Create())
                {
                    ok = ToHex(md5.ComputeHash(content)) == ToHex(stored);
                }
            }
            if (!ok && showMessage)
            {
                MessageBox.Show(file + (at < 0 ? " carries no checksum." : " does not match its checksum."), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return ok;
        }

        private static int IndexOf(byte[] content, byte[] data)
        {
            for (int i = 0; i + data.Length <= content.Length; i++)
            {
                int j = 0;
                while (j < data.Length && content[i + j] == data[j])
                    j++;
                if (j == data.Length)
                    return i;
            }
            return -1;
        }

        private static string ToHex(byte[] bytes)
        {
            StringBuilder sb = new StringBuilder(bytes.Length * 2);
            foreach (byte b in bytes)
                sb.Append(b.ToString("x2"));
            return sb.ToString();
        }
    }
}
