/*
 * Writes a settings object and reads it back through the ApplicationFilePath view of the same
 * Settings. It then deletes the entry and checks what a read of the missing settings returns.
 */
using System.Drawing;
using BaseLib.Settings;
using Xunit;

namespace VSynth.Tests.BaseLibTests
{
    /// <summary>
    /// Settings are written, read and deleted by type, so this class gives the test its own entry.
    /// </summary>
    public class SettingsTestsSample
    {
        public FormSettings Form = new FormSettings();
        public FileDialogSettings Dialog = new FileDialogSettings();
    }

    public class SettingsTests
    {
        [Fact]
        public void WrittenSettingsReadBackUntilDeleted()
        {
            BaseLib.Settings.Settings settings = new BaseLib.Settings.Settings();
            SettingsTestsSample written = new SettingsTestsSample();
            written.Form.Size = new Size(300, 200);
            written.Form.TopMost = true;
            written.Dialog.Folder = "/tmp";
            written.Dialog.FilterIndex = 3;
            try
            {
                settings.Write(written);
                SettingsTestsSample read = null;
                // Read fills a null reference and reports whether stored settings were found.
                Assert.True(((ApplicationFilePath)settings).Read(ref read));
                Assert.Equal(new Size(300, 200), read.Form.Size);
                Assert.True(read.Form.TopMost);
                Assert.Equal(3, read.Dialog.FilterIndex);
                Assert.Equal("/tmp", read.Dialog.Folder);
            }
            finally
            {
                settings.Delete<SettingsTestsSample>();
            }
            SettingsTestsSample none = null;
            // After Delete, Read reports false but still hands back a new default object.
            Assert.False(settings.Read(ref none));
            Assert.NotNull(none);
        }
    }
}
