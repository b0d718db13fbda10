/*
 * A framed meter bar that fills a share of its inner rectangle based on Value relative to Maximum,
 * horizontally from the left or vertically from the bottom. The first five sevenths of the length
 * show the in-range part in the range colour, and a line marks that boundary. Any overflow beyond
 * it is drawn in the out-of-range colour, up to the remaining two sevenths. Orientation, maximum
 * and both colours are exposed as properties, and changing orientation swaps width and height.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Drawing.Design;
using System.Windows.Forms;
using XmlClasses;
using Res=SymbolLib.Resources;
using BaseLib;

namespace SymbolLib {
public class SSymbolMeter : SSymbolRectFrame {
public Orientation Orientation;

[XmlIgnore]
public Color PropRangeColor;

public XmlColor RangeColor { set {
	PropRangeColor=value.Color;
} get {
	return new XmlColor(PropRangeColor);
}}

[XmlIgnore]
public Color PropRangeOutColor;

public XmlColor RangeOutColor { set {
	PropRangeOutColor=value.Color;
} get {
	return new XmlColor(PropRangeOutColor);
}}

public double Value;

double _Maximum=1;
public double Maximum { set {
	if (_Maximum != value) {
		// Zero is refused with an OverflowException because Paint divides by the maximum.
		if (value == 0) {
			throw new OverflowException("Maximum has to be > 0");
		}
		_Maximum=value;
	}
} get {
	return _Maximum;
}}

public SSymbolMeter() { }

public override void Create(bool stream) {
	base.Create(stream);
	if (!stream) {
		PropRangeColor=Color.Green;
		PropRangeOutColor=Color.DarkRed;
	}
}

public override void Paint(PaintArgs e) {
	base.Paint(e);

	Rectangle r=Rect.Rectangle;
	r.Inflate(new Size(-1, -1));
	// rate is compared with 100 below, so a rate of 100 fills the whole in-range section.
	double rate=Value/_Maximum;

	if (Orientation == Orientation.Horizontal) {
		// e.g. an inner width of 70 gives W=50. Rate 50 fills 25 pixels, and rate 150 fills all 50
		// plus an overflow of round(50*50/100)=25, clamped to the 20 pixels left.
		int W=(int)(r.Width*(double)5/7);
		Rectangle wr=r;
		wr.Width=(rate > 100) ? W : (int)Math.Round(W*rate/100);

		// The overflow is only drawn when the in-range bar is non-empty.
		if (wr.Width > 0) {
			using (Brush br=new LinearGradientBrush(wr, ControlPaint.Light(PropRangeColor), PropRangeColor, LinearGradientMode.Vertical)) {
				e.Graphics.FillRectangle(br, wr);
			}

			wr.X=r.Left+W;
			wr.Width=(int)Math.Round(W*(rate-100)/100);

			if (wr.Width > 0) {
				if (wr.Width > r.Width-W) { wr.Width=r.Width-W; }
				using (Brush br=new LinearGradientBrush(wr, ControlPaint.Light(PropRangeOutColor), PropRangeOutColor, LinearGradientMode.Vertical)) {
					e.Graphics.FillRectangle(br, wr);
				}
			}
		}

		using (Pen p=new Pen(PropRangeOutColor)) {
			e.Graphics.DrawLine(p, r.Left+W, r.Top, r.Left+W, r.Bottom);
		}

	} else {
		int H=(int)(r.Height*(double)5/7);
		Rectangle hr=r;
		hr.Height=(rate > 100) ? H : (int)Math.Round(H*rate/100);

		if (hr.Height > 0) {
			// The bar is moved down so it grows up from the bottom edge.
			hr.Y+=r.Height-hr.Height;
			using (Brush br=new LinearGradientBrush(hr, ControlPaint.Light(PropRangeColor), PropRangeColor, LinearGradientMode.Horizontal)) {
				e.Graphics.FillRectangle(br, hr);
			}

			hr.Height=(int)Math.Round(H*(rate-100)/100);
			if (hr.Height > 0) {
				if (hr.Height > r.Height-H) { hr.Height=r.Height-H; }
				// The overflow sits directly above the in-range section, ending at the boundary
				// line.
				hr.Y=r.Bottom-H-hr.Height;
				using (Brush br=new LinearGradientBrush(hr, ControlPaint.Light(PropRangeOutColor), PropRangeOutColor, LinearGradientMode.Horizontal)) {
					e.Graphics.FillRectangle(br, hr);
				}
			}
		}

		using (Pen p=new Pen(PropRangeOutColor)) {
			e.Graphics.DrawLine(p, r.Left, r.Bottom-H, r.Right, r.Bottom-H);
		}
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
		// Twice as long as it is thick along the orientation: 12x6 horizontally and 6x12
		// vertically.
		s.Size=Orientation == Orientation.Horizontal ? new Size(6*2, 6*1) : new Size(6*1, 6*2);
		ret=1;
		break;

	case SMsg.GET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty gp=(SMsgProperty)param;
		if (gp.Name == "Orientation") {
			gp.Value=Orientation;
		} else if (gp.Name == Res.Strings.Maximum) {
			gp.Value=Maximum;
		} else if (gp.Name == "Range Color") {
			gp.Value=PropRangeColor;
		} else if (gp.Name == "Range Out Color") {
			gp.Value=PropRangeOutColor;
		}
		break;

	case SMsg.SET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty sp=(SMsgProperty)param;
		if (sp.Name == "Orientation") {
			// The old area is invalidated before the swap and the new one after it, so both are
			// repainted.
			Invalidate();
			Orientation=(Orientation)sp.Value;
			int w=Rect.Rectangle.Width;
			Rect.Rectangle.Width=Rect.Rectangle.Height;
			Rect.Rectangle.Height=w;
			Invalidate();
		} else if (sp.Name == Res.Strings.Maximum) {
			Maximum=(double)sp.Value;
		} else if (sp.Name == "Range Color") {
			PropRangeColor=(System.Drawing.Color)sp.Value;
		} else if (sp.Name == "Range Out Color") {
			PropRangeOutColor=(System.Drawing.Color)sp.Value;
		}
		break;
	}
	return ret;
}
}
}
