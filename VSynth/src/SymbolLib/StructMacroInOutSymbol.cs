/*
 * Base for the symbols inside a macro that stand for the macro's own inputs and outputs.
 * MacroSymbol finds the owning macro two parent levels up. PaintImage draws the small chevron
 * image for the button. Msg gives fixed answers for copy type, connections and mono/poly
 * properties, and passes every other message to the base.
 */
using System.Xml.Serialization;

namespace SymbolLib
{
    public class StructMacroInOutSymbol : StructInOutSymbol
    {
		#region Properties
        [XmlIgnore]
        public StructMacroSymbol MacroSymbol
        {
            get
            {
                // The parent must be a symbol group whose own parent is a macro symbol group. Any
                // missing or mismatched link returns null, so callers must check.
                StructMacroSymbolGroup SymbolGroup = (Parent != null) ? ((SSymbol)Parent).Parent as StructMacroSymbolGroup : null;
                return (SymbolGroup == null) ? null : SymbolGroup.MacroSymbol;
            }
        }
        #endregion

        public StructMacroInOutSymbol()
        {
        }

        /// <summary>
        /// Draws two 3-pixel chevrons around the centre (5,5) of a new 10×10 bitmap. For an input
        /// they point right, with tips at x 8 and 4; for an output they point left, with tips at x
        /// 6 and 2. The caller receives the bitmap undisposed.
        /// </summary>
        protected static System.Drawing.Image PaintImage(bool input, System.Drawing.Pen pen)
        {
            System.Drawing.Size size = new System.Drawing.Size(10, 10);
            System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(size.Width, size.Height);
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bmp))
            {
                int heightDiv2 = size.Height >> 1;
                int widthDiv2 = size.Width >> 1;
                if (input)
                {
                    graphics.DrawLine(pen, widthDiv2 + 3, heightDiv2, widthDiv2 + 3 - 3, heightDiv2 - 3);
                    graphics.DrawLine(pen, widthDiv2 + 3, heightDiv2, widthDiv2 + 3 - 3, heightDiv2 + 3);
                    graphics.DrawLine(pen, widthDiv2 - 1, heightDiv2, widthDiv2 - 1 - 3, heightDiv2 - 3);
                    graphics.DrawLine(pen, widthDiv2 - 1, heightDiv2, widthDiv2 - 1 - 3, heightDiv2 + 3);
                }
                else
                {
                    graphics.DrawLine(pen, widthDiv2 + 1, heightDiv2, widthDiv2 + 1 + 3, heightDiv2 - 3);
                    graphics.DrawLine(pen, widthDiv2 + 1, heightDiv2, widthDiv2 + 1 + 3, heightDiv2 + 3);
                    graphics.DrawLine(pen, widthDiv2 - 3, heightDiv2, widthDiv2 - 3 + 3, heightDiv2 - 3);
                    graphics.DrawLine(pen, widthDiv2 - 3, heightDiv2, widthDiv2 - 3 + 3, heightDiv2 + 3);
                }
            }
            return bmp;
        }

		#region OnMsgCallback
		public override int Msg(int msg, object param)
		{
            int result = 0;
			
			switch (msg)
			{
			case SMsgVSynth.GET_COPY_DATA_TYPE:
                result = 8;
				break;

            case SMsgVSynth.MODULE_ACCEPT_CONNECTION:
                // Answers 0 when the other end is also a macro in/out symbol, and 1 for anything
                // else.
                result = (param is StructMacroInOutSymbol) ? 0 : 1;
				break;

			case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
			// These mono/poly messages are answered with 1 without calling the base.
			case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                result = 1;
				break;

			default:
				result = base.Msg(msg, param);
				break;
			}

			return result;
		}
		#endregion
	}
}
