/*
 * Makes a text symbol act as a push button through its message handler. A left press sets
 * MouseDown and repaints, and moves repaint while the button is pressed. A release inside the
 * symbol's rectangle sends BUTTON to the symbol itself before repainting. Painting lightens the
 * colours while the button is hovered or pressed, draws through the text symbol, then puts the
 * saved colours back, so the stored colours end up unchanged.
 */
using System;
using System.ComponentModel.Design;
using XmlClasses;
using System.Drawing;
using System.Windows.Forms;

namespace SymbolLib
{
/// <summary>
/// Push button: it lightens while hovered or pressed and sends BUTTON when the left button is
/// released over it.
/// </summary>
public class SSymbolButton : SSymbolText
{
    /// <summary>
    /// Set only by a left press on an enabled button. It stops a second press from restarting the
    /// state, and it gates the move and release handling.
    /// </summary>
    protected bool MouseDown;

    public SSymbolButton()
    {
    }

    // set default values in constructor, use only once: Create
    public override void Create(bool stream)
    {
        base.Create(stream);
        if (!stream)
        {
            // Only newly created symbols get these defaults; a streamed symbol keeps the values it
            // loaded.
            TextAlign = ContentAlignment.MiddleCenter;
            PropTopLeftColor = Color.Black;
            PropBottomRightColor = Color.Black;
        }
    }

    protected void DrawButton(PaintArgs e)
    {
        Color backColor = PropBackColor;
        Color frontColor = PropFrontColor;
        Color topLeftColor = PropTopLeftColor;
        Color bottonRightColor = PropBottomRightColor;
        bool mouseOver = IsMouseOver;
        bool enabled = Enabled;
        if (enabled)
        {
            // Hovering or pressing lightens the fill colours, but Color.Empty is skipped so an
            // unset colour stays unset. The border colours are lightened further only when the
            // button is pressed while the pointer is still over it.
            if (MouseDown || mouseOver)
            {
                if (PropBackColor != Color.Empty)
                    PropBackColor = ControlPaint.Light(PropBackColor);
                if (PropFrontColor != Color.Empty)
                    PropFrontColor = ControlPaint.Light(PropFrontColor);
                if (MouseDown && mouseOver)
                {
                    PropTopLeftColor = ControlPaint.LightLight(PropTopLeftColor);
                    PropBottomRightColor = ControlPaint.LightLight(PropBottomRightColor);
                }
            }
        }
        // Paint with the altered colours, then restore the saved copies. The restore tests the
        // same conditions, so it undoes exactly the case that changed them.
        base.Paint(e);
        if (enabled)
        {
            if (MouseDown || mouseOver)
            {
                PropBackColor = backColor;
                PropFrontColor = frontColor;
                PropTopLeftColor = topLeftColor;
                PropBottomRightColor = bottonRightColor;
            }
        }
    }

    public override void Paint(PaintArgs e)
    {
        DrawButton(e);
    }

    public override int Msg(int msg, object param)
    {
        int ret = 0;
        switch (msg)
        {
            case SMsg.MOUSE_DOWN:
                {
                    SMsgMouse m = (SMsgMouse)param;
                    if (Enabled && m.Button == MouseButtons.Left && !MouseDown)
                    {
                        MouseDown = true;
                        Invalidate();
                    }
                }
                break;
            case SMsg.MOUSE_MOVE:
                {
                    if (MouseDown)
                    {
                        Invalidate();
                    }
                }
                break;
            case SMsg.MOUSE_UP:
                {
                    if (MouseDown)
                    {
                        MouseDown = false;
                        SMsgMouse m = (SMsgMouse)param;
                        // The release only counts when it lands inside the symbol. BUTTON goes
                        // back through this Msg, falls to the default case and so reaches the base
                        // handler.
                        if (Rect.Rectangle.Contains(m.AbsolutePoint))
                            Msg(SMsg.BUTTON, param);
                        Invalidate();
                    }
                }
                break;

            // Drag messages are passed on, but they are always reported as handled with 1,
            // whatever the base returns.
            case SMsg.DRAG_ENTER:
            case SMsg.DRAG_DROP:
                base.Msg(msg, param);
                ret = 1;
                break;
            default:
                ret = base.Msg(msg, param);
                break;
        }
        return ret;
    }
}
}
