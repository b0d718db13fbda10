/*
 * Static helpers shared by symbols that exist in both a structure view and a panel view. They
 * locate a symbol's parent StructSymbolGroup and, through it, the sound module, the tracker group,
 * the symbol's own tracker and its same-named panel counterpart. Msg keeps selection in step
 * across the two views. A symbol counts as selected exactly when it has a tracker in the tracker
 * group: SELECT adds one and DESELECT removes it.
 */
using System;
using System.Windows.Forms;
using VSynth.Sound;

namespace SymbolLib
{
	public static class StructWrapper
	{ 
		#region Struct

		public static StructSymbolGroup GetParentStructSymbolGroup(SSymbol symbol)
		{
			return symbol.GetParentSymbolType<StructSymbolGroup>() as StructSymbolGroup; 
		}

		public static SoundModule GetSoundModule(SSymbol symbol)
		{
			StructSymbolGroup parent = GetParentStructSymbolGroup(symbol);

			return parent == null ? null : parent.SoundModule; 
		}

		/// <summary>
		/// Unlike the other lookups, this one dereferences the parent without a null check.
		/// </summary>
		public static SSymbolGroup GetTrackerGroup(SSymbol symbol)
		{
			return GetParentStructSymbolGroup(symbol).Tracker;
		}

		public static SSymbolTracker GetSymbolTracker(SSymbol symbol)
		{
			StructSymbolGroup parent = GetParentStructSymbolGroup(symbol);

			// A symbol's tracker is the tracker whose RefSymbol is the symbol; null when there is
			// no parent, no tracker group or no match.
			return parent == null ? null : parent.Tracker == null ? null : parent.Tracker.List.Find(delegate(SSymbol s)
			{
				SSymbolTracker sym = (SSymbolTracker)s;
				return sym.RefSymbol == symbol;
			}) as SSymbolTracker;
		}

		public static void UpdateTracker(SSymbol symbol, int msg, object param)
		{
			SSymbolTracker tracker = GetSymbolTracker(symbol);

			if(tracker != null)
			{
				// Invalidating before and after the message makes both the old and the new tracker
				// area repaint.
				tracker.Invalidate();
				tracker.Msg(msg, param);
				tracker.Invalidate();
			}
		}

		public static PanelSymbolGroup GetOtherPanelSymbolGroup(SSymbol symbol)
		{
			StructSymbolGroup parent = GetParentStructSymbolGroup(symbol);

			return parent == null ? null : parent.OtherSymbolGroup;
		}

		public static StructBaseSymbol GetOtherPanelSymbol(SSymbol symbol)
		{
			PanelSymbolGroup otherGroup = GetOtherPanelSymbolGroup(symbol);

			// Counterparts are matched by name only, so structure and panel symbols must share
			// names.
			return otherGroup == null ? null : otherGroup.Symbols.GetNameSymbol(symbol.Name) as StructBaseSymbol;
		}

		public static void SelectThis(SSymbol symbol)
		{
			GetOtherPanelSymbolGroup(symbol).Selected = false;
			symbol.Selected = true;
		}
		#endregion

		public static int Msg(SSymbol symbol, int msg, object param)//Wenn ein Symbol eine Version in Panel und Struct haben soll, muss es diese Funktion aufrufen
		{
			int result = 0;

			switch(msg)
			{
				case SMsg.MOUSE_DOWN :
					SMsgMouse sMsgMouse = (SMsgMouse)param;

					// Only an unmodified or Shift left click on an unselected symbol in this
					// structure view's own paint device is handled; without Shift the panel-side
					// selection is cleared first.
					if(sMsgMouse.PaintDevice == GetParentStructSymbolGroup(symbol).ContextPaintDevice && sMsgMouse.Button == MouseButtons.Left && symbol.Selected == false)
					{	
						if((Control.ModifierKeys & Keys.Shift) == 0)
						{
							GetOtherPanelSymbolGroup(symbol).Selected = false;
						}

						symbol.Selected = true;

						// A locked module still allows selection but hands back no tracker, so the
						// symbol cannot be dragged.
						if(GetSoundModule(symbol).Locked == true)
						{
							break;
						}

						sMsgMouse.Symbol = GetSymbolTracker(symbol);
					}
					break;

				case SMsg.SELECT :
					// Acts only when moving from unselected; a panel counterpart, if present, is
					// selected as well, otherwise the action status is refreshed here.
					if(symbol.Selected == false)
					{
						SSymbol tracker = symbol.CreateTracker();

						if(tracker != null)
						{
							SSymbolGroup sGroup =  GetTrackerGroup(symbol);
							sGroup.AddSymbol(tracker);
							tracker.Invalidate();
						}

						StructBaseSymbol otherSymbol = GetOtherPanelSymbol(symbol);

						if(otherSymbol != null)
						{
							otherSymbol.Selected = true;//-> DoThisOnSelect
						}
						else
						{
							symbol.UpdateActionStatus();
						}
					}
					break;

				case SMsg.DESELECT :
					if(symbol.Selected == true)
					{
						SSymbolTracker tracker = GetSymbolTracker(symbol);
						tracker.Invalidate();
						GetTrackerGroup(symbol).RemoveSymbol(tracker);
						symbol.Invalidate();
						GetTrackerGroup(symbol).Invalidate();
						StructBaseSymbol otherSymbol = GetOtherPanelSymbol(symbol);

						if(otherSymbol != null)
						{
							// For an invisible symbol the panel counterpart is left as it is after
							// the tracker has been removed.
							if(symbol.Visible == false)
							{
								break;
							}

							otherSymbol.Selected = false;//-> DoThisOnSelect
						}
						else
						{
							symbol.UpdateActionStatus();
						}
					}
					break;

				case SMsg.ISSELECT :
					// Selection state is derived from whether a tracker exists, not from the
					// Selected flag.
					result = GetSymbolTracker(symbol) == null ? 0 : 1;
					break;

				case SMsgVSynth.GET_COPY_DATA_TYPE :
					result = 2;
					break;
			}
			return result;
		}
	}
}
