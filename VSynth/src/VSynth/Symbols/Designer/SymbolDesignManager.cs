/*
 * Turns a symbol surface into a designer where symbols are selected, dragged, moved and resized.
 * Each selected symbol gets a tracker in TrackerSymbols that refers back to it through RefSymbol,
 * and both groups are registered with SymbolManager in the constructor. Mouse-down either hands
 * the gesture to SymbolManager or changes the selection. It stores the active tracker in
 * _SymbolTracker so that mouse-move and mouse-up keep forwarding until release. Arrow keys move
 * the selection, or resize it with Shift, through actions run by the action manager.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using SymbolLib;
using BaseLib;
using VSynth.Symbols;

namespace VSynth.Symbols.Designer
{
	[DesignerCategory("")]
	public class SymbolDesignManager : SymbolControlManager
	{
		public bool EnableRubberBand;
		private RubberBand _RubberBand;

		public SSymbolGroup TrackerSymbols;
		public SSymbolGroup Symbols;

		private SymbolTrackerDesignWrapper _SymbolTrackerDesignWrapper;
		private SSymbolTracker _SymbolTracker;

		public SymbolDesignManager()
			: base(new SSymbolManager())
		{
			Symbols = new SSymbolGroup();
			SymbolManager.AddSymbol(Symbols).Create(false);

			TrackerSymbols = new SSymbolGroup();
			SymbolManager.AddSymbol(TrackerSymbols).Create(false);

			// The wrapper is attached to each tracker created on mouse-down and calls back into
			// this manager to drop a tracker when its symbol is deselected.
			_SymbolTrackerDesignWrapper = new SymbolTrackerDesignWrapper();
			_SymbolTrackerDesignWrapper.SymbolDesignManager=this;
		}

		public SSymbolTracker FindTracker(SSymbol symbol)
		{
			return TrackerSymbols.List.Find(s => (s as SSymbolTracker).RefSymbol == symbol) as SSymbolTracker;
		}

		public SSymbolTracker FindTracker(Point point)
		{
			SSymbol symbol=TrackerSymbols.HitTest(point);
			// Returns null when no child of the tracker group is hit, or when what
			// GetSymbolBeforeTopSymbol yields is not an SSymbolTracker.
			return symbol==null ? null : symbol.GetSymbolBeforeTopSymbol(TrackerSymbols) as SSymbolTracker;
		}

		public SSymbolList GetSelectedSymbols()
		{
			SSymbolList symbols = new SSymbolList();
			// Every item in TrackerSymbols must be an SSymbolTracker; any other type would throw
			// InvalidCastException in this foreach.
			foreach (SSymbolTracker t in TrackerSymbols.List)
			{
				symbols.Add(t.RefSymbol);
			}
			return symbols;
		}

		protected override void OnPaintAfter(PaintEventArgs p)
		{
			if (_RubberBand != null)
			{
				_RubberBand.Paint(p);
			}
		}

		protected override void Panel_MouseDown(object sender, MouseEventArgs e)
		{
			Point p = PaintDevice.ViewToDoc(e.Location);
			_SymbolTracker = FindTracker(p);

			if (_SymbolTracker != null)
			{
				SymbolManager.MouseDown(PaintDevice, e);
			}
			else
			{
				SSymbol curSymbol = SymbolManager.HitTest(p);

				if (curSymbol == null)
				{
					TrackerSymbols.List.Clear();
				}
				else if (curSymbol.GetType().IsSubclassOf(typeof(SSymbolTracker)))
				{
					SymbolManager.MouseDown(PaintDevice, e);
				}
				else
				{
					// Without Shift the click replaces the selection; with Shift the symbol is
					// added to it.
					if ((ModifierKeys & Keys.Shift) == 0)
					{
						TrackerSymbols.List.Clear();
					}

					SSymbolTracker curLayerTrackerSymbol = FindTracker(curSymbol);

					if (curLayerTrackerSymbol == null)
					{
						curLayerTrackerSymbol = new SSymbolTrackerResize(curSymbol);// Necesar pentru adaugarea simbolului tinta
						curLayerTrackerSymbol._SymbolTrackerWrapper = _SymbolTrackerDesignWrapper;

						curLayerTrackerSymbol.Create(false);
						TrackerSymbols.AddSymbol(curLayerTrackerSymbol);

						TrackerSymbols.ChangeIndex(curLayerTrackerSymbol, false);

						// Sends a MOUSE_DOWN carrying just the pressed button to the tracker
						// group. It then records the new tracker so that the following moves and
						// the mouse-up are forwarded to SymbolManager.
						SMsgMouse msg = new SMsgMouse();
						msg.Button = e.Button;

						TrackerSymbols.Msg((int)SMsg.MOUSE_DOWN, msg);

						_SymbolTracker = curLayerTrackerSymbol;
					}
					else
					{
						TrackerSymbols.ChangeIndex(curLayerTrackerSymbol, false);//aduce sus ultimul simbol selctat
					}
				}
			}


			SymbolManager.ActionManager.MsgChangeStatus();
			Invalidate();
		}

		protected override void Panel_MouseMove(object sender, MouseEventArgs e)
		{
			Point p = PaintDevice.ViewToDoc(e.Location);
			SSymbolTracker symbolTracker = FindTracker(p);

			// Forwards while a drag started on a tracker is active or while the pointer is over a
			// tracker; elsewhere the cursor resets to the default.
			if (_SymbolTracker != null || symbolTracker != null)
			{
				SymbolManager.MouseMove(PaintDevice, e);
			}
			else
			{
				Cursor = Cursors.Default;
			}

			Invalidate();
		}

		protected override void Panel_MouseUp(object sender, MouseEventArgs e)
		{
			if (_SymbolTracker != null)
			{
				SymbolManager.MouseUp(PaintDevice, e);
			}

			_SymbolTracker = null;
			SymbolManager.ActionManager.MsgChangeStatus();
			Invalidate();
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			int deltaX = 0, deltaY = 0;
			switch (e.KeyCode)
			{
				case Keys.Right:
					deltaX = 1;
					break;
				case Keys.Left:
					deltaX = -1;
					break;
				case Keys.Up:
					deltaY = -1;
					break;
				case Keys.Down:
					deltaY = 1;
					break;
			}

			if ((deltaX != 0) || (deltaY != 0))
			{

				if (TrackerSymbols.List.Count > 0)
				{
					if ((ModifierKeys & Keys.Shift) != 0)
					{
						List<BaseLib.Action> list = null;
						if (deltaX != 0 || deltaY != 0)
						{
							list = new List<BaseLib.Action>();
							foreach (SSymbolTracker s in TrackerSymbols.List)
							{
								Size arrayMinSize = s.RefSymbol.MinimumSize;
								Size arraySize = s.RefSymbol.Size;

								// deltaX and deltaY are shared across the loop, so once one symbol
								// would shrink below its MinimumSize that axis stays zero for the
								// rest. For example, width 10 with minimum 10 and the Left key
								// gives 9 < 10, so deltaX becomes 0.
								if ((deltaX < 0) && (arraySize.Width + deltaX < arrayMinSize.Width))
								{
									deltaX = 0;
								}

								if ((deltaY < 0) && (arraySize.Height + deltaY < arrayMinSize.Height))
								{
									deltaY = 0;
								}

								if ((deltaX != 0) || (deltaY != 0))
								{
									// Only trackers whose type is exactly SSymbolTrackerResize get
									// a resize action.
									if ((s != null) && (s.GetType() == typeof(SSymbolTrackerResize)))
									{
										list.Add(new ActionMoveResizeTrackerSymbol(TrackerSymbols, s.RefSymbol, 0, 0, deltaX, deltaY, null));
									}
								}
							}

							if (list.Count > 0)
							{
								// All per-symbol actions go to the action manager as one macro and
								// run together through Do.
								SymbolManager.ActionManager.Add(MacroAction.CreateAction(list)).Do();
							}
						}
					}
					else
					{
						// Reduce deltaX, deltaY to make the selection fit within the symbol range.

						Rectangle selectedRect = GetSelectedSymbols().GetRect;

						// The limit uses the bounding rectangle of all selected symbols. With Left
						// at 0, the Left key gives -1, so deltaX becomes 0 and nothing moves. Only
						// the left and top edges are limited.
						selectedRect.Offset(new Point(deltaX, deltaY));

						if (selectedRect.Left < 0)
						{
							deltaX = 0;
						}
						if (selectedRect.Top < 0)
						{
							deltaY = 0;
						}

						if ((deltaX != 0) || (deltaY != 0))
						{
							List<BaseLib.Action> list = new List<BaseLib.Action>();
							foreach (SSymbolTracker s in TrackerSymbols.List)
							{
								list.Add(new ActionMoveResizeTrackerSymbol(TrackerSymbols, s.RefSymbol, deltaX, deltaY, 0, 0, null));
							}
							SymbolManager.ActionManager.Add(MacroAction.CreateAction(list)).Do();
						}
					}
				}
			}
		}

		#region SymbolTrackerDesignWrapper

		private class SymbolTrackerDesignWrapper : ISymbolTrackerWrapper
		{
			public SymbolDesignManager SymbolDesignManager;

			#region ISymbolTrackerWrapper Members

			/// <summary>
			/// Only deselection has an effect: it removes the symbol's tracker from TrackerSymbols
			/// if one exists.
			/// </summary>
			public void SelectedSymbol(SSymbol symbol, bool select)
			{
				SSymbolTracker trackerSymbol = SymbolDesignManager.FindTracker(symbol);
				
				if (!select)
				{
					if (trackerSymbol != null)
					{
						SymbolDesignManager.TrackerSymbols.RemoveSymbol(trackerSymbol);
					}
				}
			}

			#endregion
		}

		#endregion
	}
}
