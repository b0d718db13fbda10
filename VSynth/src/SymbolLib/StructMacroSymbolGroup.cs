/*
 * A symbol group for macro contents; it answers the copy-data-type query with a fixed mask and
 * passes every other message to StructSymbolGroup.
 */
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
		/// <summary>
		/// A back-reference that XML serialization leaves out.
		/// </summary>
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
			case SMsgVSynth.GET_COPY_DATA_TYPE :
				// A macro group takes struct symbols (2) and macro inputs/outputs (8).
				ret = 2 | 8;
				break;
			default :
				ret = base.Msg(msg, param);
				break;
			}

			return ret;
		}
	}
}
