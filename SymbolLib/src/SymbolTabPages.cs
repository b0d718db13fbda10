/*
 * Builds a tab strip out of symbols: SSymbolTabPages is a group whose children are page symbols
 * plus an optional Scroller button at the right. Two orders coexist: the child List order decides
 * which page is selected (the entry just before Scroller, or the last one), while page X positions
 * decide the left-to-right order that ALIGN lays out. Pages report presses and close requests
 * through OnMsgCallback to PageEntryCallback, which selects or removes them, and the Scroller
 * opens a menu of all pages. Several Paint methods change a property, call the base painter and
 * then restore it, so anything changed there must be put back.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Windows.Forms;
using XmlClasses;
using SymbolLib.Resources;
using System.Drawing.Drawing2D;
using SymbolLib.Properties;

namespace SymbolLib
{
    /// <summary>
    /// Small button at the right end of the tab strip; SSymbolTabPages hooks its presses to show a
    /// menu of all pages.
    /// </summary>
    public class SSymbolTabPageScroller : SSymbolRectFrame
    {
        public SSymbolTabPageScroller()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            // Defaults are set only when not created from a stream, so deserialized settings are
            // kept; the other Create methods follow the same rule.
            if (!stream)
            {
                PropTopLeftColor = Color.Empty;
                PropBottomRightColor = Color.Empty;
                PropBackColor = SystemColors.Control;
                PropFrontColor = PropBackColor;
                GradientMode = LinearGradientMode.Vertical;
                ShowGradient = true;
            }
        }

        public override void Paint(PaintArgs e)
        {
            // Hover is shown by giving the frame gray outline colors for this paint only; they are
            // reset to empty at the end.
            bool isMouseOver = IsMouseOver;
            if (isMouseOver)
            {
                PropTopLeftColor = Color.Gray;
                PropBottomRightColor = Color.Gray;
            }

            base.Paint(e);

            Rectangle rcClient = GetRect;
            rcClient.Inflate(-1, -2);

            // plus is true when the parent's List rectangle ends left of the parent's right edge,
            // and it picks which of the two resource images is drawn, centered on the bottom of
            // the inset client area.
            Rectangle rcPages = Parent.List.GetRect;
            bool plus = rcPages.Right < Parent.GetRect.Right;
            Image image = plus ? Properties.Resources.selectedImage : Properties.Resources.selectedExImage;
            Size size = image.Size;
            Rectangle r = new Rectangle(SSymbolRect.GetPoint(ContentAlignment.BottomCenter, rcClient, size), size);
            e.Graphics.DrawImageUnscaledAndClipped(image, r);

            if (isMouseOver)
            {
                PropTopLeftColor = Color.Empty;
                PropBottomRightColor = Color.Empty;
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                case SMsg.DEFAULT_SIZE:
                    {
                        SMsgSize p = (SMsgSize)param;
                        // Fixed 13 by 12 size; the ALIGN handler of SSymbolTabPages uses this
                        // width but sets its own height.
                        p.Size.Width = 13;
                        p.Size.Height = 12;
                        result = 1;
                        break;
                    }
                // Returning 1 for SMsg.MOUSE_OVER_ENTER and SMsg.MOUSE_OVER_RELEASE stops the base
                // handling for these messages. The same applies in SSymbolTabPage.
                case SMsg.MOUSE_OVER_ENTER:
                case SMsg.MOUSE_OVER_RELEASE:
                    result = 1;
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }

    }


    /// <summary>
    /// Text tab whose selected state comes from the owning SSymbolTabPages.
    /// </summary>
    public class SSymbolTabPage : SSymbolText
    {
        /// <summary>
        /// Null when the parent is not an SSymbolTabPages; the page then never reports itself
        /// selected and text changes trigger no layout.
        /// </summary>
        SSymbolTabPages TabPages { get { return Parent as SSymbolTabPages; } }

        public SSymbolTabPage()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                PropBackColor = Color.White;
                PropFrontColor = XmlColor.ChangeColorBrightness(PropBackColor, -0.35f);
                ShowGradient = true;
                GradientMode = LinearGradientMode.Vertical;
                Padding.Padding.All = 3;
                Font = new XmlFont(new Font("Microsoft Sans Serif", 10.5f, GraphicsUnit.Pixel));
            }
        }

        public override void Paint(PaintArgs e)
        {
            bool selected = Selected;
            bool isMouseOver = IsMouseOver;

            // Saved so the HotTrack color set for hover is undone at the end of Paint.
            Color bkColor = PropFontColor;
            bool gradient = ShowGradient;
            if (isMouseOver)
            {
                PropFontColor = SystemColors.HotTrack;
            }
            // A selected tab is painted flat; the gradient flag is restored right after the
            // background and text are drawn.
            if (selected)
            {
                ShowGradient = false;
            }
            PaintBackground(e);
            DrawTextString(e);
            if (selected)
            {
                ShowGradient = gradient;
            }

            if (ThickOutline > 0)
            {
                // The left, top and right edges stop one pixel short of the top corners, which
                // cuts them off; a selected tab's edge color is darkened strongly (brightness
                // -0.9).
                Color clrTop = selected ? XmlColor.ChangeColorBrightness(PropTopLeftColor, -0.9f) : PropTopLeftColor;
                using (Pen pen = new Pen(clrTop))
                {
                    e.Graphics.DrawLine(pen, Rect.Rectangle.Left, Rect.Rectangle.Bottom, Rect.Rectangle.Left, Rect.Rectangle.Top + 1);
                    e.Graphics.DrawLine(pen, Rect.Rectangle.Left + 1, Rect.Rectangle.Top, Rect.Rectangle.Right - 1, Rect.Rectangle.Top);
                    e.Graphics.DrawLine(pen, Rect.Rectangle.Right, Rect.Rectangle.Top + 1, Rect.Rectangle.Right, Rect.Rectangle.Bottom);
                }

                // Only unselected tabs get a bottom line, so the selected tab looks open toward
                // the area below.
                if (!selected)
                    using (Pen pen = new Pen(PropBottomRightColor))
                        e.Graphics.DrawLine(pen, Rect.Rectangle.Left, Rect.Rectangle.Bottom - 1, Rect.Rectangle.Right, Rect.Rectangle.Bottom - 1);

            }
            if (isMouseOver)
            {
                PropFontColor = bkColor;
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                case SMsg.MOUSE_OVER_ENTER:
                case SMsg.MOUSE_OVER_RELEASE:
                    result = 1;
                    break;
                case SMsg.SET_PROPERTY_FINISH:
                    {
                        base.Msg(msg, param);

                        SMsgProperty m = (SMsgProperty)param;
                        // Tab width follows the text, so a text change re-runs the layout of the
                        // strip.
                        if (m.Name == Strings.Text && TabPages != null)
                        {
                            TabPages.Align();
                            break;
                        }
                    }
                    break;
                case SMsg.ISSELECT:
                    // Selection is decided by the owner's SelectedPage, not stored on the page.
                    result = TabPages != null && TabPages.SelectedPage == this ? 1 : 0;
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Tab with an optional icon on the left and a close button on the right.
    /// </summary>
    public class SSymbolTabPageImageClose : SSymbolTabPage
    {
        public XmlImage Image;
        public XmlImage CloseImage;
        /// <summary>
        /// Not serialized; while true, an unselected page's icon is drawn faded.
        /// </summary>
        [XmlIgnore]
        public bool HideUnselectedImage = true;

        public SSymbolTabPageImageClose()
        {
        }

        public void SetImage(Image image)
        {
            Image = new XmlImage(image);
        }
        public void SetCloseImage(Image image)
        {
            CloseImage = new XmlImage(image);
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                Padding.Padding.Left = 6;
                SetCloseImage(GenerateGraphic.CreateCloseButton(16, false));
            }
        }

        public override void Paint(PaintArgs e)
        {
            bool selected = Selected;

            // Padding is widened for the base paint so its text avoids the icon (width plus a 5 px
            // gap) and the close button, then narrowed back below. With a 16 px icon and left
            // padding 6, the text starts at 27 while the icon is drawn at 6.
            int width = Image == null ? 0 : Image.Image.Width + 5;
            Padding.Padding.Left += width;

            int widthClose = CloseImage == null ? 0 : CloseImage.Image.Width;
            Padding.Padding.Right += widthClose;

            Color oldColor = PropFontColor;
            // Unselected tabs get lighter text (brightness +0.3) for this paint only.
            if (!selected)
            {
                PropFontColor = XmlColor.ChangeColorBrightness(PropFontColor, 0.3f);
            }
            base.Paint(e);
            if (!selected)
            {
                PropFontColor = oldColor;
            }


            Padding.Padding.Left -= width;
            Padding.Padding.Right -= widthClose;

            Rectangle rcClient = GetRect;

            if (Image != null)
            {
                int x = rcClient.Left + Padding.Padding.Left;
                int y = rcClient.Top + Padding.Padding.Top;
                Rectangle dest = Rectangle.FromLTRB(x, y, x + Image.Image.Width, y + Image.Image.Height);
                if (selected || !HideUnselectedImage)
                    e.Graphics.DrawImage(Image.Image, dest);
                else
                {
                    // An identity color matrix with alpha scaled to 0.3 draws the icon at 30%
                    // opacity.
                    ImageAttributes attributes = new ImageAttributes();
                    ColorMatrix matrix = new ColorMatrix();
                    matrix.Matrix33 = 0.3f;
                    attributes.SetColorMatrix(matrix);

                    e.Graphics.DrawImage(Image.Image, dest, 0, 0, dest.Width, dest.Height, GraphicsUnit.Pixel, attributes);
                }
            }

            if (CloseImage != null)
            {
                // Drawn flush with the right edge of the rectangle, at the top padding.
                e.Graphics.DrawImage(CloseImage.Image, rcClient.Right - widthClose, rcClient.Top + Padding.Padding.Top, CloseImage.Image.Width, CloseImage.Image.Height);
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                case SMsg.DEFAULT_SIZE:
                    {
                        base.Msg(msg, param);

                        // Adds the same widths that Paint reserves in the padding, so ALIGN gives
                        // the tab room for the icon and the close button.
                        SMsgSize p = (SMsgSize)param;
                        if (Image != null)
                        {
                            p.Size.Width += Image.Image.Width + 5;
                        }
                        if (CloseImage != null)
                        {
                            p.Size.Width += CloseImage.Image.Width;
                        }
                        result = 1;
                        break;
                    }
                case SMsg.MOUSE_DOWN:
                    {
                        bool calldefault = true;

                        SMsgMouse wm = (SMsgMouse)param;

                        if (CloseImage != null && wm.Button == MouseButtons.Left)
                        {
                            Rectangle r = GetRect;
                            // Hit test in symbol-relative coordinates: a band as wide as the close
                            // image ending at the right padding, running down from the top
                            // padding.
                            int x = r.Width - CloseImage.Image.Width - Padding.Padding.Right;
                            Rectangle rcClose = Rectangle.FromLTRB(x, Padding.Padding.Top, x + CloseImage.Image.Width, Padding.Padding.Top + r.Height);
                            if (rcClose.Contains(wm.RelativePoint))
                            {
                                // SMsg.USER_CLOSE is the close request that the owning
                                // SSymbolTabPages handles in PageEntryCallback. The press is not
                                // passed on, so clicking close does not also select the tab.
                                CallMsgCallback(SMsg.USER_CLOSE, param);
                                calldefault = false;
                            }
                        }

                        if (calldefault)
                        {
                            result = base.Msg(msg, param);
                        }

                    }
                    break;
                case SMsg.GET_PROPERTY:
                    {
                        base.Msg(msg, param);

                        SMsgProperty m = (SMsgProperty)param;
                        // Lets the Scroller menu show the page icon; null when the page has none.
                        if (m.Name == Strings.Image)
                        {
                            m.Value = Image == null ? null : Image.Image;
                        }
                        break;
                    }
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }

    /// <summary>
    /// Tab strip container that owns selection, the page list and layout.
    /// </summary>
    public class SSymbolTabPages : SSymbolGroupRectRegion
    {
        public XmlColor OutlineColor;
        public TabAlignment Alignment = TabAlignment.Top;

        /// <summary>
        /// Raised before a page is removed; setting Cancel on the args keeps the page.
        /// </summary>
        [XmlIgnore]
        public Events.Action<SSymbol, FormClosingEventArgs> ClosingPage;
        /// <summary>
        /// Raised after the page has been removed from the strip.
        /// </summary>
        [XmlIgnore]
        public Action<SSymbol> ClosePage;
        /// <summary>
        /// Raised with the newly selected page whenever the selection changes.
        /// </summary>
        [XmlIgnore]
        public Action<SSymbol> SelectedChange;

        /// <summary>
        /// Found by name, so the button must be added under "Scroller", as ShowScroller does.
        /// </summary>
        SSymbol Scroller { get { return GetNameSymbol("Scroller"); } }
        [XmlIgnore]
        public SSymbol SelectedPage
        {
            get
            {
                // Scroller, when present, is expected last, so the selected page is the one before
                // it: List [A, B, Scroller] gives B, and [Scroller] alone gives null.
                int offset = Scroller == null ? 1 : 2;
                if (List.Count <= offset - 1)
                    return null;
                return List[List.Count - offset];
            }
            set
            {
                // Nothing happens when the page is already selected or ChangeIndex fails;
                // afterwards Scroller is moved the same way so the page stays just before it, as
                // the getter requires.
                if (SelectedPage != value && ChangeIndex(value, true))
                {
                    SSymbol s = Scroller;
                    if (s != null)
                        ChangeIndex(s, true);
                    Invalidate();
                    CallSelectedChange(value);
                }
            }
        }
        public SSymbolList Pages
        {
            get
            {
                // A fresh copy, so callers can sort or change it without touching the child list.
                SSymbolList l = new SSymbolList();
                l.AddRange(List);
                l.Remove(Scroller);
                return l;
            }
        }

        void CallSelectedChange(SSymbol symbol)
        {
            if (SelectedChange != null)
                SelectedChange(symbol);
        }

        #region SCreate& reg
        public SSymbolTabPages()
        {
        }

        public void ShowScroller(bool show)
        {
            // Creates the button on demand and hooks its presses to ScrollerEntryCallback; hiding
            // removes it.
            SSymbol s = Scroller;
            if (show)
            {
                if (s == null)
                {
                    s = new SSymbolTabPageScroller();
                    AddSymbol(s, "Scroller").Create(false);
                    s.OnMsgCallback += ScrollerEntryCallback;
                }
            }
            else
            {
                if (s != null)
                {
                    RemoveSymbol(s);
                }
            }
        }

        public void SelectAndMoveToLeft(SSymbol pageSymbol)
        {
            // An X of -1 sorts ahead of pages placed at 0 or to its right, so after Align this
            // page becomes the first tab.
            pageSymbol.MoveTo(-1, 0, false);
            SelectedPage = pageSymbol;
            Align();
        }

        void MenuItem_Click(object sender, EventArgs e)
        {
            SelectAndMoveToLeft(((ToolStripMenuItem)sender).Tag as SSymbol);
        }

        int ScrollerEntryCallback(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    {
                        SMsgMouse e = (SMsgMouse)param;
                        if (e.Button == MouseButtons.Left)
                        {

                            // A new menu is built on every left press, listing pages in visual
                            // order with the selected one checked; Tag carries the page to
                            // MenuItem_Click.
                            ContextMenuStrip menu = new ContextMenuStrip();
                            foreach (SSymbol symb in GetSortList())
                            {
                                ToolStripMenuItem menuItem = new ToolStripMenuItem();
                                menuItem.Checked = symb.Selected;
                                menuItem.Text = (string)symb.GetProperty(Strings.Text);
                                menuItem.Image = (Image)symb.GetProperty(Strings.Image);
                                menuItem.Tag = symb;
                                menu.Items.Add(menuItem);

                                menuItem.Click += MenuItem_Click;
                            }
                            // The menu opens below the button's bottom-left corner, converted from
                            // document to control coordinates and then to screen coordinates.
                            Rectangle r = sender.GetRect;
                            Point pt = new Point(r.Left, r.Bottom);
                            e.PaintDevice.DocToView(ref pt);
                            menu.Show(e.PaintDevice.Control.PointToScreen(pt));
                        }
                    }
                    break;
            }
            return 0;
        }

        int PageEntryCallback(SSymbol sender, int msg, object param)
        {
            switch (msg)
            {
                case SMsg.MOUSE_DOWN:
                    {
                        SMsgMouse m = (SMsgMouse)param;
                        if (m.Button == MouseButtons.Left)
                        {
                            // A left press on a page selects it; the setter ignores a page that is
                            // already selected.
                            SelectedPage = sender;
                        }
                    }
                    break;
                case SMsg.USER_CLOSE:
                    {
                        RemovePage(sender);
                    }
                    break;


            }
            return 0;
        }

        public SSymbol AddPage(SSymbol symbol, bool select)
        {
            AddSymbol(symbol);

            // The extreme X puts a selected page first and any other page last in GetSortList
            // order until Align assigns real positions.
            symbol.MoveTo(select ? -0xFFFFFF : 0xFFFFFF, 0, false);

            SSymbol s = Scroller;
            // For a selected page only Scroller is reordered, leaving the new page just before it,
            // which is where SelectedPage looks.
            if (select)
            {
                if (s != null)
                    ChangeIndex(s, true);
            }
            else
            {
                ChangeIndex(symbol, false);
            }

            // Scroller appears once any page exists; RemovePage removes it again when the last
            // page goes.
            ShowScroller(true);

            Align();
            // Hooked after layout; the change event fires only if the new page ended up selected.
            symbol.OnMsgCallback += PageEntryCallback;
            if (symbol == SelectedPage)
                CallSelectedChange(symbol);

            return symbol;
        }

        public void RemovePage(SSymbol symbol)
        {
            if (List.IndexOf(symbol) != -1)
            {
                // Checked before removal, because afterwards SelectedPage already names another
                // page.
                bool selChange = symbol == SelectedPage;

                bool cancel = false;
                if (ClosingPage != null)
                {
                    // Cancel starts false; a ClosingPage handler can set it to keep the page.
                    FormClosingEventArgs e = new FormClosingEventArgs(CloseReason.UserClosing, cancel);
                    ClosingPage(symbol, e);
                    cancel = e.Cancel;
                }

                if (!cancel)
                {
                    RemoveSymbol(symbol);

                    if (ClosePage != null)
                        ClosePage(symbol);

                    // Counts the pages left, not counting Scroller; with none left the Scroller is
                    // removed too, so the strip is empty and SelectedPage is null.
                    int listCount = List.Count - (Scroller == null ? 0 : 1);
                    if (listCount == 0)
                    {
                        RemoveSymbol(Scroller);
                        Invalidate();
                    }
                    else
                    {
                        // Reports whichever page now sits in the selected position, then closes
                        // the gap left by the removed tab.
                        if (selChange)
                        {
                            CallSelectedChange(SelectedPage);
                        }
                        Align();
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Visual order: pages sorted by X, independent of the child order that encodes selection.
        /// </summary>
        SSymbolList GetSortList()
        {
            SSymbolList l = Pages;
            l.Sort(delegate (SSymbol l2, SSymbol r)
            {
                Point lv = l2.Location;
                return lv.X.CompareTo(r.Location.X);
            }
           );
            return l;
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
            if (!stream)
            {
                OutlineColor = new XmlColor(SystemColors.ControlDark);
            }
        }

        public override void Paint(PaintArgs e)
        {
            // Drawn before base.Paint, so anything the base paints covers this bottom line where
            // they overlap.
            using (Pen pen = new Pen(OutlineColor.Color))
                e.Graphics.DrawLine(pen, Rect.Rectangle.Left, Rect.Rectangle.Bottom - 1, Rect.Rectangle.Right, Rect.Rectangle.Bottom - 1);

            base.Paint(e);
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                // Layout is redone on every PAINT message, so changes to text or size take effect
                // without an explicit Align call. Nothing in this library sends PAINT.
                case SMsg.PAINT:
                    result = base.Msg(msg, param);
                    Align();

                    break;
                case SMsg.ALIGN:
                    {
                        // Lays pages side by side from r.Left in X order, each at its default
                        // width and the full strip height; widths 60 and 45 put them at r.Left and
                        // r.Left + 60.
                        int left = 0;

                        Rectangle r = GetRect;

                        foreach (SSymbol s in GetSortList())
                        {
                            Size size = s.DefaultSize;
                            s.ResizeTo(size.Width, r.Height, false);
                            s.MoveTo(r.Left + left, r.Top, false);
                            left += s.Size.Width;
                        }

                        SSymbol s1 = Scroller;
                        if (s1 != null)
                        {
                            // Scroller sits 1 px from the right edge and 2 px in from top and
                            // bottom; with its 13 px default width it starts at r.Right - 14.
                            Size size = s1.DefaultSize;
                            s1.ResizeTo(size.Width, r.Height - 4, false);
                            s1.MoveTo(r.Right - size.Width - 1, r.Top + 2, false);
                        }
                        Invalidate();
                    }
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }



}
