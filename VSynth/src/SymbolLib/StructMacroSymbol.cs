/*
 * Wraps a sub-patch, ClientSymbolGroup, as one structure symbol and forwards script values and
 * most messages into it. Inner symbols are matched by the name of the requested in/output. The
 * paired panel symbol, created on request as a PanelMacroSymbol, controls visibility. Create must
 * run before messages are handled, because it links the sub-group back to this symbol.
 */
using System.Windows.Forms;
using PropBag;
using VSynth.Sound;

namespace SymbolLib
{
	/// <summary>
	/// Summary description for StructMacroSymbol.
	/// </summary>
	public class StructMacroSymbol : StructInOutSymbol
	{
		public StructMacroSymbolGroup ClientSymbolGroup;

		/// <summary>
		/// Returns null when there is no sound module or it has no sound control, so callers only
		/// need one null check.
		/// </summary>
		private VSynth.SoundUserControl GetSoundForm()
		{
			SoundModule module = this.SoundModule;

			if(module != null)
			{
				VSynth.SoundUserControl module1 = module.SoundControl;
				if(module1 != null)
				{
					return module1;
				}
			}
			return null;
		}

		/// <summary>
		/// Erstellt eine Instanz des Symbols.
		/// </summary>
		public StructMacroSymbol()
		{
			
		}

		#region Create
		public override void Create(bool stream)
		{
			base.Create(stream);

			if(!stream)
			{
				TitleBar.Text = "Macro";
				// On the stream path ClientSymbolGroup is not created here, so it must already be
				// assigned before Create, since it is dereferenced below.
				ClientSymbolGroup = new StructMacroSymbolGroup();
			}

			SetImageButton(VSynth.Properties.Resources.macroImage, true, false);
			this.ImageButton.ToolTipText = "Open/Show Macro";
			base.Align();
			this.ClientSymbolGroup.Create(stream);
			this.ClientSymbolGroup.MacroSymbol = this;
		}
		#endregion

		public override string Script_GetValue(StructInOutput InOutput)
		{
			// A port's value is taken from the inner symbol whose name equals the port name; the
			// result is cast to StructInOutSymbol and used without a null check.
			StructInOutSymbol symbol = this.ClientSymbolGroup.Symbols.GetNameSymbol(InOutput.Name) as StructInOutSymbol;

			return symbol.Script_GetValue(InOutput);
		}
		
