using System.Drawing.Design;
using System.Xml.Serialization;
using VSynth.Script;

namespace SymbolLib
{
    //
	// StructMacroSymbolGroup
	//
	public class StructMacroSymbolGroup : StructSymbolGroup 
	{
		[XmlIgnore]
		public StructMacroSymbol MacroSymbol;

		public StructMacroSymbolGroup() 
		{
		}

		public override int Msg(int msg, object param)
		{
			int ret = 0;
			switch (msg) 
			{
			case Msgs.GetSoundXmlType :
				// Marks this group as a macro in the sound XML.
				ret = SoundXmlTypes.Macro;
				break;
			default :
				ret = base.Msg(msg, param);
				break;
			}

			return ret;
		}
	}
}
