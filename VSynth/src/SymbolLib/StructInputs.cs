using System.Drawing;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace SymbolLib
{
    /// <summary>
    /// Input column with every pin flush to the left edge.
    /// </summary>
    public class StructInputs : StructInOutputs
    {

        public StructInputs() : base()
        {
        }

        /// <summary>
        /// Return input for Name
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public StructInput GetInput(string name)
        {
            return GetNameSymbol(name) as StructInput;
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
                // Resize first, so GetRect already holds the new bounds when the pin positions are
                // computed. The message returns 0 and is not passed to base.
                case SMsg.ALIGN:                    
                    //- Calculate right size
                    Size size = MinimumSize;
                    ResizeTo(size.Width, size.Height, false);
                    //- Align
                    Rectangle rect = GetRect;
                    // Starts Distance below the top and steps by pin height plus the gap. This is
                    // the same spacing that MINIMUM_SIZE sums up.
                    int y = rect.Top + Distance;
                    foreach (SSymbol symbol in List)
                    {
                        symbol.MoveTo(rect.Left, y, false);
                        y += symbol.Size.Height + DistanceBetweenSymbols;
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
