/*
 * A framed symbol that draws an image inside its outline, either tiled or placed according to a
 * PictureBoxSizeMode. It exposes image, size mode and tile flag as properties. In AutoSize mode
 * the symbol is sized to the image plus the outline on both sides. That happens directly through
 * UpdateSizeMode, or, for property edits made by the user, through a resize action built by
 * GetActionDiffSize. Painting clips to the symbol's rectangle and restores the previous clip
 * afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Design;
using Actions = SymbolLib.Actions;
using Res = SymbolLib.Resources;
using XmlClasses;
using BaseLib;

namespace SymbolLib {
public class SSymbolImage : SSymbolRectFrame {
public XmlImage Image;
public bool Tile;

void UpdateSizeMode() {
	if (Image != null && this.SizeMode == PictureBoxSizeMode.AutoSize) {
		// The outline sits on both sides, e.g. a 100x50 image with ThickOutline 2 yields 104x54.
		int n=ThickOutline<<1;
		ResizeTo(Image.Image.Size.Width+n, Image.Image.Size.Height+n, false);
	}
}

PictureBoxSizeMode _SizeMode = PictureBoxSizeMode.AutoSize;
/// <summary>
/// Changing the mode reapplies auto-sizing right away; other modes leave the size unchanged.
/// </summary>
public PictureBoxSizeMode SizeMode { set {
	if (value != _SizeMode) {
		_SizeMode = value;
		UpdateSizeMode();
	}
} get {
	return _SizeMode;
}}

public SSymbolImage() { }

public override void Paint(PaintArgs e) {
	PaintBackground(e);

	if (Image != null && Image.Image != null) {
		Region old=e.Graphics.Clip;
		try {
			// Drawing is limited to the intersection of the existing clip and the symbol's
			// rectangle, and the finally block puts the original clip back.
			using (Region intersected = old.Clone()) {
				intersected.Intersect(GetRect);
				e.Graphics.Clip = intersected;
				if (Tile) {
					using (ImageAttributes imAttr = new ImageAttributes()) {
						// A source rectangle as large as the destination, combined with tile wrap,
						// repeats the image across the client area instead of stretching it.
						imAttr.SetWrapMode(WrapMode.Tile);
						Rectangle dest=ClientRectangle;
						e.Graphics.DrawImage(Image.Image, dest, 0, 0, dest.Width, dest.Height, GraphicsUnit.Pixel, imAttr);
					}
				} else {
					if (_SizeMode==PictureBoxSizeMode.CenterImage) {
						// The image is centred in Rect, offset by the outline. e.g. Rect width 104
						// and image width 100 put the image 2 pixels plus ThickOutline from the
						// left edge.
						e.Graphics.DrawImage(
							Image.Image,
							Rect.Rectangle.X + ThickOutline + ((Rect.Rectangle.Width - Image.Image.Width) >> 1),
							Rect.Rectangle.Y + ThickOutline + ((Rect.Rectangle.Height - Image.Image.Height) >> 1),
							Image.Image.Width,
							Image.Image.Height
						);
					} else if (_SizeMode==PictureBoxSizeMode.StretchImage) {
						e.Graphics.DrawImage(Image.Image, ClientRectangle);
					} else if (_SizeMode==PictureBoxSizeMode.Zoom) {
						// Zoom fits the side whose image-to-client ratio is larger and scales the
						// other side to keep the aspect ratio. e.g. a 400x100 image in a 200x100
						// client gives ratios 2 and 1. It is drawn 200x50 and moved 25 pixels down
						// to centre it.
						Rectangle r=ClientRect;
						float rateW=(float)Image.Image.Width/r.Width;
						float rateH=(float)Image.Image.Height/r.Height;
						float width, height;

						if (rateH < rateW) {
							width=r.Width;
							height=Image.Image.Height*(width/Image.Image.Width);
						} else {
							height=r.Height;
							width=Image.Image.Width*(height/Image.Image.Height);
						}

						e.Graphics.DrawImage(
							Image.Image, 
							Rect.Rectangle.X+ThickOutline+(r.Width-width)/2,
							Rect.Rectangle.Y+ThickOutline+(r.Height-height)/2,
							(int)Math.Round(width),
							(int)Math.Round(height)
						);
					} else {
						// Normal and AutoSize draw the image unscaled at the top-left corner
						// inside the outline.
						e.Graphics.DrawImage(Image.Image, Rect.Rectangle.X+ThickOutline, Rect.Rectangle.Y+ThickOutline, Image.Image.Width, Image.Image.Height);
					}
				}
			}
		} catch (Exception ex) { throw ex; } finally {
			e.Graphics.Clip = old;
		}
	}

	PaintOutline(e);
}

public void SetImage(Image image) {
	// The previous wrapper is disposed before a new one takes its place.
	if (Image != null) {
		Image.Dispose();
	}
	Image=new XmlImage(image);
	UpdateSizeMode();
}

BaseLib.Action GetActionDiffSize(PictureBoxSizeMode newSizeMode, int newThickOutline) {
	// Only AutoSize with an image yields an action. The action carries the width and height
	// differences between the required and the current size, and null is returned when both
	// differences are zero.
	if (newSizeMode == PictureBoxSizeMode.AutoSize && Image != null && Image.Image != null) {
		int n=newThickOutline<<1;
		int w=Image.Image.Size.Width+n-Size.Width, h=Image.Image.Height+n-Size.Height;
		if (w != 0 || h != 0) {
			return new Actions.ActionResizeSymbol(this, Image.Image.Size.Width+n-Size.Width, Image.Image.Height+n-Size.Height, null);
		}
	}
	return null;
}

public override int Msg(int msg, object param) {
	int ret=0;
	switch (msg) {
	default:
		ret=base.Msg(msg, param);
		break;

	case SMsg.GET_PROPERTYBAG:
		base.Msg(msg, param);
		SMsgType<ExpandablePropertyBag> pb=(SMsgType<ExpandablePropertyBag>)param;
		pb.Value.Properties.Add(new PropBag.PropertySpec(Res.Strings.Image, typeof(Image)));
		pb.Value.Properties.Add(new PropBag.PropertySpec(Res.Strings.SizeMode, typeof(PictureBoxSizeMode)));
		pb.Value.Properties.Add(new PropBag.PropertySpec("Tile", typeof(bool)));
		break;

	case SMsg.GET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty gp=(SMsgProperty)param;
		if (gp.Name == Res.Strings.Image) {
			gp.Value=Image != null ? Image.Image : null;
		} else if (gp.Name == Res.Strings.SizeMode) {
			gp.Value=SizeMode;
		} else if (gp.Name == "Tile") {
			gp.Value=Tile;
		}
		break;

	case SMsg.SET_PROPERTY:
		ret=base.Msg(msg, param);
		SMsgProperty sp=(SMsgProperty)param;
		if (sp.Name == Res.Strings.Image) {
			// The symbol is deselected while its image and size change and selected again
			// afterwards.
			Selected=false;
			if (Image == null) Image=new XmlImage((Image)sp.Value); else Image.Image=(Image)sp.Value;
			if (sp.User) {
				BaseLib.Action a=GetActionDiffSize(SizeMode, ThickOutline);
				if (a != null) {
					ActionManager am = SymbolManager != null ? SymbolManager.ActionManager : null;
					// User edits go through the symbol manager's ActionManager when one exists;
					// otherwise the resize action runs directly.
					if (am != null) am.MsgPropertyChange(a, 0).Do(); else a.Do();
				}
			}
			Selected=true;
		} else if (sp.Name == Res.Strings.SizeMode) {
			Selected=false;
			// Written to the field, bypassing the setter, so auto-sizing happens here only through
			// the action for user edits.
			_SizeMode=(PictureBoxSizeMode)sp.Value;
			if (sp.User) {
				BaseLib.Action a=GetActionDiffSize(SizeMode, ThickOutline);
				if (a != null) {
					ActionManager am = SymbolManager != null ? SymbolManager.ActionManager : null;
					if (am != null) am.MsgPropertyChange(a, 0).Do(); else a.Do();
				}
			}
			Selected=true;
		} else if (sp.Name == "Tile") {
			Tile=(bool)sp.Value;
		}
		break;
	}
	return ret;
}
}
}
