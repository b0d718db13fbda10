/*
 * Holds a symbol's output pins and, on ALIGN, resizes to the minimum size, then stacks the pins
 * top-down with each pin's right edge on the group's right edge.
 */
using System.Drawing;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace SymbolLib
{
    public class StructOutputs : StructInOutputs
    {

        public StructOutputs() : base()
        {
        }

        /// <summary>
        /// Return output for Name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public StructOutput GetOutput(string name)
        {
            // Null when no symbol has that name or the one found is not a StructOutput.
            return GetNameSymbol(name) as StructOutput;
        }

        public override void Create(bool stream)
        {
            base.Create(stream);
        }
        /// <summary>
        /// Structure Messages
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public override int Msg(int msg, object param)
        {
            int ret = 0;
            switch (msg)
            {
                case SMsg.ALIGN:
                    //- Calculate right size
                    Size size = MinimumSize;
                    ResizeTo(size.Width, size.Height, false);
                    //- Align
                    Rectangle rect = GetRect;
                    // The same spacing that MINIMUM_SIZE sums: Distance from the top, then pin
                    // height plus DistanceBetweenSymbols.
                    int y = rect.Top + Distance;
                    foreach (SSymbol symbol in List)
                    {
                        Size s = symbol.Size;
                        // Right-aligned: with a right edge at 100 and a pin 30 wide, the pin is
                        // placed at x 70.
                        symbol.MoveTo(rect.Right - s.Width, y, false);
                        y += s.Height + DistanceBetweenSymbols;
                    }
                    break;
                default:
                    ret = base.Msg(msg, param);
                    break;
            }
            return ret;
        }
    }
}