		#region Msg
	    public override int Msg(int msg, object param)
		{
			int result = 0;

			switch(msg)
			{	
				case SMsg.BROADCAST :
					result = base.Msg(msg, param);

					// The sub-patch gets the broadcast only when the base class leaves it unhandled,
					// that is, when base.Msg returns 0.
					if(result == 0)
					{
						result = this.ClientSymbolGroup.Msg(msg, param);
					}
					break;

				// A button click inside the symbol opens the macro editor, and result 1 marks the
				// message as handled.
				case SMsg.MSG_SYMBOL :
					// A click on the image button opens the macro editor; returning 1 marks it as
					// handled.
					SMsgSymbol cmsg = (SMsgSymbol)param;

					if(cmsg.Msg == SMsg.BUTTON)
					{
						this.OpenMacroForm();
						result = 1;
					}
					 break;

				case SMsg.ACTION_USER :
					SMsgActionUser smsgButton = (SMsgActionUser)param;

					if(smsgButton.Msg == SMsg.BUTTON)
					{
						
					}
                     break;

				case SMsg.GET_PROPERTYBAG:
                     base.Msg(msg, param);

                     SMsgType<ExpandablePropertyBag> sMsgCreatePropBag = (SMsgType<ExpandablePropertyBag>)param;
					sMsgCreatePropBag.Value.Properties.Add(new PropertySpec(SymbolLib.Resources.Strings.Visible, typeof(bool), VSynth.Resources.Strings.Panel, "Set Visible", true));

					break;

				case SMsg.GET_PROPERTY:
                    base.Msg(msg, param);

					SMsgProperty sMsgGPdummy = (SMsgProperty)param;
					if(sMsgGPdummy.Name == SymbolLib.Resources.Strings.Visible)
					{
						// When no panel counterpart exists, Value is left as the base class set
						// it.
						SSymbol symbol = this.OtherPanelSymbol;

						if(symbol != null)
						{
							sMsgGPdummy.Value = symbol.Visible;
						}
					}
					break;

				case SMsg.SET_PROPERTY:
                    base.Msg(msg, param);

					SMsgProperty sMsgSPdummy = (SMsgProperty)param;
					if(sMsgSPdummy.Name == SymbolLib.Resources.Strings.Name)
					{
						// Renaming the macro also sets the Text of its matching symbol found
						// through the sound control.
						SSymbol macroSymbol = this.SoundModule.SoundControl.FindMacroSymbol(this);

						if(macroSymbol != null)
						{
							macroSymbol.SetProperty(SymbolLib.Resources.Strings.Text, sMsgSPdummy.Value, false);
						}
					}
					else if(sMsgSPdummy.Name == SymbolLib.Resources.Strings.Visible)
					{
						SSymbol symbol = this.OtherPanelSymbol;
						symbol.Visible = (bool)sMsgSPdummy.Value;
						// The panel symbol keeps this symbol's selection only while visible;
						// hiding it always deselects it.
						symbol.Selected = symbol.Visible == true ? this.Selected : false;
					}
					break;

				case SMsg.USER_OPEN:
					base.Msg(msg, param);
					this.ClientSymbolGroup.Msg(SMsg.USER_OPEN, null);
					break;

				case SMsg.USER_CLOSE:
				// Both close and removal forward to the sub-group with a null parameter and then
				// remove the macro editor; the base class is not called for these.
				case SMsg.REMOVE_SYMBOL:
					this.ClientSymbolGroup.Msg(msg, null);

					VSynth.SoundUserControl soundForm = GetSoundForm();

					if(soundForm != null)
					{
						soundForm.RemoveMacroForm(this, false);
					}
					break;

				case SMsgVSynth.GET_STRUCTINOUTSYMBOL:
					SMsgTypeEx<StructInOutput, StructInOutSymbol> sMsgInOutput = (SMsgTypeEx<StructInOutput, StructInOutSymbol>)param;
					sMsgInOutput.Value2 = this.ClientSymbolGroup.Symbols.GetNameSymbol(sMsgInOutput.Value1.Name) as StructInOutSymbol;
					break;

				case SMsgVSynth.CREATE_OTHER_SYMBOL:
					SMsgType<SSymbol> sMsgPanelSymbol = (SMsgType<SSymbol>)param;
					sMsgPanelSymbol.Value = new PanelMacroSymbol();
					sMsgPanelSymbol.Value.Create(false);
					result = 1;
					break;

				case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
					PanelMacroSymbol panelMacroSymbol = (PanelMacroSymbol)param;
					this.ClientSymbolGroup.Msg(SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS, panelMacroSymbol.ClientSymbolGroup);
					break;

				case SMsgVSynth.MODULE_CHECK_ACTIVE:
					SMsgVSynth.SMsgCheckActive sMsgCheckActive = (SMsgVSynth.SMsgCheckActive)param;
					// The inner symbol must be looked up before InOutput is cleared; the check is
					// then delegated to it with the cleared message.
					SSymbol activeSymbol = this.ClientSymbolGroup.Symbols.GetNameSymbol(sMsgCheckActive.InOutput.Name);
					sMsgCheckActive.InOutput = null;
					result = activeSymbol.Msg(msg, param);
					break;

				case SMsgVSynth.MODULES_SET_INACTIVE:
					base.Msg(msg, param);
					this.ClientSymbolGroup.Msg(msg, param);
					break;

				case SMsgVSynth.MODULES_GET_ACTIVE_LIST:
					this.ClientSymbolGroup.Msg(msg, param);
					break;

				default:
                    result = base.Msg(msg, param);
                    break;
			}
			return result;
		}

		/// <summary>
		/// Selecting first makes this macro the current selection before its editor is shown.
		/// </summary>
		public void OpenMacroForm()
		{
			this.SelectThis();
			this.SoundModule.SoundControl.ShowMacroForm(this);
		}
		#endregion

		
	}
}
