/*
 * Lays out two symbols side by side, sharing the row's width evenly on every resize.
 */
using System.Drawing;
using SymbolLib;
using SymbolLib.Resources;

namespace VSynth.ToolBox
{
    public class SSymbolToolBoxRow : SSymbolGroup
    {
        public SSymbolToolBoxRow(SSymbol symbol1, SSymbol symbol2)
        {
            Create(false);
            AddSymbol(symbol1);
            AddSymbol(symbol2);
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
                case SMsg.RESIZE:
                    // param is the size change, added to the current bounds before the width is
                    // split by integer division. A 100-wide row grown by 21 gives each child 60,
                    // placed at x = 0 and 60, with one pixel left over. Every child gets the full
                    // new height and the row's top.
                    Size offset = (Size)param;
                    Rectangle r = this.GetRect;
                    r.Width += offset.Width;
                    r.Height += offset.Height;
                    int width = r.Width / List.Count;
                    int x = 0;
                    foreach (SSymbol symbol in List)
                    {
                        Rectangle ra = symbol.GetRect;
                        symbol.ResizeTo(width, r.Height, false);
                        symbol.MoveTo(x, r.Top, false);
                        x += width;
                    }
                    break;
                default:
                    result = base.Msg(msg, param);
                    break;
            }
            return result;
        }
    }
}
