/*
 * Static helpers that tie a panel symbol to its surroundings: the enclosing PanelSymbolGroup, its
 * sound module, its tracker group, and the matching struct symbol found under the same name in
 * that group's other symbol group. Msg builds panel selection on top of them: a left click selects
 * the symbol, SELECT adds a tracker and DESELECT removes it, and each change is mirrored onto the
 * struct counterpart, or reported through UpdateActionStatus when there is none. ISSELECT is
 * answered by whether a tracker exists.
 */
using System.Collections.Generic;

namespace SymbolLib {
    /// <summary>
    /// Wrapper for IPanel
    /// </summary>
    public static class PanelWrapper {
        //------------------------------------------------------------------
        #region Hierarchy
        //------------------------------------------------------------------
        public static PanelSymbolGroup GetParentPanelSymbolGroup(SSymbol symbol) {
            // Walks up the parent chain to the nearest PanelSymbolGroup; the result is null when
            // the symbol is not inside one.
            return symbol.GetParentSymbolType<PanelSymbolGroup>() as PanelSymbolGroup;
        }

        public static VSynth.Sound.SoundModule GetSoundModule(SSymbol symbol) {
            PanelSymbolGroup psg = GetParentPanelSymbolGroup(symbol);
            if (psg == null)
                return null;
            return psg.SoundModule;
        }

        public static SSymbolGroup GetTrackerGroup(SSymbol symbol) {
            // Requires the symbol to sit inside a PanelSymbolGroup, because the result is used
            // without a null check.
            return GetParentPanelSymbolGroup(symbol).Tracker;
        }

        public static SSymbolTracker GetSymbolTracker(SSymbol symbol) {
            PanelSymbolGroup psg = GetParentPanelSymbolGroup(symbol);
            if (psg == null || psg.Tracker == null)
                return null;
            // Every entry of the tracker group is cast to SSymbolTracker, so the group must hold
            // only trackers; the first tracker whose RefSymbol is this symbol is returned, or null
            // if there is none.
            return psg.Tracker.List.Find(delegate(SSymbol s) {
                return ((SSymbolTracker)(object)s).RefSymbol == symbol;
            }) as SSymbolTracker;
        }

        public static StructSymbolGroup GetOtherStructSymbolGroup(SSymbol symbol) {
            PanelSymbolGroup psg = GetParentPanelSymbolGroup(symbol);
            if (psg == null)
                return null;
            return psg.OtherSymbolGroup as StructSymbolGroup;
        }

        public static StructBaseSymbol GetOtherStructSymbol(SSymbol symbol) {
            StructSymbolGroup ssg = GetOtherStructSymbolGroup(symbol);
            if (ssg == null)
                return null;
            // Panel and struct symbols are paired by name, so both must carry the same Name.
            return ssg.Symbols.GetNameSymbol(symbol.Name) as StructBaseSymbol;
        }

        /// <summary>
        /// Clears the selection of the whole struct group first, then marks only this symbol.
        /// </summary>
        public static void SelectThis(SSymbol symbol) {
            GetOtherStructSymbolGroup(symbol).Selected = false;
            symbol.Selected = true;
        }
        #endregion

        //------------------------------------------------------------------
        #region Tracking
        //------------------------------------------------------------------
        public static void UpdateTracker(SSymbol symbol, int msg, object param) {
            // Invalidating before and after the message repaints both the old and the new tracker
            // area when the message moves or resizes it.
            SSymbolTracker symbolTracker = GetSymbolTracker(symbol);
            if (symbolTracker != null) {
                symbolTracker.Invalidate();
                symbolTracker.Msg(msg, param);
                symbolTracker.Invalidate();
            }
        }
        #endregion

        //------------------------------------------------------------------
        #region Symbol's handling
        //------------------------------------------------------------------
        public static int Msg(SSymbol symbol, int msg, object param) {
            int ret = 0;
            switch (msg) {
                case SMsg.MOUSE_DOWN:
                    SMsgMouse ms = (SMsgMouse)param;
                    // Only left clicks on this panel group's own paint device select; clicks that
                    // arrive from another device are ignored.
                    if (ms.PaintDevice == GetParentPanelSymbolGroup(symbol).ContextPaintDevice &&
                        ms.Button == System.Windows.Forms.MouseButtons.Left) {
                        //Select
                        bool selShift = (System.Windows.Forms.Control.ModifierKeys & System.Windows.Forms.Keys.Shift) != 0;
                        if (!symbol.Selected) {
                            if (!selShift)
                                GetOtherStructSymbolGroup(symbol).Selected = false;
                            symbol.Selected = true;
                            // While the sound module is not locked, the tracker is placed in
                            // ms.Symbol for the caller's further mouse handling; a locked module
                            // gets no tracker there.
                            if (!GetSoundModule(symbol).Locked)
                                ms.Symbol = GetSymbolTracker(symbol);
                        }
                    }
                    break;

                //Add / Remove Tracker
                case SMsg.SELECT:
                    if (!symbol.Selected) {
                        // CreateTracker may return null, in which case no tracker is added.
                        SSymbol symTracker = symbol.CreateTracker();
                        if (symTracker != null) {
                            SSymbolGroup group = GetTrackerGroup(symbol);
                            group.AddSymbol(symTracker);
                            symTracker.Invalidate();
                        }
                        StructBaseSymbol structSym = GetOtherStructSymbol(symbol);
                        // Selecting the struct counterpart mirrors the selection; symbols without
                        // a counterpart refresh their action status instead.
                        if (structSym != null)
                            structSym.Selected = true;
                        else
                            symbol.UpdateActionStatus();
                    }
                    break;

                case SMsg.DESELECT:
                    if (symbol.Selected) {
                        // Requires that the selected symbol has a tracker in the group; the
                        // tracker is invalidated before removal so its area gets repainted.
                        SSymbolTracker symbolTracker = GetSymbolTracker(symbol);
                        symbolTracker.Invalidate();
                        SSymbolGroup group = GetTrackerGroup(symbol);
                        group.RemoveSymbol(symbolTracker);
                        symbol.Invalidate();
                        // After removal both the symbol and the whole tracker group are repainted.
                        GetTrackerGroup(symbol).Invalidate();
                        StructBaseSymbol structSym = GetOtherStructSymbol(symbol);
                        if (structSym != null) {
                            // A hidden panel symbol leaves its struct counterpart selected.
                            if (symbol.Visible)
                                structSym.Selected = false;
                        }
                        else
                            symbol.UpdateActionStatus();
                    }
                    break;
                case SMsg.ISSELECT:
                    // Message SMsg.ISSELECT answers 1 if a tracker exists for the symbol, else 0.
                    ret = (GetSymbolTracker(symbol) != null) ? 1 : 0;
                    break;

                case SMsgVSynth.GET_COPY_DATA_TYPE:
                    ret = 1;
                    break;
            }
            return ret;
        }
        #endregion

    }
}
