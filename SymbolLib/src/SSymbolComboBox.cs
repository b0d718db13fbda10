/*
 * Implements a drop-down selector as a symbol group with two named children, a text symbol
 * "TextBox" and a drop-down button "Button", plus a list of item symbols. A mouse-down on either
 * child opens a context menu or a ListItemsForm that lists the items' Text properties. Picking an
 * entry sets SelectedIndex, which goes through CheckSetSelectedIndex: it clamps the index, copies
 * the item's text into TextBox and raises SELECTED_INDEX_CHANGED. Msg exposes the selection, the
 * items and auto-size through message codes, and lays out the two children on RESIZE. Items stays
 * null until Create builds it or loading fills it, and TextBox and Button resolve by name to the
 * children Create adds.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using XmlClasses;
using Utilities;

namespace SymbolLib
{
    public class SSymbolComboBox : SSymbolGroup
    {
        //--------------------------------------------------
        // !!! MEMBER VARIABLES
        //--------------------------------------------------
        public List<SSymbol> Items = null;
        //--------------------------------------------------
        // !!! MEMBER PROPERTIES
        //--------------------------------------------------

        [XmlIgnore]
        public SSymbol SelectedItem
        {
            // Indexes Items directly, so it relies on _SelectedIndex staying in -1..Items.Count-1,
            // which CheckSetSelectedIndex enforces whenever the index is set.
            get
            {
                if (_SelectedIndex == -1)
                    return null;
                else
                    return Items[_SelectedIndex];
            }
            set
            {
                // A symbol not in Items makes IndexOf return -1, so assigning a foreign or null
                // symbol clears the selection and raises the change event if something was
                // selected.
                if (value != SelectedItem)
	                SelectedIndex = Items.IndexOf(value);
            }
        }

        /// <summary>
        /// -1 means no selection; any other value is an index into Items.
        /// </summary>
        int _SelectedIndex = -1;
        public int SelectedIndex
        {
            get{ return _SelectedIndex;}
            set
            {
                // Out-of-range values are not rejected. CheckSetSelectedIndex clamps them and
                // raises SELECTED_INDEX_CHANGED.
                if (value != _SelectedIndex)
	                CheckSetSelectedIndex(value, true);
            }
        }

        //--------------------------------------------------

        public void UpdateAutoSize()
        {
            // Does nothing while AutoSize is off, so the control keeps whatever size it was given.
            if (_AutoSize)
            {
                // The selection is dropped while Size is assigned and restored afterwards, so the
                // resize to MinimumSize is applied to an unselected symbol.
                bool selected = Selected;
                if (selected)
                    Selected = false;
                Size = MinimumSize;
                if (selected)
                    Selected = true;
            }
        }


        //--------------------------------------------------
        // !!! SERIALIZED MEMBER PROPERTIES
        //--------------------------------------------------
        [XmlIgnore]
        public bool ShowContextMenu = true;

        /// <summary>
        /// On by default; while on, RESIZE makes the button square and the box is sized to
        /// MinimumSize.
        /// </summary>
        bool _AutoSize = true;
        public bool AutoSize
        {
            get {return _AutoSize;}
            set 
            {
                // Only a real change does work: switching on resizes at once, and switching off
                // leaves the current size in place.
                if (value != _AutoSize)
                {
                    _AutoSize = value;
                    UpdateAutoSize();
                }
            }
        }

        //--------------------------------------------------
        // !!! MEMBER METHODS
        //--------------------------------------------------
        public void AddItem(SSymbol symbol)
        {
            // Align runs after every single add, whereas AddItems aligns once for a whole batch.
            Items.Add(symbol);
            Align();
        }

        public void AddItems(List<SSymbol> list)
        {
            foreach(SSymbol s in list)
                Items.Add(s);
            // An empty list changes nothing, so Align is skipped.
            if (list.Count > 0)
                Align();
        }

        /// <summary>
        /// A null symbol clears every item. Removing the selected item or clearing all unselects
        /// without an event, and removing an earlier item shifts the index down so it keeps
        /// pointing at the same item.
        /// </summary>
        public void RemoveItem(SSymbol symbol)
        {
            if (symbol == null || symbol == SelectedItem)
                CheckSetSelectedIndex(-1, false);
            // current is read after the possible unselect, so it is -1 when the selected item
            // itself is removed, and no shift follows.
            int current = _SelectedIndex;
            // deleted is the removed symbol's own Index property, read before Remove, not a
            // position looked up in Items.
            int deleted = (symbol != null) ? symbol.Index : -1;
            if (symbol != null)
                Items.Remove(symbol);
            else
                Items.Clear();
            // Example: with selection 3, removing a symbol whose Index is 1 leaves selection 2,
            // set without an event because the selected item is unchanged.
            if (current > deleted)
                CheckSetSelectedIndex(_SelectedIndex - 1, false);
            Align();
        }

        public void UpdateCurrentItem()
        {
            // The text shown is the selected item's Text property cast to string; with no
            // selection the text box is emptied.
            TextBox.Text = (_SelectedIndex != -1) ? (string)Items[_SelectedIndex].GetProperty(Resources.Strings.Text) : string.Empty;
            Invalidate();
        }

        /// <summary>
        /// This is the single place that sets the selection. -1 is accepted, and anything below -1
        /// or past the last item becomes 0 when items exist, or -1 when the list is empty. For
        /// example, with 3 items 7 becomes 0; with no items 7 becomes -1.
        /// </summary>
        public void CheckSetSelectedIndex(int selectedIndex, bool sendEvent)
        {
            int old = _SelectedIndex;
            if (selectedIndex < -1 || selectedIndex > (Items.Count - 1))
                selectedIndex = (Items.Count > 0) ? 0 : -1;
            // Nothing is updated or sent when the clamped index equals the current one.
            if (_SelectedIndex != selectedIndex)
            {
                _SelectedIndex = selectedIndex;
                UpdateCurrentItem();

                // The event parameter carries the old and the new index as a pair. RemoveItem
                // passes false, so its own adjustments stay silent.
                if (sendEvent)
                    CallMsgCallback(SMsg.SELECTED_INDEX_CHANGED, new SMsgTypeEx<int, int>(old, _SelectedIndex));
            }
        }

        //--------------------------------------------------

        [XmlIgnore]
        public SSymbolText TextBox
        {
            // Looked up by name on every access; the as cast yields null when no child of that
            // name and type exists, for example before Create has added it.
            get{ return GetNameSymbol("TextBox") as SSymbolText; }
        }

        [XmlIgnore]
        public SSymbolRectFrame Button
        {
            // Typed as SSymbolRectFrame; the child Create adds is the nested
            // SSymbolDropDownButton, which derives from it.
            get{ return GetNameSymbol("Button") as SSymbolRectFrame; }
        }

        //--------------------------------------------------
        public SSymbolComboBox()
        {
        }
       
        //--------------------------------------------------
        public int GetIndexFromItem(SSymbol item)
        {
            // Returns -1 when the symbol is not in Items.
            return Items.IndexOf(item);
        }

        //--------------------------------------------------

        void ShowControlItems(SMsgMouse msgMouse)
        {
            // With no items nothing is shown.
            if (Items.Count > 0)
            {
                // ShowContextMenu chooses between a ContextMenuStrip and a ListItemsForm; both are
                // placed at the box's bottom-left corner.
                if (ShowContextMenu)
                {
                    ContextMenuStrip mMain = new ContextMenuStrip();
                    for (int i = 0; i < Items.Count; ++i)
                    {
                        ToolStripMenuItem mItem = new ToolStripMenuItem();
                        // The current item is shown checked, and Tag keeps the item symbol itself
                        // so MenuItem_Click can find its index.
                        if (i == _SelectedIndex)
                            mItem.Checked = true;
                        mItem.Text = (string)Items[i].GetProperty(Resources.Strings.Text);
                        mItem.Image = (Image)Items[i].GetProperty(Resources.Strings.Image);
                        mItem.Tag = Items[i];
                        mMain.Items.Add(mItem);
                        mItem.Click += new EventHandler(MenuItem_Click);
                    }
                    Rectangle rect = GetRect;
                    // The bottom-left corner is converted from document to view coordinates, then
                    // to screen coordinates.
                    Point pt = new Point(rect.Left, rect.Bottom);
                    msgMouse.PaintDevice.DocToView(ref pt);
                    mMain.Show(msgMouse.PaintDevice.Control.PointToScreen(pt));
                    
                }
                else
                {
                    ListItemsForm form = new ListItemsForm();
                    // The handler is attached before the list is filled, so preselecting the
                    // current row fires ListBox_Click. That handler assigns the index already
                    // selected, which the SelectedIndex setter ignores.
                    form.listBox.SelectedIndexChanged += new EventHandler(ListBox_Click);
                    for (int i = 0; i < Items.Count; ++i)
                    {
                        form.listBox.Items.Add((string)Items[i].GetProperty(Resources.Strings.Text));
                        if (i == _SelectedIndex)
                            form.listBox.SelectedIndex = i;
                    }
                    form.UpdateSizeFromScreen();
                    Rectangle rect = GetRect;
                    Point pt = new Point(rect.Left, rect.Bottom);
                    msgMouse.PaintDevice.DocToView(ref pt);
                    Utilities.Forms.SetFormPositionFromCursor(form, msgMouse.PaintDevice.Control.PointToScreen(pt));
                    form.Show();
                }
            }
        }

        void MenuItem_Click( object sender, EventArgs e )
        {
            // Tag is the item symbol stored when the menu was built.
            SelectedIndex = GetIndexFromItem((sender as ToolStripMenuItem).Tag as SSymbol);
        }

        void ListBox_Click( object sender, EventArgs e )
        {
            // Rows were added in Items order, so the row index equals the item index.
            SelectedIndex = (sender as ListBox).SelectedIndex;
        }

        //--------------------------------------------------
        int MsgTextBox(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                // A property set on the text box is copied to every item as a new SMsgProperty
                // with User set to false, so the items take the same property value.
                case SMsg.SET_PROPERTY:
                    SMsgProperty dataProperty = (SMsgProperty)param;
                    SMsgProperty nPar = new SMsgProperty();
                    nPar.User = false;
                    nPar.Value = dataProperty.Value;
                    nPar.Name = dataProperty.Name;
                    foreach (SSymbol s in Items)
                        s.Msg(msg, nPar);
                    break;
                // Once the property change completes, the size is recomputed, because auto-size
                // depends on the items' minimum sizes.
                case SMsg.SET_PROPERTY_FINISH:
                    UpdateAutoSize();
                    break;
                case SMsg.MOUSE_DOWN:
                    ShowControlItems((SMsgMouse)param);
                    break;
            }

            // Every message, handled or not, is passed on to this combo box's own callback with
            // the original parameter.
            CallMsgCallback(msg, param);

            return 0;
        }

        /// <summary>
        /// Handles messages from the Button child; only MOUSE_DOWN opens the item list.
        /// </summary>
        int MsgButton(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    ShowControlItems((SMsgMouse)param);
                    break;
                default:
                    break;
            }
            CallMsgCallback(msg, param);
            return 0;
        }

        //--------------------------------------------------
        public override void Create(bool stream)
        {
            base.Create(stream);

            // stream is true while loading; in that case Items and the two children come from the
            // stored data, and only new symbols build them here.
            if (!stream)
            {
                Items = new List<SSymbol>();

                Size defSize = DefaultSize;
                SSymbolText nTextBox = new SSymbolText();
                // The child is added under the name the TextBox property looks up, then created.
                AddSymbol(nTextBox, "TextBox").Create(stream);
                nTextBox.PropBackColor = Color.Red;
                nTextBox.ShowGradient = true;
                nTextBox.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                nTextBox.PropTopLeftColor = Color.Gray;
                nTextBox.PropBottomRightColor = Color.Gray;
                nTextBox.PropBackColor = ControlPaint.Light(Color.LightGray);
                nTextBox.PropFrontColor = Color.DarkGray;
                nTextBox.TextFormat = new StringFormat();
                nTextBox.TextFormat.FormatFlags = StringFormatFlags.NoWrap;
                nTextBox.TextFormat.LineAlignment = StringAlignment.Center;
                // The text box takes the default width less 12 pixels, which leaves room for the
                // 12-pixel button placed right after it.
                nTextBox.ResizeTo(defSize.Width - 12, defSize.Height, false);

                SSymbolDropDownButton nButton = new SSymbolDropDownButton();
                AddSymbol(nButton, "Button").Create(stream);
                nButton.ShowGradient = true;
                nButton.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.Vertical;
                nButton.PropTopLeftColor = Color.Gray;
                nButton.PropBottomRightColor = Color.Gray;
                nButton.PropBackColor = ControlPaint.Light(Color.LightGray);
                nButton.PropFrontColor = Color.DarkGray;
                nButton.ResizeTo(12, defSize.Height, false);
                nButton.MoveTo(nTextBox.Size.Width, 0, false);
            }

            // Hooked on both paths, so a loaded combo box reacts to its children as a new one
            // does; both named children must exist by this point.
            TextBox.OnMsgCallback += new MsgCallback(MsgTextBox);
            Button.OnMsgCallback += new MsgCallback(MsgButton);
        }

        //--------------------------------------------------
        public override void Paint(PaintArgs e)
        {
            base.Paint(e);
        }


        //--------------------------------------------------
        public override int Msg(int msg, object param)
        {
            // result stays 0 for most handled messages; only MINIMUM_SIZE and DEFAULT_SIZE return
            // 1.
            int result = 0;

            switch (msg)
            {
                case SMsg.GET_SELECTED_INDEX:
                    // GET messages fill the Value of the container object the caller passes in.
                    SMsgType<int> dataGetSelIndex = (SMsgType<int>)param;
                    dataGetSelIndex.Value = SelectedIndex;
                    break;

                case SMsg.SET_SELECTED_INDEX:
                    // Goes through the property setter, so clamping and the change event apply.
                    SelectedIndex = (int)param;
                    break;

                case SMsg.GET_SELECTED_ITEM:
                    SMsgType<SSymbol> dataGetSelItem = (SMsgType<SSymbol>)param;
                    dataGetSelItem.Value = SelectedItem;
                    break;

                case SMsg.SET_SELECTED_ITEM:
                    SelectedItem = (SSymbol)param;
                    break;

                case SMsg.GET_ITEM_COUNT:
                    SMsgType<int> dataGetItemCount = (SMsgType<int>)param;
                    dataGetItemCount.Value = Items.Count;
                    break;

                case SMsg.ADD_ITEM:
                    AddItem((SSymbol)param);
                    break;

                case SMsg.ADD_ITEMS:
                    AddItems(((SMsgTypeList<SSymbol>)param).List);
                    break;

                case SMsg.REMOVE_ITEM:
                    // The as cast turns a parameter that is not a symbol into null, and RemoveItem
                    // treats null as clear all.
                    RemoveItem(param as SSymbol);
                    break;

                case SMsg.GET_AUTO_SIZE:
                    SMsgType<bool> dataGetAutoSize = (SMsgType<bool>)param;
                    dataGetAutoSize.Value = AutoSize;
                    break;

	            case SMsg.SET_AUTO_SIZE:
                    AutoSize = (bool)param;
                    break;

                case SMsg.ALIGN:
                    UpdateAutoSize();
                    break;

                case SMsg.MINIMUM_SIZE:
                    // Starts from the text box's own minimum size.
                    Size tboxMinSize = TextBox.MinimumSize;
                    if (AutoSize)
                    {
                        // An empty text box falls back to the default height.
                        if (string.IsNullOrEmpty(TextBox.Text))
                            tboxMinSize.Height = DefaultSize.Height;
                        int width = 0;
                        // Width is the widest item's minimum width, with a floor of 1 when there
                        // are no items or all report 0.
                        foreach (SSymbol item in Items)
                        {
                            Size newSize = item.MinimumSize;
                            if (newSize.Width > width)
                                width = newSize.Width;
                        }
                        tboxMinSize.Width = width;
                        if (tboxMinSize.Width == 0)
                            tboxMinSize.Width = 1;
                    }
                    else
                        tboxMinSize.Width = 1;

                    // The height is added to the width to make room for a square button. Example:
                    // a widest item of 50 at height 16 gives 66 x 16.
                    tboxMinSize.Width += tboxMinSize.Height;
                    SMsgSize getSize = (SMsgSize)param;
                    getSize.Size = tboxMinSize;
                    result = 1;
                    break;

                case SMsg.DEFAULT_SIZE:
                    SMsgSize getSizeNew = (SMsgSize)param;
                    // New combo boxes default to 72 x 16.
                    getSizeNew.Size = new Size(72, 16);
                    result = 1;
                    break;

                case SMsg.RESIZE:
                    // param is a size delta; the new bounds are the current rect grown by it.
                    Size refSize = (Size)param;
                    Rectangle rect = GetRect;
                    rect.Width += refSize.Width;
                    rect.Height += refSize.Height;
                    Size size = rect.Size;
                    // With AutoSize the button is a square as tall as the box; otherwise it keeps
                    // its width. Example: a 72 x 16 rect grown by (10, 4) gives 82 x 20, so an
                    // auto-size button is 20 x 20 at the right edge and the text box gets 62.
                    int buttonsize = AutoSize ? size.Height : Button.Size.Width;
                    Button.ResizeTo(buttonsize, size.Height, false);
                    Button.MoveTo(rect.Right - buttonsize, rect.Top, false);
                    int textWidth = size.Width - buttonsize;
                    // A box narrower than the button still leaves the text box 1 pixel wide.
                    if (textWidth <= 0)
                        textWidth = 1;
                    TextBox.ResizeTo(textWidth, size.Height, false);
                    break;

                case SMsg.KEY_DOWN:
                // Arrow keys step the selection only while this symbol is selected, with no wrap
                // at either end, and each step raises SELECTED_INDEX_CHANGED. KeyData includes
                // modifiers, so a key such as Shift+Up is not matched.
                if (Selected)
                {
                    SMsgKey key = (SMsgKey)param;
                    switch (key.KeyEventArgs.KeyData)
                    {
                        case Keys.Up:
                            // With no selection, Up does nothing and Down selects item 0.
                            if (_SelectedIndex > 0)
                                SelectedIndex--;
                            break;
                        case Keys.Down:
                            if (_SelectedIndex < (Items.Count - 1))
                                SelectedIndex++;
                            break;
                    }
                }
                break;

                case SMsg.GET_PROPERTYBAG:
                    // The base fills the bag first; Button and Text are then added as nested bags
                    // whose contents come from GET_PROPERTY.
                    base.Msg(msg, param);
                    SMsgType<ExpandablePropertyBag> dataToStr = (SMsgType<ExpandablePropertyBag>)param;
                    dataToStr.Value.Properties.Add(new PropBag.PropertySpec("Button", typeof(ExpandablePropertyBag)));
                    dataToStr.Value.Properties.Add(new PropBag.PropertySpec("Text", typeof(ExpandablePropertyBag)));
                    break;

                case SMsg.GET_PROPERTY:
                    SMsgProperty data = (SMsgProperty)param;
                    if (data.Name == "Button")
                        data.Value = Button.GetPropertyBag();
                    else if (data.Name == "Text")
                    {
                        ExpandablePropertyBag bag = TextBox.GetPropertyBag();
                        // The Text entry is removed from the nested bag because the text shown
                        // always comes from the selected item.
                        bag.Remove(Resources.Strings.Text);
                        data.Value = bag;
                    }
                    break;

                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }

        /// <summary>
        /// The combo box's button child: a rectangle frame with a small down-pointing chevron drawn
        /// at its centre.
        /// </summary>
        public class SSymbolDropDownButton : SSymbolRectFrame
        {
		    public SSymbolDropDownButton() : base()
		    {
		    }

		    public override void Paint( PaintArgs e )
		    {
			    base.Paint( e );

                // top and right give the centre point. The two lines meet one pixel below it and
                // reach three pixels to each side, one pixel above it. Example: a rect at left 60,
                // top 0, 12 x 16 has its centre at (66, 8), giving lines from (66, 9) to (63, 7)
                // and to (69, 7).
                int top = Rect.Rectangle.Top + (Rect.Rectangle.Height >> 1);
                int right = Rect.Rectangle.Left + (Rect.Rectangle.Width >> 1);
                e.Graphics.DrawLine(Pens.Black, right, top + 1, right - 3, top - 1);
                e.Graphics.DrawLine(Pens.Black, right, top + 1, right + 3, top - 1);
		    }
	    };
    }
}
