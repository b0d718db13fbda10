/*
 * A WinForms panel that hosts a symbol manager. The constructor creates a paint device bound to
 * the panel and registers it with a new manager. OnPaint copies the scroll offsets to the device,
 * prepares the Graphics and asks the manager to paint. Mouse down, move, up and leave events are
 * forwarded to the manager together with that device. SymbolTabPagesControl adds a single
 * tab-pages symbol to that manager and resizes it to the panel on each resize.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using BaseLib;
using System.Drawing;
using SymbolLib.Resources;
using SymbolLib.Actions;

namespace SymbolLib
{
    [DesignerCategory("")] // remove the crossed out mouse icon.
    public class SymbolPanel : Panel
    {
        public SPaintDevice PaintDevice;
        public SSymbolManager SymbolManager;

        public SymbolPanel()
        {
            // UserPaint with all painting in WM_PAINT and double buffering means OnPaint alone
            // draws the panel through an off-screen buffer.
            SetStyle(ControlStyles.UserPaint |
                     ControlStyles.AllPaintingInWmPaint |
                     ControlStyles.OptimizedDoubleBuffer, true);

            PaintDevice = new SPaintDevice(this);
            SymbolManager = new SSymbolManager();
            SymbolManager.AddDevice(PaintDevice);
        }

        protected virtual void PaintBackground(PaintEventArgs e)
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The hook does nothing by default and runs before ViewToDoc changes the Graphics.
            PaintBackground(e);
            
            // AutoScrollPosition is negative when scrolled, and it is only copied while that bar
            // shows; once an auto-scrolled panel hides the bar, the offset returns to zero. A
            // panel scrolled from outside keeps the offset it was given.
            if (HorizontalScroll.Visible)
            {
                PaintDevice.ScrollPosX = AutoScrollPosition.X;
            }
            else if (!AutoScrollMinSize.IsEmpty)
            {
                PaintDevice.ScrollPosX = 0;
            }
            if (VerticalScroll.Visible)
            {
                PaintDevice.ScrollPosY = AutoScrollPosition.Y;
            }
            else if (!AutoScrollMinSize.IsEmpty)
            {
                PaintDevice.ScrollPosY = 0;
            }
            // The device prepares e.Graphics before the manager paints; the clip rectangle is
            // passed on unchanged.
            PaintDevice.ViewToDoc(e.Graphics);
            SymbolManager.Paint(new PaintArgs(e.Graphics, e.ClipRectangle, PaintDevice));
        }

        protected virtual SSymbol OnSetMouseDown(MouseEventArgs e)
        {
            // The hit symbol returned here is ignored by OnMouseDown; it is returned for derived
            // panels that override this hook.
            return SymbolManager.MouseDown(PaintDevice, e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            OnSetMouseDown(e);
        }


        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SymbolManager.MouseMove(PaintDevice, e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            SymbolManager.MouseUp(PaintDevice, e);
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // Wheel events are not forwarded to the manager.
            base.OnMouseWheel(e);
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            SymbolManager.MouseLeave(PaintDevice);
        }
    }

    //------------------------------------------
    public class SymbolTabPagesControl : SymbolPanel
    {
        public SSymbolTabPages SymbolTab;

        public SymbolTabPagesControl()
        {
            SymbolTab = new SSymbolTabPages();
            SymbolTab.Create(false); // do not create from a stream
            SymbolManager.AddSymbol(SymbolTab);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // SymbolTab is still null while the base constructor runs, so a resize raised before
            // this class's constructor body is ignored.
            if (SymbolTab != null)
            {
                // The tab symbol is sized to the panel's full Width and Height and repainted.
                SymbolTab.ResizeTo(Width, Height, true);
            }
        }
    }
}
