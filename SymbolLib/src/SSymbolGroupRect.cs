/*
 * A symbol group bounded by its own rectangle, with an optional background colour. The rectangle
 * follows the group: moves shift it by the same delta, resizes grow it by a size delta, and hit
 * tests fall back to it only when no child was hit. It also adds the background colour to the
 * group's property messages.
 */
using System;
using System.Drawing;
using System.Xml.Serialization;
using Res = SymbolLib.Resources;
using XmlClasses;
using BaseLib;

namespace SymbolLib {
public class SSymbolGroupRect : SSymbolGroup {
public XmlRectangle Rect;
public XmlColor BackColor;

public SSymbolGroupRect() { }

public override void Create(bool stream) {
	base.Create(stream);
}

public override Rectangle GetRect { get { return Rect.Rectangle; } }

public override void Paint(PaintArgs e) {
	// Filled first so whatever the base paint draws appears on top. Color.Empty means no
	// background is drawn.
	if (BackColor.Color != Color.Empty) {
		using (SolidBrush br=new SolidBrush(BackColor.Color)) {
			e.Graphics.FillRectangle(br, Rect.Rectangle.Left, Rect.Rectangle.Top, Rect.Rectangle.Width, Rect.Rectangle.Height);
		}
	}

	base.Paint(e);
}

public override int Msg(int msg, object param) {
	int ret=0;
	switch (msg) {
	default:
		ret=base.Msg(msg, param);
		break;

	case SMsg.MOVETO:
		ret=base.Msg(msg, param);
		Point delta=(Point)param;
		// param is a delta, not a destination, so the rectangle shifts by it after the base has
		// handled the move.
		Rect.Rectangle.Offset(delta);
		break;

	case SMsg.RESIZE:
		// The size is added to the current width and height. The message is not passed to the
		// base, and ret stays 0.
		Size s=(Size)param;
		Rect.Rectangle.Width+=s.Width;
		Rect.Rectangle.Height+=s.Height;
		break;

	case SMsg.HITTEST:
		ret=base.Msg(msg, param);
		// Children answered by the base win; the group's own rectangle is tested only when none of
		// them hit.
		if (ret == 0) {
			SMsgHitTest hitTest=(SMsgHitTest)param;
			ret=Rect.Contains(hitTest.Point) ? 1 : 0;
			if (ret != 0) {
				hitTest.Symbol=this;
			}
		}
		break;

	case SMsg.GET_PROPERTYBAG:
		base.Msg(msg, param);
		SMsgType<ExpandablePropertyBag> pb=(SMsgType<ExpandablePropertyBag>)param;
		pb.Value.Properties.Add(new PropBag.PropertySpec(Res.Strings.BackColor, typeof(Color)));
		break;

	case SMsg.GET_PROPERTY:
		// The base handler reports its own properties; the back colour is filled in here.
		base.Msg(msg, param);
		SMsgProperty gp=(SMsgProperty)param;
		if (gp.Name == Res.Strings.BackColor) {
			gp.Value=BackColor.Color;
		}
		break;

	case SMsg.SET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty sp=(SMsgProperty)param;
		if (sp.Name == Res.Strings.BackColor) {
			BackColor.Color=(System.Drawing.Color)sp.Value;
		}
		break;
	}
	return ret;
}
}
}
