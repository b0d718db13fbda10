/*
 * A panel fader is a group that holds one child control under the name "Control", a track bar by
 * default, and can swap it for another control type at design time. Create builds the default
 * control, or keeps the one read from XML when streaming, and then hooks ControlMessage to it so
 * that the control's selection and hover events reach the panel. Msg forwards sizing, hover and
 * tracker messages to the control. It also passes the value range of the linked struct symbol,
 * found through PanelWrapper, to whichever control is current.
 */
using System;
using System.Windows.Forms;

using System.Xml.Serialization;

using System.Drawing;
using System.Drawing.Design;
using PropBag;

namespace SymbolLib
{
	/// <summary>
	/// These four XmlInclude types are the same four controls offered in GET_PROPERTY, so
	/// XmlSerializer can read back whichever one was chosen for "Control".
	/// </summary>
	[XmlInclude(typeof(SSymbolKnobController))]
	[XmlInclude(typeof(SSymbolTextController))]
	[XmlInclude(typeof(SSymbolFaderValueController))]
	[XmlInclude(typeof(SSymbolTrackBarController))]

	public class PanelFaderSymbol : SSymbolGroup
	{
		/// <summary>
		/// The getter looks up the child named "Control"; the setter replaces or adds the child
		/// under that same name, so after a swap every other member still finds the new control.
		/// </summary>
		SSymbol Control
		{
            get { return GetNameSymbol("Control"); }
            set { ReplaceOrAddSymbol(value, "Control"); }
		}
		/// <summary>
		/// Reads the ValueMinMaxRange from the struct symbol that PanelWrapper pairs with this
		/// panel; with no partner it returns null, and that null is then sent on as the SET_VALUE
		/// parameter.
		/// </summary>
		ValueMinMaxRange GetStructSymbolValue()
		{
			StructBaseSymbol sym = PanelWrapper.GetOtherStructSymbol(this);
			if (sym == null) return null;
			return ((SSymbol)sym).GetValue<ValueMinMaxRange>((int)SMsg.GET_VALUE);
		}
		public PanelFaderSymbol() { }
		/// <summary>
		/// When stream is true the child control comes from deserialization, so only the callback
		/// is attached. Event handlers are not part of the XML, so the hook has to be attached
		/// again on every Create.
		/// </summary>
		public override void Create(bool stream)
		{
			base.Create(stream);
			if (!stream)
			{
				SSymbolTrackBarController symControl = new SSymbolTrackBarController();
				this.AddSymbol(symControl, "Control").Create(stream);
			}
			this.Control.OnMsgCallback += new MsgCallback(this.ControlMessage);
		}

