/*
 * Checks SymbolLib control symbols (button, check box, combo, list box, text, link, meter,
 * scroller) by placing them on a Host, driving them with mouse and key input and asserting on the
 * messages the Host logs, on symbol state or on rendered pixels. Each test uses its own Host,
 * disposed at the end. The tab control is driven on a real, shown Form through its header's symbol
 * manager. The value range is tested on its own, with an ActionManager for undo.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BaseLib;
using SymbolLib;
using Xunit;

namespace VSynth.Tests.SymbolLibTests
{
    [Collection("WinForms")]
    public class ControlSymbolTests
    {
        static SSymbolText Item(SSymbolText item, string text)
        {
            // List items are text symbols that are created, sized 60×14 and given their text
            // before being added, so the container receives a finished symbol.
            item.Create(false);
            item.ResizeTo(60, 14);
            item.SetProperty(SymbolLib.Resources.Strings.Text, text, false);
            return item;
        }

        [Fact]
        public void ButtonClicksOnReleaseInsideAndCheckBoxToggles()
        {
            using (Host h = new Host())
            {
                SSymbolButton button = h.Place(new SSymbolButton(), 10, 10, 60, 20);
                SSymbolCheckBox check = h.Place(new SSymbolCheckBox(), 10, 40, 60, 20);
                // The check box only toggles through this reaction: each BUTTON it sends is
                // answered with CHECK carrying the negated state.
                h.React = (s, msg, p) => { if (s == check && msg == SMsg.BUTTON) check.Msg(SMsg.CHECK, !check.Checked); };

                h.Click(20, 20);
                // The press lands on the button but the release is at (200,200), outside it; that
                // must not send BUTTON, so the log holds only the one from the full click.
                h.Down(20, 20);
                h.Up(200, 200);
                Assert.Single(h.Log, m => m.Symbol == button && m.Msg == SMsg.BUTTON);

                h.Click(20, 50);
                Assert.True(check.Checked);
                h.Click(20, 50);
                Assert.False(check.Checked);
            }
        }

        [Fact]
        public void ComboPicksFromItsDropDownListAndByKeys()
        {
            using (Host h = new Host())
            {
                SSymbolComboBox combo = h.Place(new SSymbolComboBox(), 10, 10);
                // With the context menu off, clicking the combo's button opens the drop-down list
                // form.
                combo.ShowContextMenu = false;
                foreach (string t in new[] { "One", "Two", "Three" })
                    combo.Msg(SMsg.ADD_ITEM, Item(new SSymbolText(), t));

                Rectangle button = combo.Button.GetRect;
                h.Click(button.Left + 2, button.Top + 2);
                ListItemsForm list = Application.OpenForms.OfType<ListItemsForm>().Single();
                list.listBox.SelectedIndex = 2;
                // OnClick is protected, so the list click is raised by reflection; it commits
                // index 2 and disposes the form.
                typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list.listBox, new object[] { EventArgs.Empty });
                Assert.True(list.IsDisposed);
                Assert.Equal("Three", combo.TextBox.Text);
                // The change message carries the old and the new index: -1, since nothing was
                // selected before, then 2.
                SMsgTypeEx<int, int> change = (SMsgTypeEx<int, int>)h.Log.Last(m => m.Msg == SMsg.SELECTED_INDEX_CHANGED).Param;
                Assert.Equal(-1, change.Value1);
                Assert.Equal(2, change.Value2);

                combo.Selected = true;
                // With the combo selected, the Up key moves the selection from index 2 to 1.
                h.Key(Keys.Up);
                Assert.Equal(1, SMsgType<int>.GetValue(combo, SMsg.GET_SELECTED_INDEX));
            }
        }

        [Fact]
        public void ListBoxSelectsTheClickedItem()
        {
            using (Host h = new Host())
            {
                SSymbolListBox list = h.Place(new SSymbolListBox(), 10, 10);
                foreach (string t in new[] { "One", "Two", "Three" })
                    list.Msg(SMsg.ADD_ITEM, Item(new SSymbolListBoxDefaultItem(), t));
                // Removing the third item leaves two, which the count check after the click relies
                // on.
                list.Msg(SMsg.REMOVE_ITEM, list.Client.List[2]);
                SSymbol second = list.Client.List[1];

                Rectangle r = second.GetRect;
                h.Click(r.Left + 3, r.Top + 3);
                Assert.Same(second, list.SelectedItem);
                Assert.Equal(2, SMsgType<int>.GetValue(list, SMsg.GET_ITEM_COUNT));
                Assert.Contains(h.Log, m => m.Symbol == list && m.Msg == SMsg.SELECTED_INDEX_CHANGED);

                // Removing the item before the selection keeps the same selected object, so the
                // selection follows the item while its index drops from 1 to 0.
                list.Msg(SMsg.REMOVE_ITEM, list.Client.List[0]);
                Assert.Same(second, list.SelectedItem);
            }
        }

        [Fact]
        public void TextGrowsWithItsTextAndLinkShowsTheHand()
        {
            using (Host h = new Host())
            {
                SSymbolText text = h.Place(new SSymbolText(), 10, 10, 30, 16);
                text.SetProperty(SymbolLib.Resources.Strings.Text, "Hi", true);
                int small = text.MinimumSize.Width;
                text.SetProperty(SymbolLib.Resources.Strings.Text, "Hello symbol world", true);
                Assert.True(text.MinimumSize.Width > small);
                // The count of 2 matches the two text edits made with true as the last argument.
                Assert.Equal(2, h.Actions.UndoVector.Count);

                SSymbolTextLink link = h.Place(new SSymbolTextLink(), 10, 40, 60, 16);
                // Link is read-only in the property bag, so the test sets it through the property.
                Assert.True(TypeDescriptorFor(link, "Link").IsReadOnly);
                link.Link = "http://example.org";
                link.ActiveLink = true;
                // With an active link, moving the mouse over it gives the host the hand cursor.
                h.Drag(20, 45);
                Assert.Equal(Cursors.Hand, h.Cursor);
            }
        }

        static System.ComponentModel.PropertyDescriptor TypeDescriptorFor(SSymbol s, string name)
        {
            return System.ComponentModel.TypeDescriptor.GetProperties(s.GetPropertyBag())[name];
        }

        [Fact]
        public void MeterFillsItsShareAndRefusesZeroMaximum()
        {
            using (Host h = new Host())
            {
                SSymbolMeter meter = h.Place(new SSymbolMeter(), 10, 10, 72, 12);
                meter.Value = 50;
                Bitmap image = (Bitmap)meter.GetImage(Color.White);
                // Value 50 fills from the left: x = 10 at mid-height is drawn, while x = 40 on the
                // 72-wide meter is still the background colour.
                Assert.NotEqual(Color.White.ToArgb(), image.GetPixel(10, 6).ToArgb());
                Assert.Equal(Color.White.ToArgb(), image.GetPixel(40, 6).ToArgb());
                // A zero maximum is refused with OverflowException.
                Assert.Throws<OverflowException>(() => meter.SetProperty(SymbolLib.Resources.Strings.Maximum, 0.0, false));
                Assert.Equal(new Size(12, 6), meter.MinimumSize);
            }
        }

        [Fact]
        public void TabPagesSwitchAndClosingCanBeCancelled()
        {
            using (Form form = new Form())
            {
                SSymbolTabControl tabs = new SSymbolTabControl { Dock = DockStyle.Fill };
                form.Controls.Add(tabs);
                form.Show();
                Control one = new Panel(), two = new Panel();
                SSymbolTabPageImageClose page2 = new SSymbolTabPageImageClose();
                page2.Create(false);
                page2.Text = "Two";
                tabs.AddPage(one, null, true);
                tabs.AddPage(two, page2, false);
                // switched counts SelectedIndexChanged events and closed counts completed closes;
                // cancel starts as true, so ClosingPage vetoes the first close attempt.
                int switched = 0, closed = 0;
                bool cancel = true;
                tabs.SelectedIndexChanged += (s, e) => switched++;
                tabs.ClosingPage += (c, e) => e.Cancel = cancel;
                tabs.ClosePage += c => closed++;
                SymbolTabPagesControl header = tabs.headerControl;
                Assert.NotNull(header.SymbolTab.GetImage(Color.White));

                Rectangle r = page2.GetRect;
                // Host.At builds the mouse arguments; a press near the left of page two's header
                // selects that page.
                header.SymbolManager.MouseDown(header.PaintDevice, Host.At(r.Left + 4, r.Top + 8));
                Assert.Same(two, tabs.SelectedControl);
                Assert.Equal(1, switched);

                // The close image sits at the right, inside the padding, so the point is 8 pixels
                // in from the padded right edge.
                MouseEventArgs close = Host.At(r.Right - page2.Padding.Padding.Right - 8, r.Top + 8);
                header.SymbolManager.MouseDown(header.PaintDevice, close);
                // Both pages are still there after the cancelled close.
                Assert.Equal(2, header.SymbolTab.Pages.Count);
                cancel = false;
                header.SymbolManager.MouseDown(header.PaintDevice, close);
                Assert.Equal(1, closed);
                // After the real close, the selection falls back to page one and page two's
                // content is removed.
                Assert.Same(one, tabs.SelectedControl);
                Assert.False(tabs.ContentControls.Contains(two));
            }
        }

        [Fact]
        public void ScrollerSliderFollowsTheDrag()
        {
            using (Host h = new Host())
            {
                SSymbolScroller scroller = new SSymbolScroller();
                h.SymbolManager.AddSymbol(scroller);
                // The scroller is sized after it is added, and it lays out its parts at 220×18.
                scroller.Resize(220, 18);
                h.Down(60, 9);
                h.Drag(90, 9);
                h.Drag(95, 9);
                h.Up(95, 9);
                // Only the slider follows the drag; the Down button stays at (2,2).
                Assert.Equal(new Point(85, 2), scroller.Slider.Location);
                Assert.Equal(new Point(2, 2), scroller.Down.Location);
            }
        }

        [Fact]
        public void ValueRangeKeepsLimitsAndStepsAndUndoesADrag()
        {
            // With Minimum 0 and four steps, values snap to multiples of 2.5, so 3.6 becomes 2.5.
            ValueMinMaxRange range = new ValueMinMaxRange { Maximum = 10, Steps = 4 };
            range.Value = 3.6;
            Assert.Equal(2.5, range.Value);
            // 40 percent of 0–10 is 4, which snaps to the nearer step, 5.
            range.Percent = 40;
            Assert.Equal(5, range.Value);
            // Raising Minimum to 6 lifts the value up to it; the steps then fall on 6, 7, 8, 9 and
            // 10.
            range.Minimum = 6;
            Assert.Equal(6, range.Value);
            // With the checks on, a value above Maximum throws instead of being clamped.
            range.CheckValidValues = true;
            Assert.Throws<OverflowException>(() => range.Value = 11);

            ActionManager actions = new ActionManager();
            bool ended = false;
            range.OnChange += t => ended |= t == ValueMinMaxRange.ChangeTypes.END;
            // 6 is marked as the start and 9.2 snaps to 9; AddValueAction records the change from
            // the mark and raises END, so Undo returns the value to 6.
            range.MarkValue();
            range.Value = 9.2;
            range.AddValueAction(actions);
            Assert.True(ended);
            Assert.Equal(9, range.Value);
            actions.Undo();
            Assert.Equal(6, range.Value);
        }
    }
}
