/*
 * Draws and sizes the macro panel group that holds a macro's panel symbols: a serialized rectangle
 * (Rect) plus the bounds of its child symbols make up its extent. Paint fills Rect with
 * MacroBackColor, draws an editing grid on the context device while the sound module is unlocked,
 * then lets the base class paint the children. Msg keeps Rect in step with move and resize
 * messages, mirrors them to the optional SymbolTracker, and answers client-rect and minimum-size
 * queries. The resize it builds for the minimum-size query is aimed at the parent
 * PanelMacroSymbol, not at the group itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using XmlClasses;

using SymbolLib.Actions;

using BaseLib;

namespace SymbolLib {
    public class PanelMacroSymbolGroup : PanelSymbolGroup {

        #region Variables

        public XmlRectangle Rect;
        [System.Xml.Serialization.XmlIgnore]
        public SSymbolTracker SymbolTracker;
        public XmlColor MacroBackColor;
        [System.Xml.Serialization.XmlIgnore]
        public PanelMacroSymbol ParentPanelMacroSymbol {
            get {
                return GetParentSymbolType<PanelMacroSymbol>() as PanelMacroSymbol;
            }
        }

        #endregion

        #region Methods

        public PanelMacroSymbolGroup() {
        }

        /// <summary>
        /// Only a newly built group, with stream false, gets Gray as its back colour; a group read
        /// from a stream keeps its loaded MacroBackColor.
        /// </summary>
        public override void Create(bool stream) {
            base.Create(stream);
            if (!stream) {
                MacroBackColor.Color = Color.Gray;
            }
        }

        /// <summary>
        /// Takes the union of Rect and the children's bounds, then adds a 50 pixel margin. For
        /// example, Rect (0,0,100,80) with children reaching (0,0,120,60) gives (0,0,170,130).
        /// </summary>
        public override Rectangle GetRect {
            get {
                Rectangle r = Rect.Rectangle;
                if (List.Count > 0)
                    r = Rectangle.Union(r, List.GetRect);
                r.Width += 50;
                r.Height += 50;
                return r;
            }
        }

        /// <summary>
        /// The fill is drawn before base.Paint, so the child symbols are painted on top of it.
        /// </summary>
        public override void Paint(PaintArgs e) {
            if (BackColor.Color != Color.Empty) {
                using (SolidBrush brush = new SolidBrush(MacroBackColor.Color))
                    e.Graphics.FillRectangle(brush, Rect.Rectangle.Left, Rect.Rectangle.Top,
                        Rect.Rectangle.Width, Rect.Rectangle.Height);
            }
            if (!SoundModule.Locked && e.PaintDevice == ContextPaintDevice) {
                // For example, Rect.Left 23 gives deltaX 3: the width shrinks by 3 and drawing is
                // shifted 3 pixels right. The shift is undone before base.Paint, so the children
                // are drawn unshifted.
                int g = 10;
                Rectangle r = Rect.Rectangle;
                int deltaX = r.Left % g;
                int deltaY = r.Top % g;
                r.Width -= deltaX;
                r.Height -= deltaY;
                e.Graphics.TranslateTransform(deltaX, deltaY);
                ControlPaint.DrawGrid(e.Graphics, r, new Size(g, g),
                    BackColor.Color == Color.Empty ? Color.LightGray :
                    ControlPaint.Light(BackColor.Color));
                e.Graphics.TranslateTransform(-deltaX, -deltaY);
            }
            base.Paint(e);
        }

        public override int Msg(int msg, object param) {
            int ret = 0;
            switch (msg) {

                // Rect is moved before the base handles the message. The tracker is invalidated
                // before and after its own move, so both its old and its new area are repainted.
                case SMsg.MOVETO: {
                        Point p = (Point)param;
                        Rect.Rectangle.Offset(p);
                        ret = base.Msg(msg, param);
                        if (SymbolTracker != null) {
                            SymbolTracker.Invalidate();
                            SymbolTracker.Msg(msg, param);
                            SymbolTracker.Invalidate();
                        }
                    }
                    break;

                // The size in param is a delta added to Rect, not a new size.
                case SMsg.RESIZE: {
                        Size s = (Size)param;
                        Rect.Rectangle.Width += s.Width;
                        Rect.Rectangle.Height += s.Height;
                        ret = base.Msg(msg, param);
                        if (SymbolTracker != null) {
                            SymbolTracker.Invalidate();
                            SymbolTracker.Msg(msg, param);
                            SymbolTracker.Invalidate();
                        }
                    }
                    break;

                // Reports GetRect, so the client rectangle includes the children and the 50 pixel
                // margin.
                case SMsg.CLIENT_RECT: {
                        SMsgRect mr = param as SMsgRect;
                        mr.Rectangle = GetRect;
                        ret = 1;
                    }
                    break;

                case SMsg.ACTION_USER: {
                        SMsgActionUser mau = param as SMsgActionUser;
                        // Each negative delta is clamped to zero, so the action can only grow the
                        // parent. For example, MinimumSize 200x150 and a current size of 180x170
                        // give a delta of 20 by 0. The action is only stored in mau.Action and is
                        // not run here.
                        if (mau.Msg == SMsgVSynth.ACTION_USER_MACRO_MINIMUM_SIZE) {
                            Size size = MinimumSize;
                            Size cursize = GetRect.Size;
                            Size deltaSize = size - cursize;
                            int deltaWidth = deltaSize.Width > 0 ? deltaSize.Width : 0;
                            int deltaHeight = deltaSize.Height > 0 ? deltaSize.Height : 0;
                            mau.Action = new ActionResizeSymbol(ParentPanelMacroSymbol,
                                deltaWidth, deltaHeight, null);
                        }
                    }
                    break;

                default:
                    ret = base.Msg(msg, param);
                    break;

            }
            return ret;
        }

        #endregion

    }
}
