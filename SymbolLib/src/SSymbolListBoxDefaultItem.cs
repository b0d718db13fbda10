/*
 * A text item for the list box that paints itself highlighted while selected and keeps its own
 * height as its minimum height. SELECT and DESELECT flip a private flag that Paint reads. The
 * highlight is made by swapping colour properties around the base paint and restoring them
 * afterwards.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Res = SymbolLib.Resources;
using BaseLib;

namespace SymbolLib {
public class SSymbolListBoxDefaultItem : SSymbolText {
public override void Create(bool stream) {
	base.Create(stream);
	if (!stream) {
		this.ThickOutline=0;
		this.GradientMode=LinearGradientMode.Vertical;
		Padding.Padding.Left=1;
		Padding.Padding.Top=1;
	}
}


bool _Selected=false;
public override void Paint(PaintArgs e) {
	bool showGradient=ShowGradient;
	Color backColor=PropBackColor, frontColor=PropFrontColor, fontColor=PropFontColor, topLeftColor=PropTopLeftColor, bottomRightColor=PropBottomRightColor;
	int thickOutline=ThickOutline;

	// Colours saved above are restored after base.Paint, so the highlight never persists into the
	// stored properties. The font colour is derived from the already lightened back colour.
	if (_Selected) {
		ShowGradient=true;
		this.PropFrontColor=Color.Transparent;
		this.PropBackColor=ControlPaint.LightLight(this.PropBackColor);
		this.PropFontColor=ControlPaint.DarkDark(this.PropBackColor);
		this.PropTopLeftColor=Color.FromArgb(92, this.PropFontColor);
		this.PropBottomRightColor=Color.FromArgb(92, this.PropFontColor);
		ThickOutline=1;
	}

	base.Paint(e);

	if (_Selected) {
		ShowGradient=showGradient;
		this.PropBackColor=backColor;
		this.PropFrontColor=frontColor;
		this.PropFontColor=fontColor;
		this.PropTopLeftColor=topLeftColor;
		this.PropBottomRightColor=bottomRightColor;
		ThickOutline=thickOutline;
	}
}

public override int Msg(int msg, object param) {
	int ret=0;
	switch (msg) {
	default:
		ret=base.Msg(msg, param);
		break;

	case SMsg.MINIMUM_SIZE:
		SMsgSize s=(SMsgSize)param;

		base.Msg(msg, param);
		// The base computes the size, then its height is replaced by the current height, so the
		// list box stacks items at their set heights.
		s.Size.Height=Size.Height;
		ret=1;
		break;

	case SMsg.SELECT:
		_Selected=true;
		Invalidate();
		break;

	case SMsg.DESELECT:
		_Selected=false;
		Invalidate();
		break;
	}
	return ret;
}
}
}
