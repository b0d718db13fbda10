/*
 * A list box symbol: a group whose child named "Client" holds the item symbols stacked vertically.
 * The group's own back colour shows as a one-pixel frame around that child. Items report
 * mouse-downs through their message callback, which selects the clicked item and forwards the
 * message. The selection is held as an index into Client.List and mirrored in each item's Selected
 * flag. Adding or removing items restacks them and realigns the box. With AutoSize on, alignment
 * sets the size to the summed minimum item heights.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using Res = SymbolLib.Resources;
using XmlClasses;
using BaseLib;

namespace SymbolLib {
[XmlInclude(typeof(SSymbolListBoxDefaultItem))]
[XmlInclude(typeof(SSymbolGroupRectRegion))]
public class SSymbolListBox : SSymbolGroupRect {
/// <summary>
/// The plain Color is kept out of XML and stored through the FontColor wrapper below.
/// </summary>
[XmlIgnore]
public Color PropFontColor;

public XmlColor FontColor { set {
	PropFontColor=value.Color;
} get {
	return new XmlColor(PropFontColor);
}}

[XmlIgnore]
public SSymbolGroupRectRegion Client { get {
	// Looked up by name, so it is null until Create has added the "Client" child or it has been
	// loaded from the stream.
	return GetNameSymbol("Client") as SSymbolGroupRectRegion;
}}

[XmlIgnore]
public SSymbol SelectedItem {
set {
	if (value != SelectedItem) {
		// IndexOf yields -1 for a symbol not in the client, which clears the selection.
		SelectedIndex=Client.List.IndexOf(value);
	}
} get {
	if (_SelectedIndex == -1) { return null; }
	return Client.List[_SelectedIndex];
}}

int _SelectedIndex=-1;
public int SelectedIndex {
set {
	if (value != _SelectedIndex) {
		CheckSetSelectedIndex(value, true);
	}
} get {
	return _SelectedIndex;
}}

protected void CheckSetSelectedIndex(int value, bool sendEvent) {
	// The old item is deselected before the new one is selected. The callback receives the old
	// index as Value1 and the new index as Value2.
	int oldIndex=_SelectedIndex;
	if (_SelectedIndex != -1) {
		Client.List[_SelectedIndex].Selected=false;
	}
	_SelectedIndex=value;
	if (_SelectedIndex != -1) {
		Client.List[_SelectedIndex].Selected=true;
	}
	if (sendEvent) {
		CallMsgCallback(SMsg.SELECTED_INDEX_CHANGED, new SMsgTypeEx<int, int>(oldIndex, _SelectedIndex));
	}
}

bool _AutoSize=true;
void UpdateAutoSize() {
	if (_AutoSize) {
		// Size is set to MinimumSize, which this class answers in its MINIMUM_SIZE case.
		Size=MinimumSize;
	}
}
public bool AutoSize { set {
	if (value != _AutoSize) {
		_AutoSize=value;
		UpdateAutoSize();
	}
} get {
	return _AutoSize;
}}

public SSymbolListBox() { }

int CallbackMsgItem(SSymbol symbol, int msg, object param) {
	if (msg == SMsg.MOUSE_DOWN) {
		// The item's Index becomes the selection before the mouse-down is passed on to this list
		// box's own callback.
		this.SelectedIndex=symbol.Index;
		CallMsgCallback(msg, param);
	}
	return 0;
}

public void AddItem(SSymbol symbol, bool align) {
	Client.AddSymbol(symbol);
	// New items take the list's text colour and get the mouse-down handler.
	symbol.SetProperty(Res.Strings.TextColor, this.PropFontColor, false);
	symbol.OnMsgCallback+=new MsgCallback(CallbackMsgItem);
	if (align) {
		AlignItems();
		Align();
	}
}
public void AddItems(List<SSymbol> list) {
	foreach (SSymbol s in list) {
		AddItem(s, false);
	}
	// Items are restacked once after the whole batch rather than once per item.
	if (list.Count > 0) {
		AlignItems();
		Align();
	}
}

public void RemoveItem(SSymbol symbol) {
	// A null symbol or the selected one clears the selection without raising the change event.
	if (symbol == null || symbol == SelectedItem) {
		CheckSetSelectedIndex(-1, false);
	}
	int l=this._SelectedIndex;
	int p=symbol == null ? -1 : symbol.Index;
	Client.RemoveSymbol(symbol);
	// When the selected item sat after the removed one, its index shifts down by one, e.g.
	// selected 3 with 1 removed gives 2. _SelectedIndex is reset first so CheckSetSelectedIndex
	// does not touch the old slot, which after removal may lie past the end of the list.
	if (l > p) {
		_SelectedIndex=-1;
		CheckSetSelectedIndex(l-1, false);
	}
	AlignItems();
	Align();
}

public override void Create(bool stream) {
	base.Create(stream);
	// Only a new, not deserialized, list box builds its client: light gray at (1,1) inside a black
	// background that shows as the frame.
	if (!stream) {
		PropFontColor=Color.Black;
		SSymbolGroupRectRegion c=new SSymbolGroupRectRegion();
		c.BackColor.Color=Color.LightGray;
		AddSymbol(c, "Client").Create(stream);
		c.MoveTo(1, 1, false);

		BackColor.Color=Color.Black;
		this.ResizeTo(40, 40, false);
	}

	// Runs in both cases, so items loaded from the stream also get the handler.
	foreach (SSymbol s in Client.List) {
		s.OnMsgCallback+=new MsgCallback(CallbackMsgItem);
	}
}

void SetProptertyItems(string name, object val) {
	foreach (SSymbol s in Client.List) {
		s.SetProperty(name, val, false);
	}
}

protected void AlignItems() {
	SSymbolGroupRectRegion client=Client;
	// e.g. items 16 and 20 pixels high land at r.Top and r.Top+16. Each is one pixel narrower than
	// the client.
	Rectangle r=client.GetRect;
	int top=r.Top;
	foreach (SSymbol s in client.List) {
		s.MoveTo(r.Left, top, false);
		s.ResizeTo(r.Width-1, s.Size.Height, false);
		top+=s.Size.Height;
	}
}

public override int Msg(int msg, object param) {
	int ret=0;
	switch (msg) {
	default:
		ret=base.Msg(msg, param);
		break;

	case SMsg.MINIMUM_SIZE:
		// e.g. items with minimum sizes 50x16 and 40x16 give 52x34, and an empty list gives 2x17
		// from the 15-pixel default height. When AutoSize is off, the message is neither answered
		// nor passed to the base.
		if(AutoSize){
			Size s=Size.Empty;
			foreach (SSymbol sym in Client.List) {
				Size h=sym.MinimumSize;
				if (h.Width > s.Width) { s.Width=h.Width; }
				s.Height+=h.Height;
			}
			if (s.Height == 0) {
				s.Height=15;
			}
			s.Width+=2;
			s.Height+=2;

			SMsgSize s2=(SMsgSize)param;
			s2.Size=s;
			ret=1;
		}
		break;

	case SMsg.DEFAULT_SIZE:
		SMsgSize s1=(SMsgSize)param;
		s1.Size=new Size(72, 16);
		ret=1;
		break;

	case SMsg.RESIZE:
		ret=base.Msg(msg, param);
		// The client is kept two pixels smaller than the rectangle, leaving the one-pixel frame on
		// each side.
		Client.ResizeTo(Rect.Rectangle.Width-2, Rect.Rectangle.Height-2, false);
		AlignItems();
		break;

	case SMsg.GET_ITEM_COUNT:
		SMsgType<int> c2=(SMsgType<int>)param;
		c2.Value=Client.List.Count;
		break;

	case SMsg.GET_SELECTED_INDEX:
		SMsgType<int> c0=(SMsgType<int>)param;
		c0.Value=SelectedIndex;
		break;

	case SMsg.SET_SELECTED_INDEX:
		SelectedIndex=(int)param;
		break;

	case SMsg.GET_SELECTED_ITEM:
		SMsgType<SSymbol> c1=(SMsgType<SSymbol>)param;
		c1.Value=SelectedItem;
		break;

	case SMsg.SET_SELECTED_ITEM:
		SelectedItem=(SSymbol)param;
		break;

	case SMsg.ADD_ITEM:
		AddItem((SSymbol)param, true);
		break;

	case SMsg.ADD_ITEMS:
		AddItems(((SMsgTypeList<SSymbol>)param).List);
		break;

	case SMsg.REMOVE_ITEM:
		RemoveItem(param as SSymbol);
		break;

	case SMsg.GET_AUTO_SIZE:
		SMsgType<bool> c3=(SMsgType<bool>)param;
		c3.Value=AutoSize;
		break;
	case SMsg.SET_AUTO_SIZE:
		AutoSize=(bool)param;
		break;
case SMsg.ALIGN:
	UpdateAutoSize();
	break;

	case SMsg.KEY_DOWN:
		// Arrow keys act only while the list box itself is selected. Up stops at index 0 and Down
		// at the last item; Down from no selection picks index 0.
		if (!Selected) { return 0; }
		SMsgKey key=(SMsgKey)param;
		switch (key.KeyEventArgs.KeyData) {
		case Keys.Up:
			if (_SelectedIndex > 0) {
				SelectedIndex--;
			}
			break;

		case Keys.Down:
			if (_SelectedIndex < Client.List.Count-1) {
				SelectedIndex++;
			}
			break;
		}
		break;

	case SMsg.GET_PROPERTYBAG:
		base.Msg(msg, param);
		SMsgType<ExpandablePropertyBag> pb=(SMsgType<ExpandablePropertyBag>)param;
		// The base's BackColor entry is replaced by OutlineColor, which maps to the same frame
		// colour. ItemBackColor maps to the client's back colour.
		pb.Value.Remove(Res.Strings.BackColor);
		pb.Value.Properties.Add(new PropBag.PropertySpec(Res.Strings.OutlineColor, typeof(Color)));
		pb.Value.Properties.Add(new PropBag.PropertySpec("ItemBackColor", typeof(Color)));
		pb.Value.Properties.Add(new PropBag.PropertySpec(Res.Strings.TextColor, typeof(Color)));
		break;

	case SMsg.GET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty gp=(SMsgProperty)param;
		if (gp.Name == Res.Strings.OutlineColor) {
			gp.Value=BackColor.Color;
		} else if (gp.Name == "ItemBackColor") {
			gp.Value=Client.BackColor.Color;
		} else if (gp.Name == Res.Strings.TextColor) {
			gp.Value=PropFontColor;
		}
		break;

	case SMsg.SET_PROPERTY:
		base.Msg(msg, param);
		SMsgProperty sp=(SMsgProperty)param;
		if (sp.Name == Res.Strings.OutlineColor) {
			BackColor.Color=(System.Drawing.Color)sp.Value;
		} else if (sp.Name == "ItemBackColor") {
			Client.BackColor.Color=(System.Drawing.Color)sp.Value;
			// The item colour is pushed to every current item as its BackColor.
			SetProptertyItems(Res.Strings.BackColor, Client.BackColor.Color);
		} else if (sp.Name == Res.Strings.TextColor) {
			PropFontColor=(Color)sp.Value;
			SetProptertyItems(Res.Strings.TextColor, PropFontColor);
		}
		break;
	}
	return ret;
}
}
}
