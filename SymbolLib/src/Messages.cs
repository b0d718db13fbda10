/*
 * Payload classes travel as the object argument of SSymbol.Msg. A handler reads its inputs from
 * them and writes its answers back into their fields. Callers allocate a payload, send it, and
 * read the filled fields afterwards. SMsgType and SMsgTypeEx wrap that round trip in one static
 * call. SymbolGrip adds a dotted handle painting and a cursor answer on top of SSymbolRect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BaseLib;

namespace SymbolLib {
public class SMsgHitTest {
	public Point Point;
	public SSymbol Symbol;
}

public class SMsgMouse {
	public Point RelativePoint;
	public Point AbsolutePoint;
	public MouseButtons Button;
	public int Delta;
	public SSymbol Symbol;
	public SPaintDevice PaintDevice;
}

public class SMsgKey {
	public KeyEventArgs KeyEventArgs;
	public SPaintDevice PaintDevice;
}

public class SMsgKeyPress {
	public KeyPressEventArgs KeyPressEventArgs;
	public SPaintDevice PaintDevice;
}

public class SMsgSymbol {
	public SSymbol Symbol;
	public int Msg;
	public object Param;
	public SMsgSymbol(SSymbol symbol, int msg, object param) {
		this.Symbol=symbol;
		this.Msg=msg;
		this.Param=param;
	}
}

public class SMsgCursor {
	public Point RelativePoint;
	public Point AbsolutePoint;
	/// <summary>
	/// Stays at the default cursor unless a handler of the CURSOR message replaces it.
	/// </summary>
	public Cursor Cursor=Cursors.Default;
}

public class SMsgRect {
	public Rectangle Rectangle;
	/// <summary>
	/// Starts spanning 0..65535 on both axes, so a receiver sees that range unless a handler
	/// overwrites it.
	/// </summary>
	public SMsgRect() { Rectangle=Rectangle.FromLTRB(0, 0, UInt16.MaxValue, UInt16.MaxValue); }
}

public class SMsgSize {
	public Size Size;
}

public class SMsgPoint {
	public Point Point;
}

public class SMsgType<T> {
	public T Value;
	public SMsgType() { }
	public SMsgType(T obj) { Value=obj; }

	/// <summary>
	/// Sends msg to s with an empty box and returns whatever a handler stored there. If nothing
	/// writes Value, the result is default(T), e.g. 0 for int or null for a class.
	/// </summary>
	public static T GetValue(SSymbol s, int msg) {
		SMsgType<T> typ=new SMsgType<T>();
		s.Msg(msg, typ);
		return typ.Value;
	}
}

public class SMsgTypeEx<T1, T2> {
	public T1 Value1;
	public T2 Value2;
	public SMsgTypeEx() { }
	public SMsgTypeEx(T1 t1, T2 t2) { Value1=t1; Value2=t2; }

	/// <summary>
	/// Value1 carries the input to the handler and Value2 the answer, which stays default(T2) when
	/// the message goes unhandled.
	/// </summary>
	public static T2 GetValue(SSymbol s, int msg, T1 t1) {
		SMsgTypeEx<T1, T2> typ=new SMsgTypeEx<T1, T2>();
		typ.Value1=t1;
		s.Msg(msg, typ);
		return typ.Value2;
	}
}

public class SMsgTypeList<T> {
	public List<T> List;
	/// <summary>
	/// List is created on first use, so it stays null until something is added.
	/// </summary>
	public T Add(T t) {
		if (List == null) {
			List=new List<T>();
		}
		List.Add(t);
		return t;
	}
	/// <summary>
	/// A null list still creates the empty List but adds nothing to it.
	/// </summary>
	public void Add(List<T> list) {
		if (List == null) {
			List=new List<T>();
		}
		if (list != null) {
			List.AddRange(list);
		}
	}
}

public class SMsgAlign {
	/// <summary>
	/// The values are distinct bits, so they can be combined with bitwise OR.
	/// </summary>
	public enum ETyp : int {
		DEFAULT		= 0x00,

		LEFT		= 0x01,
		RIGHT		= 0x02,
		TOP			= 0x04,
		BOTTOM		= 0x08,
		HORIZONTAL	= 0x10,
		VERTICAL	= 0x20,
		// Sent by SSymbol.Align() for a symbol just placed.
		NewSymbol	= 0x40,
	}

	public ETyp Type;
	public SMsgAlign() { Type=ETyp.DEFAULT; }
	public SMsgAlign(ETyp t) { Type=t; }
}

public class SMsgActionUser {
	public int Msg;
	public object Param;
	public BaseLib.Action Action;
}

public class SMsgBroadcast {
	public int Msg, Ret;
	public object Value;
	public SMsgBroadcast() { }
	public SMsgBroadcast(int msg, object value) {
		this.Msg=msg;
		this.Value=value;
		this.Ret=0;
	}
}

public class SMsgProperty {
	public bool User;
	public string Name;
	public object Value;
	public BaseLib.ActionManager ActionManager;
}
public class SymbolGrip : SSymbolRect {
/// <summary>
/// -1 draws dots across the full width, and 0 turns off both the dots and the cursor answer. Any
/// other n limits the dots to n*5 pixels.
/// </summary>
public int lines=-1;

public SymbolGrip() : base() { }

public override void Paint(PaintArgs e) {
	base.Paint(e);

	if (lines != 0) {
		Rectangle r=Rect.Rectangle;
		r.Inflate(-2, -2);

		// e.g. lines=2 gives 10 pixels, so dot columns sit at offsets 0, 4 and 8 of the rectangle
		// inset 2 pixels inside Rect.
		int lines=this.lines == -1 ? r.Width : this.lines*5;

		for (int i=0; i < lines; i+=4) {
			for (int j=0; j < r.Height; j+=4) {
				// Each dot is a white 2x2 square shifted one pixel down and right under a dark
				// gray one, giving a raised look on a 4-pixel pitch.
				e.Graphics.FillRectangle(Brushes.White, r.Left+i+1, r.Top+j+1, 2, 2);
				e.Graphics.FillRectangle(Brushes.DarkGray, r.Left+i, r.Top+j, 2, 2);
			}
		}
	}
}

public override int Msg(int msg, object param) {
	// The base answer is kept unless the grip claims the cursor below.
	int ret=base.Msg(msg, param);
	switch (msg) {
	case SMsg.CURSOR:
		if (lines != 0) {
			SMsgCursor p=(SMsgCursor)param;
			p.Cursor=Cursors.SizeAll;
			ret=1;
		}
		break;
	}
	return ret;
}
}
}
