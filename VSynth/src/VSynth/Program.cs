/*
 * On Windows newer than major version 5, Main installs an error handler and loads and checks the
 * settings. If only one instance is allowed and a main window already exists, it passes the
 * command-line argument to that window and exits. Otherwise it applies the configured language and
 * runs the main form. Errors from the UI thread and from start-up both go to one handler, which
 * shows the error dialog and exits. AddMessage keeps logged errors newest first and can show each
 * one.
 */
using BaseLib.Settings;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Utilities;
using VSynth.ErrorHandling;
using VSynth.Settings;

namespace VSynth
{
    internal static class Program
    {
        public class ErrorItem
        {
            public string Description;
            public Exception Exception;

            public ErrorItem(string description, Exception exception)
            {
                Description = description;
                Exception = exception;
            }

            /// <summary>
            /// Returns only the description, so the item reads as its description wherever it is
            /// turned into text.
            /// </summary>
            public override string ToString()
            {
                return Description;
            }
        }

        public static List<ErrorItem> ListErrorMessages = new List<ErrorItem>();

        public static InfoSettings InfoSettings;
        public static MainForm MainForm;

        public static void AddMessage(string description, Exception ex, bool show)
        {
            ListErrorMessages.Insert(0, new ErrorItem(description, ex));
            if (show)
            {
                ShowException(ex, "Error: " + description);
            }
        }

        private static void ShowException(Exception ex, string message)
        {
            // The label is replaced only when a message is given, and then holds the message plus
            // the exception text. The unhandled-error path passes an empty string and keeps the
            // form's own label. Choosing OK opens a second form filled with the exception.
            FormMessage showMessage = new FormMessage(ex);
            if (!string.IsNullOrEmpty(message))
            {
                showMessage.labelText.Text = message + System.Environment.NewLine + System.Environment.NewLine + ex.Message;
            }

            DialogResult dr = showMessage.ShowDialog();

            if (dr == DialogResult.OK)
            {
                FormShowSendMessage error = new FormShowSendMessage();
                error.FillTextBox(ex);
                error.ShowDialog();
            }
        }

        private static void ApplicationThreadExceptionEventHandler(object sender, ThreadExceptionEventArgs e)
        {
            ShowException(e.Exception, string.Empty);
            Application.Exit();
        }

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // Major version 6 and above is Vista or later; older systems get only a message
                // box.
                if (System.Environment.OSVersion.Version.Major > 5)
                {
                    Application.ThreadException += new ThreadExceptionEventHandler(ApplicationThreadExceptionEventHandler);
                    MMTimer.timeBeginPeriod(1);

                    BaseLib.Settings.Settings settingright = new BaseLib.Settings.Settings();
                    ((ApplicationFilePath)settingright).Read<InfoSettings>(ref InfoSettings);
                    InfoSettings.Check();

                    //One instance?
                    if (InfoSettings.start_one_instance)
                    {
                        //Get Arg
                        string arg = string.Empty;
                        // args[0] is the program path, so only the first real argument is
                        // forwarded; with none, an empty string is sent.
                        string[] args = System.Environment.GetCommandLineArgs();
                        if ((args != null) && (args.Length > 1))
                        {
                            arg = args[1];
                        }

                        IntPtr ptr = ProgramCommunication.FindVSynthMainWindow();
                        if (ptr != IntPtr.Zero)
                        {
                                 // The running instance receives the argument, and this process
                                 // ends without opening a form.
                                 ProgramCommunication.SendText(arg);
                                 return;
                        }
                    }

                    // Both UI text and number or date formatting follow the language from
                    // settings.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(InfoSettings.language);
                    Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture;

                    MainForm = new MainForm();
                    Application.Run(MainForm);
                }
                else
                    MessageBox.Show(null, "VSynth is running on Windows Vista or newer!", Application.ProductName, MessageBoxButtons.OK);
            }
            catch (Exception e)
            {
                ApplicationThreadExceptionEventHandler(null, new ThreadExceptionEventArgs(e));
            }
        }
    }
}