		/// <summary>
		/// Handles events raised by the current control and always returns NONE, whichever message
		/// arrives.
		/// </summary>
		int ControlMessage(SSymbol sender, int msg, object param)
		{
			switch (msg)
			{
				case SMsg.SELECT:
					PanelWrapper.SelectThis(this);
					break;
				case SMsg.DESELECT:
					this.Selected = false;
					break;
				case SMsg.MOUSE_OVER_ENTER:
			        // Hover enter makes this fader the property symbol of its sound module; hover
			        // release clears it through the static RemovePropertySymbol.
			        PanelWrapper.GetSoundModule(this).SetPropertySymbol(this);
					break;
				case SMsg.MOUSE_OVER_RELEASE:
					VSynth.Sound.SoundModule.RemovePropertySymbol(false);
					break;
			}
			return SMsg.NONE;
		}
		/// <summary>
		/// Any message not listed goes to the base group first and then to PanelWrapper; a non-NONE
		/// result from PanelWrapper replaces the base result.
		/// </summary>
		public override int Msg(int msg, object param)
		{
		    int res = SMsg.NONE;

			switch (msg)
			{
				// Returning 1 keeps the group from computing its size from its children. The fader's
				// own Size wins.
				case SMsg.DEFAULT_SIZE:
					SMsgSize s = (SMsgSize)param;
					s.Size = this.Size;
					res = 1;
					break;
				// The group, then the control, then the wrapper all receive the resize; res stays
				// NONE.
				case SMsg.RESIZE:
					base.Msg(msg, param);
					this.Control.Msg(msg, param);
					PanelWrapper.Msg(this, msg, param);
					break;
				// In edit mode the hover hits this group: the control gets it, and its callback
				// (ControlMessage) shows the options marker.
				case SMsg.MOUSE_OVER_ENTER:
				case SMsg.MOUSE_OVER_RELEASE:
				case SMsg.MINIMUM_SIZE:
					res = this.Control.Msg(msg, param);
					break;
				case SMsg.GET_PROPERTYBAG:
					SMsgType<ExpandablePropertyBag> sMsgStructSymbol = (SMsgType<ExpandablePropertyBag>)param;
					// The property bag shown for the panel is the one from the paired struct
					// symbol, not one built from the panel itself.
					sMsgStructSymbol.Value = ((SSymbol)PanelWrapper.GetOtherStructSymbol(this)).GetPropertyBag();
					break;
				case SMsg.GET_PROPERTY:
					SMsgProperty o = (SMsgProperty)param;
					// "Control" returns a SymbolDesignValues that wraps the current control and
					// the four selectable types; "Control Prop." returns the control's own bag;
					// any other name leaves o.Value untouched.
					if (o.Name == VSynth.Resources.Strings.Control)
					{
						SymbolDesignValues itm = new SymbolDesignValues(this.Control, new ISymbolDesignItem[] {
									new SymbolDesignItemType<SSymbolTrackBarController>( "TrackBar" ),
									new SymbolDesignItemType<SSymbolTextController>( "Text" ),
									new SymbolDesignItemType<SSymbolKnobController>( "Knob" ),
									new SymbolDesignItemType<SSymbolFaderValueController>( "KnobValue" ) } );
					    o.Value = itm;
					}
					else if (o.Name == "Control Prop.")
					{
						o.Value = this.Control.GetPropertyBag();
					}
					break;
				case SMsg.SET_PROPERTY:
					SMsgProperty sMsgProp = (SMsgProperty)param;
					this.GetProperty(sMsgProp.Name);
					if (sMsgProp.Name == VSynth.Resources.Strings.Control)
					{
						SymbolDesignValues pSet = sMsgProp.Value as SymbolDesignValues;
						// The swap runs in this order: deselect, unhook the old control so it no
						// longer reports to this group, clear its value, hook the new one, store
						// it under "Control", push the struct range, keep the old location, then
						// select again.
						this.Selected = false;
						SSymbol oldSym = this.Control;
						oldSym.OnMsgCallback -= new MsgCallback(this.ControlMessage);
						oldSym.Msg((int)SMsg.SET_VALUE, null);
						SSymbol newSym = pSet.SelectedSymbol;
						newSym.OnMsgCallback += new MsgCallback(this.ControlMessage);
						this.Control = newSym;
						newSym.Msg((int)SMsg.SET_VALUE, this.GetStructSymbolValue());
						newSym.Location = oldSym.Location;
						this.Selected = true;
					}
					else if (sMsgProp.Name == SymbolLib.Resources.Strings.Name)
					{
						this.Control.Msg(msg, param);
					}

					break;
				case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
					// Once the base has connected the panel and struct symbols, the struct's range
					// is pushed into the control so that it shows the current value.
					base.Msg(msg, param);
					this.Control.Msg((int)SMsg.SET_VALUE, this.GetStructSymbolValue());
					break;
				case SMsg.CREATE_TRACKER:
					SMsgType<SSymbol> sMsgTracker = (SMsgType<SSymbol>)param;
					// The control may supply its own tracker; only if it leaves Value null does
					// the group fall back to a resize tracker on itself.
					this.Control.Msg(msg, param);
					if (sMsgTracker.Value == null)
						sMsgTracker.Value = new SSymbolTrackerResize(this);
					break;
				case SMsgVSynth.GET_PROPERTIES_BAG:
					res = base.Msg(msg, param);
					ExpandablePropertyBag pSpecs = (ExpandablePropertyBag)param;
					// Both entries are added only while the fader is visible; their names are the
					// keys that GET_PROPERTY and SET_PROPERTY test for.
					if (this.Visible)
					{
						pSpecs.Properties.Add(new PropertySpec(VSynth.Resources.Strings.Control, 
							typeof(SymbolDesignValues),
							VSynth.Resources.Strings.Panel, "Select Fader Type",
							null, typeof( SymbolDesignEditor ),
							string.Empty ) );
						pSpecs.Properties.Add(new PropertySpec("Control Prop.", typeof(ExpandablePropertyBag), VSynth.Resources.Strings.Panel ));
					}
					break;
				default:
					res = base.Msg(msg, param);
					int m = PanelWrapper.Msg(this, msg, param);
					if (m != SMsg.NONE) res = m;
					break;
			}
			return res;
		}
    }
}
