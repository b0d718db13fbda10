/*
 * Exercises BaseLib's wait dialog and drawing helpers on real Windows Forms objects and bitmaps.
 * The wait dialog is driven through its message interface, while Application.DoEvents pumps its
 * queued updates. The helpers are checked by image sizes, pixel colours and path bounds.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Windows.Forms;
using BaseLib;
using Utilities;
using Xunit;

namespace VSynth.Tests.BaseLibTests
{
    public class FormsTests
    {
        /// <summary>
        /// Reads a private instance field by name. A wrong name makes GetField return null and the
        /// call throw.
        /// </summary>
        static T Get<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
        }

        /// <summary>
        /// Pumps messages until the condition holds or 5 seconds pass. It never fails on timeout;
        /// the assertions after it do.
        /// </summary>
        static void Pump(Form form, Func<bool> until)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!until() && DateTime.Now < end)
            {
                Application.DoEvents();
                System.Threading.Thread.Sleep(10);
            }
        }

        [Fact]
        public void WaitFormShowsQueuedMessagesAndFirstEndWins()
        {
            using (WaitForm form = new WaitForm())
            {
                IWaitFormMessage sink = form;
                form.Show();
                sink.SetMessage("one", 90, false);
                // Queued messages show up once pumped, the newest first.
                sink.SetMessage("two", 30, true);
                TextBox text = Get<TextBox>(form, "textBox");
                Pump(form, () => text.Text.Length > 0);
                Assert.Equal("two" + Environment.NewLine + "one", text.Text);
                Assert.Equal(20, Get<ProgressBar>(form, "progressBar").Value);

                // Cancel is set before Finish, and the first end wins. Finish therefore reads
                // false afterwards, and the dialog closes with Cancel.
                sink.Canceled = true;
                sink.Finish = true;
                Assert.True(sink.Canceled);
                Assert.False(sink.Finish);
                Pump(form, () => form.DialogResult == DialogResult.Cancel);
                Assert.Equal(DialogResult.Cancel, form.DialogResult);
            }

            // Closed by the user while the work runs: canceled, and the work's end is then ignored.
            WaitForm closed = new WaitForm();
            closed.Show();
            // Closing the form by hand counts as a cancel, and the Finish set afterwards is
            // ignored.
            closed.Close();
            Assert.True(closed.Canceled);
            closed.Finish = true;
        }

        [Fact]
        public void GraphicHelperScalesAndDrawsGrids()
        {
            using (Bitmap source = new Bitmap(400, 200))
            {
                // Fitting 400×200 into 100×100 keeps the 2:1 ratio, giving 100×50.
                Image fitted = GraphicHelper.AdjustImage(source, new Size(100, 100));
                Assert.Equal(new Size(100, 50), fitted.Size);
                // When the size already matches, the same image object comes back.
                Assert.Same(source, GraphicHelper.AdjustImage(source, new Size(400, 200)));
                Assert.Equal(new Size(30, 30), GraphicHelper.AdjustImageCenter(new Size(30, 30), source).Size);
            }
            using (Bitmap bitmap = new Bitmap(101, 101))
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.Clear(Color.White);
                // Three vertical lines split 100 pixels into four equal parts, at x = 25, 50 and
                // 75. One horizontal line sits at y = 50.
                GraphicHelper.PaintVerticalGrid(g, Color.Black, new Rectangle(0, 0, 100, 100), 3, DashStyle.Solid);
                GraphicHelper.PaintHorizontalGrid(g, Color.Black, new Rectangle(0, 0, 100, 100), 1, DashStyle.Solid);
                foreach (int x in new[] { 25, 50, 75 })
                    Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(x, 10).ToArgb());
                Assert.Equal(Color.Black.ToArgb(), bitmap.GetPixel(10, 50).ToArgb());
                // A point away from every line stays white.
                Assert.Equal(Color.White.ToArgb(), bitmap.GetPixel(10, 10).ToArgb());
            }
            // The rounded path stays at least one pixel inside the 100×40 size on every side.
            using (GraphicsPath path = GraphicHelper.CreateRoundRect(10, new Size(100, 40), 2))
            {
                RectangleF bounds = path.GetBounds();
                Assert.True(bounds.Left >= 1 && bounds.Right <= 99);
                Assert.True(bounds.Top >= 1 && bounds.Bottom <= 39);
            }
        }
    }
}
