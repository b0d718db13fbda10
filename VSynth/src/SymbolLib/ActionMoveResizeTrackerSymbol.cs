/*
 * Records one move-and-resize of a symbol as an undoable action. Do shifts and resizes the symbol
 * by the stored deltas, then applies the same deltas to the tracker in the group whose RefSymbol
 * is that symbol, so the frame stays on the symbol. Undo returns a fresh action with all four
 * deltas negated, reusing the same group, symbol and info.
 */
using System.Collections.Generic;
using BaseLib;

namespace SymbolLib
{
    /// <summary>
    /// ActionMoveResizeTrackerSymbol
    /// </summary>
    public class ActionMoveResizeTrackerSymbol : Action
    {
        private SSymbolGroup _SymbolGroupTracker;
        private SSymbol _Symbol;

        private int _DiffX;
        private int _DiffY;
        private int _DiffW;
        private int _DiffH;

        public ActionMoveResizeTrackerSymbol(SSymbolGroup symbolGroupTracker, SSymbol symbol,
            int diffX, int diffY, int diffW, int diffH, ActionInfo actionInfo = null)
        {
            _SymbolGroupTracker = symbolGroupTracker;
            _Symbol = symbol;
            _DiffX = diffX;
            _DiffY = diffY;
            _DiffW = diffW;
            _DiffH = diffH;
            this.Info = actionInfo;
        }

        public override void Do()
        {
            _Symbol.Offset(_DiffX, _DiffY, true);
            _Symbol.Resize(_DiffW, _DiffH, true);

            // Only the first matching tracker is adjusted; if no tracker refers to the symbol, the
            // symbol moves alone.
            foreach (SSymbol symbol in (List<SSymbol>)_SymbolGroupTracker.List)
            {
                SSymbolTracker symbolTracker = symbol as SSymbolTracker;

                if (symbolTracker != null && symbolTracker.RefSymbol == _Symbol)
                {
                    symbolTracker.Offset(_DiffX, _DiffY, true);
                    symbolTracker.Resize(_DiffW, _DiffH, true);
                    break;
                }
            }

            // The scroller is refreshed after the change; this is skipped when the symbol has no
            // manager.
            SSymbolManager symbolManager = _Symbol.SymbolManager;
            if (symbolManager != null)
                symbolManager.UpdateScroller();
        }

        public override Action Undo()
        {
            // Example: deltas (5, -3, 10, 0) are undone by an action with (-5, 3, -10, 0), applied
            // in the same offset-then-resize order.
            return new ActionMoveResizeTrackerSymbol(_SymbolGroupTracker, _Symbol, -_DiffX, -_DiffY, -_DiffW, -_DiffH, Info);
        }
    }
}
