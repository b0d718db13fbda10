/*
 * Routes Windows Forms mouse and keyboard input into a tree of symbols, and invalidates or scrolls
 * the controls that show it. Each control is wrapped in an SPaintDevice. The button and move
 * handlers convert the view location to document coordinates with ViewToDoc, hit-test, and send an
 * SMsg message carrying both absolute and symbol-relative points. MouseDown can set
 * _CaptureSymbol, which then gets every move and the button-up whatever is under the pointer,
 * until MouseUp clears it. _MouseOverSymbol tracks hover so each enter is paired with a leave.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SymbolLib
{
	public class SSymbolManager : SSymbolGroup
	{
		[XmlIgnore]
		public BaseLib.ActionManager ActionManager;

		/// <summary>
		/// Symbol that accepted MOUSE_DOWN; while set it receives moves and the button-up wherever
		/// the pointer is, and MouseUp clears it.
		/// </summary>
		private SSymbol _CaptureSymbol = null;

		/// <summary>
		/// Symbol that last got MOUSE_OVER_ENTER; MouseLeave sends it MOUSE_OVER_RELEASE and clears
		/// it.
		/// </summary>
		private SSymbol _MouseOverSymbol = null;

		/// <summary>
		/// Static, so one value is shared by every manager instance.
		/// </summary>
		public static Point MovePoint = new Point();

		public static Rectangle StartMoveRect = new Rectangle();

		public SSymbolManager()
		{
			Create(false);
		}

		public SSymbolManager(ScrollableControl control)
		{
			AddDevice(new SPaintDevice(control));
			Create(false);
		}

		#region ToolTip
		public static void ShowToolTip(SSymbol symbol, string msg, Point point, SPaintDevice paintDevice, int duration)
		{
			// The tooltip is created lazily and shared by all managers; HideToolTip disposes it,
			// so the next call builds a fresh one.
			if (_ToolTip == null)
			{
				_ToolTip = new ToolTip();
			}

			// The point arrives in document coordinates, but the tooltip is placed in control
			// coordinates.
			paintDevice.DocToView(ref point);
			_ToolTip.Show(msg, paintDevice.Control, point, duration);
			_ToolTip.Tag = symbol;
		}

		public static void HideToolTip()
		{
			if (_ToolTip != null)
			{
				_ToolTip.Dispose();
				_ToolTip = null;
			}
		}
		private static ToolTip _ToolTip = null;
		#endregion
		#region Devices
		protected List<SPaintDevice> _PaintDevices = new List<SPaintDevice>();

		public SPaintDevice GetDevice(Control c)
		{
			// List.Find returns null when no device wraps the control.
			return _PaintDevices.Find(d=>d.Control==c);
		}

		public void AddDevice(SPaintDevice paintDevice)
		{
			_PaintDevices.Add(paintDevice);
		}

        public void RemoveDevice(ScrollableControl Control)
        {
            // A null control removes every device; otherwise all devices for that control go,
            // duplicates included.
            if (Control != null)
            {
                _PaintDevices.RemoveAll(pd => pd.Control == Control);
                return;
            }
            _PaintDevices.Clear();
        }

		public void UpdateScroller()
		{
			foreach (SPaintDevice p in _PaintDevices)
			{
				// Width and height are extended by the offset so the scroll extent runs from the
				// document origin to the far edge: bounds at X 10 with width 50 give width 60.
				Rectangle rc = this.GetRect;
				rc.Width += rc.X;
				rc.Height += rc.Y;
				p.UpdateScroller(rc);
			}
		}

		public void InvalidateRect(Rectangle rc,bool force)
		{
			// The two extra pixels here and the Inflate below also repaint pixels just outside the
			// given bounds.
			rc.Width += 2;
			rc.Height += 2;

			foreach (SPaintDevice p in _PaintDevices)
			{
				if (force)
				{
					// force repaints the whole control and ignores rc.
					p.Control.Invalidate();
				}
				else
				{
					Rectangle r = rc;
					p.DocToView(ref r);
					r.Inflate(2, 2);
					p.Control.Invalidate(r);
				}
			}
		}
		#endregion
		#region Mouse
		public SSymbol MouseOverSymbol
		{
			get{ return _MouseOverSymbol;}
		}

		/// <summary>
		/// Message SMsg.MOUSE_DBL_CLICK carries the double click; the relative point is measured
		/// from the hit symbol's top-left corner.
		/// </summary>
		public SSymbol MouseDblClick(SPaintDevice paintDevice, MouseEventArgs e)
		{
			Point point = paintDevice.ViewToDoc(e.Location);
				
			SSymbol symbol = HitTest(point);

			if (symbol != null)
			{
				Rectangle rc = symbol.GetRect;
				
				SMsgMouse msg = new SMsgMouse();
				msg.Button = e.Button;
				msg.AbsolutePoint = point;
				msg.Delta = e.Delta;
                msg.PaintDevice = paintDevice;
                // Example: document point (120, 45) on a symbol at left 100, top 40 gives relative
                // point (20, 5).
                msg.RelativePoint = point;
                msg.RelativePoint.X -= rc.Left;
                msg.RelativePoint.Y -= rc.Top;

				symbol.Msg(SMsg.MOUSE_DBL_CLICK,msg);
			}
			return symbol;
		}

		public SSymbol MouseDown(SPaintDevice paintDevice, MouseEventArgs e)
		{
			Cursor cursor = Cursors.Default;
			// Capture is taken before the hit test, so the control keeps getting mouse input
			// outside its bounds until MouseUp releases it, even when nothing was hit.
			paintDevice.Control.Capture = true;


			Point point = paintDevice.ViewToDoc(e.Location);
			
			SSymbol symbol = HitTest(point);
			if (symbol != null)
			{
				SMsgMouse msg = new SMsgMouse();
				msg.Button = e.Button;
                msg.RelativePoint = point;
                msg.AbsolutePoint = point;
				msg.Delta = e.Delta;
                msg.PaintDevice = paintDevice;
				
				Rectangle rc = symbol.GetRect;

                msg.RelativePoint.X -= rc.Left;
                msg.RelativePoint.Y -= rc.Top;

				// A result of 0 from message SMsg.MOUSE_DOWN makes the symbol the capture target;
				// if it names another symbol in msg.Symbol, that symbol gets the same message with
				// its own relative point and becomes the capture target if it also returns 0.
				if (symbol.Msg(SMsg.MOUSE_DOWN,msg)==0)
				{
					if (msg.Symbol!=null)
					{
						rc = msg.Symbol.GetRect;
						msg.RelativePoint = point;
						msg.RelativePoint.X -= rc.Left;
						msg.RelativePoint.Y -= rc.Top;
						if (msg.Symbol.Msg(SMsg.MOUSE_DOWN,msg)==0)
						{
							symbol = msg.Symbol;
						}
					}
					// Either the hit symbol or the redirected one that also returned 0 ends up as
					// the capture target.
					_CaptureSymbol = symbol;
				}
			}
			// The cursor is reset to the default on every press.
			paintDevice.Control.Cursor = cursor;
			return symbol;
		}

		public SSymbol MouseMove(SPaintDevice paintDevice, MouseEventArgs e)
		{
			Point point = paintDevice.ViewToDoc(e.Location);

			SMsgMouse msg = new SMsgMouse();
			msg.Button = e.Button;
			msg.RelativePoint = point;
			msg.AbsolutePoint = point;
			msg.Delta = e.Delta;
            msg.PaintDevice = paintDevice;

			SSymbol symbol = null;
			// While a symbol is captured it gets the move even outside its bounds, and hover
			// follows it.
			if (_CaptureSymbol!=null)
			{
				symbol = _CaptureSymbol;
			}
			else
			{
				symbol = HitTest(point);
			}
			// On a change of hovered symbol, the old one gets leave (SMsg.MOUSE_OVER_RELEASE)
			// before the new one gets enter (SMsg.MOUSE_OVER_ENTER); a nonzero answer asks for a
			// repaint.
			if (_MouseOverSymbol != symbol)
			{
				// MouseLeave also clears _MouseOverSymbol, so when nothing is hit the hover
				// becomes null.
				MouseLeave(paintDevice);
				if (symbol!=null)
				{
					_MouseOverSymbol = symbol;
					if (_MouseOverSymbol.Msg(SMsg.MOUSE_OVER_ENTER, msg) != 0)
					{
                        _MouseOverSymbol.Invalidate();
					}
				}
			}
			Cursor cursor = Cursors.Default;
			if (symbol != null)
			{
				Rectangle rc = symbol.GetRect;
				// MOUSE_OVER_ENTER above was sent before this adjustment, so its RelativePoint
				// still holds the document point.
				msg.RelativePoint.X -= rc.Left;
				msg.RelativePoint.Y -= rc.Top;
                symbol.Msg(SMsg.MOUSE_MOVE, msg);

                // Message SMsg.CURSOR lets the symbol pick a cursor; the default cursor is used
                // when it returns 0.
                SMsgCursor cmsg = new SMsgCursor();
                cmsg.RelativePoint = msg.RelativePoint;
                cmsg.AbsolutePoint = point;
                if (symbol.Msg(SMsg.CURSOR, cmsg) != 0)
                {
                    cursor = cmsg.Cursor;
                }
			}
			paintDevice.Control.Cursor = cursor;
			return symbol;
		}

		/// <summary>
		/// Only the captured symbol gets the button-up message (SMsg.MOUSE_UP); the hit symbol is
		/// just returned when nothing was captured.
		/// </summary>
		public SSymbol MouseUp(SPaintDevice paintDevice, MouseEventArgs e)
		{
			Cursor cursor = Cursors.Default;

			Point point = paintDevice.ViewToDoc(e.Location);

			SMsgMouse msg = new SMsgMouse();
			msg.Button = e.Button;
			msg.RelativePoint = point;
			msg.AbsolutePoint = point;
			msg.Delta = e.Delta;
            msg.PaintDevice = paintDevice;

			// The captured symbol takes priority over the hit test, so a release outside the
			// pressed symbol still reaches it.
			SSymbol symbol = _CaptureSymbol;
			if (symbol == null)
			{
				symbol = HitTest(msg.RelativePoint);
			}
			if (symbol != null)
			{
				Rectangle rc = symbol.GetRect;
				msg.RelativePoint.X -= rc.Left;
				msg.RelativePoint.Y -= rc.Top;
			}
			if (_CaptureSymbol != null)
			{
				_CaptureSymbol.Msg(SMsg.MOUSE_UP, msg);
				// Cleared after the message, so the next move hit-tests again.
				_CaptureSymbol = null;
			}
			paintDevice.Control.Cursor = cursor;
			// Releases the capture taken in MouseDown.
			paintDevice.Control.Capture = false;
			return symbol;
		}

		public void MouseLeave(SPaintDevice paintDevice)
		{
			if (_MouseOverSymbol != null)
			{
				// Here the paint device itself is the message argument, not an SMsgMouse.
				if (_MouseOverSymbol.Msg(SMsg.MOUSE_OVER_RELEASE, paintDevice) != 0)
				{
					_MouseOverSymbol.Invalidate();
				}
				_MouseOverSymbol = null;
			}
		}

		public void MouseWheel(SPaintDevice paintDevice, MouseEventArgs e)
		{
			SMsgMouse msg = new SMsgMouse();
			msg.Button = e.Button;
			msg.RelativePoint = paintDevice.ViewToDoc(e.Location);
			msg.AbsolutePoint = msg.RelativePoint;
			msg.Delta = e.Delta;
            msg.PaintDevice = paintDevice;
			// The wheel goes to the manager's own Msg, not to a hit or captured symbol.
			Msg(SMsg.MOUSE_WHEEL, msg);
		}
		#endregion
		#region Key
		public void KeyDown(SPaintDevice paintDevice, KeyEventArgs e)
		{
			SMsgKey msg = new SMsgKey();
			msg.KeyEventArgs = e;
            msg.PaintDevice = paintDevice;
			// Key messages also go to the manager's own Msg without a hit test.
			Msg(SMsg.KEY_DOWN, msg);
		}
		public void KeyPress(SPaintDevice paintDevice, KeyPressEventArgs e)
		{
            SMsgKeyPress msg = new SMsgKeyPress();
			msg.KeyPressEventArgs = e;
            msg.PaintDevice = paintDevice;
			Msg(SMsg.KEY_PRESS, msg);
		}
		public void KeyUp(SPaintDevice paintDevice, KeyEventArgs e)
		{
			SMsgKey msg = new SMsgKey();
			msg.KeyEventArgs = e;
            msg.PaintDevice = paintDevice;
			Msg(SMsg.KEY_UP, msg);
		}

		#endregion

		/// <summary>
		/// Virtual so a subclass can supply another list; the base returns the inherited List.
		/// </summary>
		public virtual SSymbolList GetSymbols() { return List; }


		public override string ToString()
		{
			return Name + " " + base.ToString();
		}
    }
}
