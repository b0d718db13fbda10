/*
 * A visual synth module that owns an input-socket container, an output-socket container, a status
 * lamp and an optional image button, all kept as named child symbols and looked up by name when
 * needed. Undoable actions add and remove sockets while keeping their list position. Activity
 * checks walk upstream along connections by sending MODULE_CHECK_ACTIVE, sharing a visited list
 * and a worker list. Only after the whole walk succeeds are the collected modules switched to
 * ACTIVE. Script helpers swap socket placeholders and the "this." prefix for the generated
 * variable names, and Msg handles layout, properties and the voice mode.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;

using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;

using PropBag;
using BaseLib;

namespace SymbolLib
{
	[Serializable]
	public class StructInOutSymbol : StructBaseSymbol
	{
		/// <summary>
		/// Names of the child symbols that hold the socket containers; Inputs, Outputs, AddInput
		/// and AddOutput all look them up or create them by these names.
		/// </summary>
		public const string sInputs = "Inputs";
		public const string sOutputs = "Outputs";

		/// <summary>
		/// Bevel colors of the image button: the inactive pair is set by SetImageButton and
		/// restored when the mouse leaves, and the active pair is shown while the mouse is over it.
		/// </summary>
		public static Color ImageButtonTopLeftInactiveColor = Color.White;
		public static Color ImageButtonBottomRightInactiveColor = Color.Gray;
		public static Color ImageButtonTopLeftActiveColor = Color.Gray;
		public static Color ImageButtonBottomRightActiveColor = Color.Black;

		/// <summary>
		/// ActiveState reads the state back by comparing the lamp color with StatusActiveColor, so
		/// changing this color at run time makes lamps that are already lit read as ERROR.
		/// </summary>
		public static Color StatusActiveColor = Color.Lime;
		public static Color StatusErrorColor = Color.Red;

		/// <summary>
		/// Not stored anywhere: the getter derives the state from the status lamp's visibility and
		/// back color.
		/// </summary>
		public enum States
			{
			INACTIVE = 0,
			ACTIVE = 1,
			ERROR = 2
			}

		/// <summary>
		/// Gives the property grid a two-choice list for the voice property; SET_PROPERTY turns the
		/// choice into the Mono flag.
		/// </summary>
		private enum VoiceType
			{
			Monophony,
			Polyphony
			}

		#region arrays - undo
		#region action add
		/// <summary>
		/// Undoable insertion of a socket; its Undo builds the matching remove action, and that
		/// action's Undo builds an add action again.
		/// </summary>
		public class ActionAddInOutputSymbol : BaseLib.Action
			{
			private StructInOutSymbol _StructInOutSymbol = null;
			private StructInOutput _InOutput = null;
			private int _Index;

			public ActionAddInOutputSymbol(StructInOutSymbol structInOutSymbol, StructInOutput inOutput, int index = -1)
				{
				_StructInOutSymbol = structInOutSymbol;
				_InOutput = inOutput;
				_Index = index;
				}

			/// <summary>
			/// The runtime type of the socket picks the container, and an index other than -1 then
			/// moves it back to a recorded slot. Align and UpdateScroller run after the change so
			/// the module size and the scroll area match the new socket count.
			/// </summary>
			public override void Do()
				{
				if (_InOutput is StructInput)
					{
					_StructInOutSymbol.AddInput(_InOutput as StructInput);

					if (_Index != -1)
						_StructInOutSymbol.Inputs.ChangeIndex(_InOutput, _Index);
					}
				else
					{
					_StructInOutSymbol.AddOutput(_InOutput as StructOutput);
					if (_Index != -1)
						_StructInOutSymbol.Outputs.ChangeIndex(_InOutput, _Index);
					}

				_StructInOutSymbol.Align();
				_StructInOutSymbol.SymbolManager.UpdateScroller();
				}

			/// <summary>
			/// The remove action learns the socket's position itself when it runs, so no index is
			/// passed here.
			/// </summary>
			public override BaseLib.Action Undo()
				{
				return new StructInOutSymbol.ActionRemoveInOutputSymbol(_StructInOutSymbol, _InOutput);
				}
			}
		#endregion

		#region action remove
		/// <summary>
		/// Undoable removal of a socket that remembers where the socket sat, so that undoing puts
		/// it back at the same position.
		/// </summary>
		public class ActionRemoveInOutputSymbol : BaseLib.Action
			{
			private StructInOutSymbol _StructInOutSymbol = null;
			private StructInOutput _InOutput = null;
			private int _Index;

			public ActionRemoveInOutputSymbol(StructInOutSymbol structInOutSymbol, StructInOutput inOutput)
				{
				_StructInOutSymbol = structInOutSymbol;
				_InOutput = inOutput;
				_Index = -1;
				}

			/// <summary>
			/// The index is read before the removal because it cannot be looked up afterwards; if
			/// Undo runs before Do, _Index is still -1 and the socket is appended at the end.
			/// </summary>
			public override void Do()
				{
				if (_InOutput is StructInput)
					{
					_Index = _StructInOutSymbol.Inputs.List.IndexOf(_InOutput);
					_StructInOutSymbol.RemoveInput(_InOutput as StructInput);
					}
				else
					{
					_Index = _StructInOutSymbol.Outputs.List.IndexOf(_InOutput);
					_StructInOutSymbol.RemoveOutput(_InOutput as StructOutput);
					}

				_StructInOutSymbol.Align();
				_StructInOutSymbol.SymbolManager.UpdateScroller();
				}

			public override BaseLib.Action Undo()
				{
				return new StructInOutSymbol.ActionAddInOutputSymbol(_StructInOutSymbol, _InOutput, _Index);
				}
			}
		#endregion
		#endregion

		#region xml serialisation
		/// <summary>
		/// Not persisted. It is cleared on MODULES_SET_INACTIVE, and Script_Parse uses it as the
		/// replacement for "this.".
		/// </summary>
		[XmlIgnore]
		public string SoundId;

		/// <summary>
		/// Persisted voice mode; SET_PROPERTY copies it to the socket containers only when a
		/// subclass answers SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY.
		/// </summary>
		public bool Mono = false;
		#endregion

		/// <summary>
		/// Created by Create only for a new symbol (stream false); ActiveState and the ALIGN
		/// handler use it without a null check.
		/// </summary>
		[XmlIgnore]
		public SSymbolRectFrame StatusSymbol
			{
			get
				{
				return GetNameSymbol("Status") as SSymbolRectFrame;
				}
			}

		[XmlIgnore]
		public SSymbolImage ImageButton
			{
			get
				{
				return GetNameSymbol("ImageButton") as SSymbolImage;
				}
			set
				{
				ReplaceOrAddSymbol(value, "ImageButton");
				}
			}

		/// <summary>
		/// Creates the image symbol on the first call and reuses it afterwards. The message handler
		/// is attached only when the symbol is new, so calling this again does not subscribe twice.
		/// </summary>
		public void SetImageButton(Image image, bool showAsButton, bool serialize = false)
			{
			bool AddHandler = false;
			SSymbolImage imageButton = ImageButton;
			if (imageButton == null)
				{
				imageButton = new SSymbolImage();
				imageButton.Create(false);
				AddHandler = true;
				}

			if (showAsButton)
				{
				// Adds 2 pixels on each side for the bevel, e.g. a 32x32 image gives a 36x36
				// button with the image centred.
				imageButton.ResizeTo(image.Size.Width + 4, image.Size.Height + 4, false);
				imageButton.SizeMode = PictureBoxSizeMode.CenterImage;
				imageButton.PropTopLeftColor = ImageButtonTopLeftInactiveColor;
				imageButton.PropBottomRightColor = ImageButtonBottomRightInactiveColor;
				imageButton.ThickOutline = 1;
				}
			else imageButton.ThickOutline = 0;

			imageButton.SetImage(image);
			imageButton.Image.Serialize = serialize;
			ImageButton = imageButton;

			if (AddHandler)
				imageButton.OnMsgCallback += OnImageButtonMsg;
			}



		[XmlIgnore]
		public StructInputs Inputs
			{
			get
				{
				return GetNameSymbol(sInputs) as StructInputs;
				}
			}

		[XmlIgnore]
		public StructOutputs Outputs
			{
			get
				{
				return GetNameSymbol(sOutputs) as StructOutputs;
				}
			}

		/// <summary>
		/// Returns the first input in the list, so at least one input must have been added.
		/// </summary>
		[XmlIgnore]
		public StructInput DefaultInput
			{
			get
				{
				return Inputs.List[0] as StructInput;
				}
			}

		[XmlIgnore]
		public StructOutput DefaultOutput
			{
			get
				{
				return Outputs.List[0] as StructOutput;
				}
			}

		/// <summary>
		/// Creates the container lazily on the first input; RemoveInput drops it again once the
		/// last input is gone, so Inputs can be null in between.
		/// </summary>
		public StructInput AddInput(StructInput structInput)
			{
			StructInputs structInputs = Inputs;
			if (Inputs == null)
				{
				structInputs = new StructInputs();
				AddSymbol(structInputs, sInputs).Create(false);
				}
			structInputs.AddInOutput(structInput);

			return structInput;
			}

		public StructOutput AddOutput(StructOutput structOutput)
			{
			StructOutputs structOutputs = Outputs;
			if (Outputs == null)
				{
				structOutputs = new StructOutputs();
				AddSymbol(structOutputs, sOutputs).Create(false);
				}
			structOutputs.AddInOutput(structOutput);

			return structOutput;
			}

		/// <summary>
		/// Once the last socket is removed, the empty container is removed too and Inputs returns
		/// null, which the later null checks and AddInput rely on.
		/// </summary>
		public void RemoveInput(StructInput structInput)
			{
			StructInputs structInputs = Inputs;
			structInputs.RemoveSymbol(structInput);

			if (structInputs.List.Count == 0)
				RemoveSymbol(structInputs);
			}

		public void RemoveOutput(StructOutput structOutput)
			{
			StructOutputs structOutputs = Outputs;
			structOutputs.RemoveSymbol(structOutput);

			if (structOutputs.List.Count == 0)
				RemoveSymbol(structOutputs);
			}

		public StructInOutSymbol()
			{
			}
		#region state management

		[XmlIgnore]
		public States ActiveState
			{
			get
				{
				SSymbolRectFrame statusSymbol = StatusSymbol;

				if (statusSymbol.Visible == false)
					return States.INACTIVE;
				else if (statusSymbol.PropBackColor == StatusActiveColor)
					return States.ACTIVE;
				else
					return States.ERROR;
				}
			set
				{
				SSymbolRectFrame statusSymbol = StatusSymbol;

				switch (value)
					{
					case States.INACTIVE:
						statusSymbol.Visible = false;
						break;
					case States.ACTIVE:
						statusSymbol.Visible = true;
						statusSymbol.PropBackColor = StatusActiveColor;
						break;
					default:
						statusSymbol.Visible = true;
						statusSymbol.PropBackColor = StatusErrorColor;
						break;
					}
				}
			}

		/// <summary>
		/// Sends GET_STRUCTINOUTSYMBOL along with the socket; the Msg handler answers by storing
		/// the module itself in Value2.
		/// </summary>
		public StructInOutSymbol GetStructInOutSymbol(StructInOutput InOutput)
			{
			return SMsgTypeEx<StructInOutput, StructInOutSymbol>.GetValue(this, SMsgVSynth.GET_STRUCTINOUTSYMBOL, InOutput);
			}

		/// <summary>
		/// Depth-first walk upstream through MIDI inputs only. It returns true as soon as it
		/// reaches a module in findSymbols. checkedSymbols collects every module already visited,
		/// so each one is expanded only once and loops do not recurse forever.
		/// </summary>
		public static bool IsMidiConnectionRecursion(List<StructInOutSymbol> findSymbols, StructInOutSymbol nextConnectedSymbol, List<StructInOutSymbol> checkedSymbols)
			{
			if (findSymbols.IndexOf(nextConnectedSymbol) != -1)
				return true;

			// Added before the recursion so that a cycle back to this module is skipped by the
			// IndexOf test below.
			checkedSymbols.Add(nextConnectedSymbol);
			StructInputs structInputs = nextConnectedSymbol.Inputs;
			if (structInputs != null)
				{
				List<SSymbol> structInputMidis = structInputs.FindSymbols(typeof(StructInputMidi), false);
				if (structInputMidis != null)
					{
					foreach (StructInputMidi structInputMidi in structInputMidis)
						{
						List<StructConnection> structConnections = structInputMidi.GetConnections();
						if (structConnections != null)
							{
							foreach (StructConnection structConnection in structConnections)
								{
								StructInOutput structInOutput = structConnection.StructOutput;
								// The loop variable is reused to hold the upstream module that
								// owns the connection's output socket.
								nextConnectedSymbol = structConnection.StructOutputSymbol.GetStructInOutSymbol(structInOutput);
								if(nextConnectedSymbol != null &&
									checkedSymbols.IndexOf(nextConnectedSymbol) == -1 &&
									IsMidiConnectionRecursion(findSymbols, nextConnectedSymbol, checkedSymbols))
									return true;
								}
							}
						}
					}
				}
			return false;
			}

		/// <summary>
		/// Rejects a new connection that would close a MIDI loop. Starting from the module that
		/// feeds the connection, it walks upstream; if it reaches the module that would receive the
		/// signal, the link would form a cycle. Only connections from a MIDI output are checked,
		/// and a failure shows an error box and returns false.
		/// </summary>
		public bool UserCheckMidiInOutConnect(StructConnection structConnection)
			{
			bool success = true;
			StructInOutSymbol Output = ParentStructSymbolGroup.Symbols.GetNameSymbol(structConnection.OutputSymbol) as StructInOutSymbol;
			StructInOutSymbol Input = ParentStructSymbolGroup.Symbols.GetNameSymbol(structConnection.InputSymbol) as StructInOutSymbol;

			if (Input != null)
				{
				List<StructInOutSymbol> findSymbols = new List<StructInOutSymbol>();
				findSymbols.Add(Input);

				// An empty OutputId gives no MIDI output, so the connection is accepted without
				// any walk.
				StructOutputMidi structOutputMidi = String.IsNullOrEmpty(structConnection.OutputId) ? null : Output.Outputs.GetNameSymbol(structConnection.OutputId) as StructOutputMidi;
				if (structOutputMidi != null)
					{

					// Midi Recursion when same Output
					if (Output == Input)
						success = false;
					else if (Output.Inputs != null)
						{
						List<SSymbol> structInputMidis = Output.Inputs.FindSymbols(typeof(StructInputMidi), false);
						if (structInputMidis != null)
							{
							foreach (StructInputMidi structInputMidi in structInputMidis)
								{
								List<StructConnection> structConnections = structInputMidi.GetConnections();
								if (structConnections != null)
									{
									foreach (StructConnection structConnection2 in structConnections)
										{
										StructInOutSymbol nextConnectedSymbol = structConnection2.StructOutputSymbol.GetStructInOutSymbol(structConnection2.StructOutput);
										List<StructInOutSymbol> checkedSymbols = new List<StructInOutSymbol>();
										// Each start connection gets its own visited list, so
										// modules seen from one branch are checked again from
										// another.
										if (IsMidiConnectionRecursion(findSymbols, nextConnectedSymbol, checkedSymbols))
											success = false;
										}
									}
								}
							}
						}
					if (!success)
						MessageBox.Show("Can't connect Modules because there is a Midi Recursion!", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
					}
				}

			return success;
			}

		/// <summary>
		/// Activity check for a module with a single input. This module is added to msgActive.List
		/// first so that cycles stop here. With no connection the input is set to ERROR and 0 is
		/// returned. Otherwise it succeeds if the upstream module is already ACTIVE or already in
		/// WorkerList; if not, and the upstream module is unvisited, it passes the same message
		/// upstream and succeeds when that check does.
		/// </summary>
		protected int DefaultCheckActive(StructInput structInput, SMsgVSynth.SMsgCheckActive msgActive)
			{
			int success = 0;
			// already checked
			msgActive.List.Add(this);

			StructConnection structConnection = structInput.GetConnection();
			if (structConnection == null)
				{
				structInput.SetState(StructInOutSymbol.States.ERROR);
				}
			else if (structInput.GetSetConnectionState())
				{
				StructInOutSymbol outputStructInoutSymbol = structConnection.StructOutputSymbol;
				if (outputStructInoutSymbol.ActiveState == StructInOutSymbol.States.ACTIVE || msgActive.WorkerList.IndexOf(outputStructInoutSymbol) != -1)
					{
					success = 1;
					}
				else if (msgActive.List.IndexOf(outputStructInoutSymbol) == -1)
					{
					msgActive.InOutput = structConnection.StructOutput;
					if (outputStructInoutSymbol.Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msgActive) != 0)
						success = 1;
					}

				// Only modules whose check succeeded join WorkerList; CheckActive later sets
				// exactly these to ACTIVE.
				if (success != 0)
					msgActive.WorkerList.Add(this);
				}

			return success;
			}

		/// <summary>
		/// Activity check that succeeds when any one connected input leads to an active or working
		/// source. Probes use a clone of the message, so the InOutput set on the probe does not
		/// replace the one on msgActive. The loop stops at the first success. Inputs must not be
		/// null.
		/// </summary>
		protected int CheckActiveForOneValidInput(SMsgVSynth.SMsgCheckActive msgActive)
			{
			int success = 0;
			// already checked
			msgActive.List.Add(this);


			foreach (StructInput structInput in Inputs.List)
				{
				StructConnection structConnection = structInput.GetConnection();
				if (structConnection != null && structInput.GetSetConnectionState())
					{
					StructInOutSymbol structInOutSymbol = structConnection.StructOutputSymbol;
					if (structInOutSymbol.ActiveState == StructInOutSymbol.States.ACTIVE || msgActive.WorkerList.IndexOf(structInOutSymbol) != -1)
						{
						success = 1;
						break;
						}

					if (msgActive.List.IndexOf(structInOutSymbol) == -1)
						{
						SMsgVSynth.SMsgCheckActive msg = msgActive.Clone();
						msg.InOutput = structConnection.StructOutput;
						if (structInOutSymbol.Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msg) != 0)
							{
							success = 1;
							break;
							}
						}
					}
				}
			// After a success, the real message is passed to every still-inactive, unvisited
			// upstream module, so that it can add itself to WorkerList and be activated too.
			if (success != 0)
				{
				msgActive.WorkerList.Add(this);

				foreach (StructInput structInput in Inputs.List)
					{
					StructConnection structConnection = structInput.GetConnection();
					if (structConnection != null && structInput.GetSetConnectionState())
						{
						StructInOutSymbol structInOutSymbol = structConnection.StructOutputSymbol;
						if (structInOutSymbol.ActiveState == States.INACTIVE && msgActive.List.IndexOf(structInOutSymbol) == -1)
							{
							msgActive.InOutput = structConnection.StructOutput;
							structInOutSymbol.Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msgActive);
							}
						}
					}

				}

			return success;
			}

		/// <summary>
		/// Activity check that needs every input to be usable. It succeeds at once when there are
		/// no inputs, for example a source module. Any failure sets this module to ERROR.
		/// addToWorkerList decides whether a success adds this module to WorkerList.
		/// </summary>
		protected int CheckActiveForAllValidInputs(SMsgVSynth.SMsgCheckActive msgActive, bool addToWorkerList)
			{
			// Starts at 1 so that a module with no input container counts as active.
			int success = 1;
			// already checked
			msgActive.List.Add(this);

			StructInputs structInputs = Inputs;
			if (structInputs != null)
				{
				// check if all input are connected
				foreach (StructInput structInput in structInputs.List)
					{
					StructConnection structConnection = structInput.GetConnection();
					if (structConnection == null)
						{
						structInput.SetState(StructInOutSymbol.States.ERROR);
						success = 0;
						}
					else if (!structInput.GetSetConnectionState())
						{
						success = 0;
						}
					}
				if (success != 0)
					{
					// With two or more inputs, each inactive upstream branch is first tried with a
					// cloned message. A failing branch then stops the check before the shared
					// message has been passed upstream along any input.
					if (structInputs.List.Count > 1)
						{
						// check if all input connections are active, error or in the msgActive.List
						foreach (StructInput structInput in structInputs.List)
							{
							StructConnection structConnection = structInput.GetConnection();
							StructInOutSymbol structInOutSymbol = structConnection.StructOutputSymbol;
							StructInOutSymbol.States state = structInOutSymbol.ActiveState;
							if (state == States.ERROR)
								{
								success = 0;
								break;
								}
							else if (state == States.INACTIVE && msgActive.List.IndexOf(structInOutSymbol) == -1 && msgActive.WorkerList.IndexOf(structInOutSymbol) == -1)
								{
								SMsgVSynth.SMsgCheckActive msg = msgActive.Clone();
								msg.InOutput = structConnection.StructOutput;
								if (structInOutSymbol.Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msg) == 0)
									{
									success = 0;
									break;
									}
								}
							}
						}

					// Sends the shared message to every upstream module that is still inactive and
					// unvisited, so that their successes land in WorkerList; an upstream module in
					// ERROR fails the check.
					if (success != 0)
						{
						// check if all input connections are active or error
						foreach (StructInput structInput in structInputs.List)
							{
							StructConnection structConnection = structInput.GetConnection();
							StructInOutSymbol structInOutSymbol = structConnection.StructOutputSymbol;
							StructInOutSymbol.States state = structInOutSymbol.ActiveState;
							if (state == States.ERROR)
								{
								success = 0;
								break;
								}
							else if (state == States.INACTIVE && msgActive.List.IndexOf(structInOutSymbol) == -1 && msgActive.WorkerList.IndexOf(structInOutSymbol) == -1)
								{
								msgActive.InOutput = structConnection.StructOutput;
								if (structInOutSymbol.Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msgActive) == 0)
									{
									success = 0;
									break;
									}
								}
							}
						}
					}
				}
			if (success == 0)
				{
				ActiveState = States.ERROR;
				}
			else
				{
				if (addToWorkerList)
					msgActive.WorkerList.Add(this);
				}

			return success;
			}

		/// <summary>
		/// Runs a fresh check starting at this module. Modules are set to ACTIVE only when the
		/// whole check succeeds, and then all of them, taken from WorkerList, are set at once and
		/// added to the caller's list.
		/// </summary>
		protected void CheckActive(SMsgTypeList<StructInOutSymbol> msgWorkerList)
			{
			SMsgVSynth.SMsgCheckActive msg = new SMsgVSynth.SMsgCheckActive();
			if (Msg(SMsgVSynth.MODULE_CHECK_ACTIVE, msg) != 0)
				{
				foreach (StructInOutSymbol s in msg.WorkerList)
					{
					s.ActiveState = StructInOutSymbol.States.ACTIVE;
					msgWorkerList.Add(s);
					}
				}
			}
		#endregion

		#region Script
		/// <summary>
		/// Virtual so that subclasses can return another expression for a socket; by default the
		/// socket gives its own script value.
		/// </summary>
		public virtual string Script_GetValue(StructInOutput InOutput)
			{
			return InOutput.Script_GetValue();
			}

		protected string Script_Input(string value)
			{
			return Inputs.GetInput(value).Script_GetValue();
			}


		public string Script_Output(string value)
			{
			return Outputs.GetOutput(value).Script_GetValue();
			}

		/// <summary>
		/// Builds a line of script text, not a value: Script_Infinity("v") gives
		/// "if(double.IsInfinity(v)) v = 0;".
		/// </summary>
		protected string Script_Infinity(string value)
			{
			return "if(double.IsInfinity(" + value + ")) " + value + " = 0;";
			}
		protected string Script_Infinity_NaN(string value)
			{
			return "if(double.IsInfinity(" + value + ") || double.IsNaN(" + value + ")) " + value + " = 0;";
			}

		/// <summary>
		/// Keeps only the script values whose text starts with an underscore, in input order.
		/// </summary>
		public List<string> Script_GetAllValidInputs()
			{
			List<string> list = new List<string>();
			foreach (StructInput structInput in this.Inputs.List)
				{
				string val = structInput.Script_GetValue();
				if (val.IndexOf('_') == 0)
					list.Add(val);
				}

			return list;
			}

		/// <summary>
		/// Replaces each "{I:key}" or "{O:key}" placeholder with the named socket's script value,
		/// e.g. "{I:A}" becomes Inputs.GetInput("A").Script_GetValue(). string.Replace substitutes
		/// every copy of that placeholder at once, and the loop repeats until IndexOf finds no
		/// placeholder left.
		/// </summary>
		private string Script_ParseInOutput(string script, bool input)
			{
			int endIndex, startIndex = 0;
			do
				{
				startIndex = script.IndexOf(input ? "{I:" : "{O:");
				if (startIndex != -1)
					{
					int keyStart = startIndex + 3;
					// The search for "}" starts one character past the key start, so a key is at
					// least one character long.
					endIndex = script.IndexOf("}", keyStart + 1);

					string key = script.Substring(keyStart, endIndex - keyStart);
					string value = input ? Inputs.GetInput(key).Script_GetValue() : Outputs.GetOutput(key).Script_GetValue();
					script = script.Replace(script.Substring(startIndex, (endIndex + 1) - startIndex), value);
					}
				}
			while (startIndex != -1);

			return script;
			}

		/// <summary>
		/// Output placeholders are replaced first, then input placeholders.
		/// </summary>
		protected string Script_ParseInOutput(string script)
			{
			return Script_ParseInOutput(Script_ParseInOutput(script, false), true);
			}

		/// <summary>
		/// Turns every "this." into SoundId, so "this.NoteOffset" becomes SoundId followed by
		/// "NoteOffset".
		/// </summary>
		public string Script_Parse(string script)
			{
			return script.Replace("this.", SoundId);
			}

		#endregion

		/// <summary>
		/// stream is false for a newly built symbol, which gets a hidden 9x6 status lamp at (62,2).
		/// A loaded symbol already has its children, so only the image button's message handler has
		/// to be attached again.
		/// </summary>
		public override void Create(bool stream)
			{
			base.Create(stream);
			if (!stream)
				{
				SSymbolRectFrame statusSymbol = new SSymbolRectFrame();
				AddSymbol(statusSymbol, "Status").Create(stream);
				statusSymbol.PropBackColor = Color.LightGray;
				statusSymbol.ResizeTo(9, 6, false);
				statusSymbol.MoveTo(62, 2, false);
				statusSymbol.Visible = false;
				}
			else if (ImageButton != null)
				{
				ImageButton.OnMsgCallback += OnImageButtonMsg;
				}
			}

		/// <summary>
		/// Handles the messages the image button forwards to this module. Hovering swaps the bevel
		/// colors to the active pair and leaving restores the inactive pair. Every case returns 0.
		/// </summary>
		int OnImageButtonMsg(SSymbol sender, int msg, object param)
			{
			switch (msg)
				{
				case SMsg.MOUSE_UP:
					// A click counts only inside the button's own area, in local coordinates.
					// If no one handles the edit, this module becomes the only selection.
					Rectangle rect = new Rectangle(Point.Empty, ImageButton.GetRect.Size);
					SMsgMouse mouseMsg = (SMsgMouse)param;
					if (rect.Contains(mouseMsg.RelativePoint))
						if (MsgSymbol(sender, SMsg.BUTTON, param) == 0)
							{
							SymbolManager.Selected = false;
							Selected = true;
							}
					break;
				case SMsg.MOUSE_OVER_ENTER:
					SMsgMouse enterMsg = (SMsgMouse)param;
					SSymbolImage imageButton = ImageButton;
					imageButton.PropTopLeftColor = ImageButtonTopLeftActiveColor;
					imageButton.PropBottomRightColor = ImageButtonBottomRightActiveColor;
					imageButton.Invalidate();
					break;
				case SMsg.MOUSE_OVER_RELEASE:
					SSymbolImage imageButton2 = ImageButton;
					imageButton2.PropTopLeftColor = ImageButtonTopLeftInactiveColor;
					imageButton2.PropBottomRightColor = ImageButtonBottomRightInactiveColor;
					imageButton2.Invalidate();
					break;
				}

			return 0;
			}

		/// <summary>
		/// Puts the input container at the client's left edge and the outputs at its right edge,
		/// both centred vertically: a client 46 high with inputs 40 high places them
		/// (46-40)&gt;&gt;1 = 3 below the top.
		/// </summary>
		protected void AlignInOutputs()
			{
			Rectangle rect = Client.GetRect;
			//Inputs
			StructInOutputs structInputs = Inputs;
			if (structInputs != null)
				{
				structInputs.Align();
				Size size = structInputs.Size;
				Inputs.MoveTo(rect.Left, rect.Top + ((rect.Height - size.Height) >> 1), false);
				}
			//Outputs
			structInputs = Outputs;
			if (Outputs != null)
				{
				structInputs.Align();
				Size size = structInputs.Size;
				Outputs.MoveTo(rect.Right - size.Width, rect.Top + ((rect.Height - size.Height) >> 1), false);
				}

			}

		#region Msg

		/// <summary>
		/// Central message handler; any message not handled here goes to the base class. Answers to
		/// queries such as MODULE_ACCEPT_CONNECTION and HIDDEN come back in the return value.
		/// </summary>
		public override int Msg(int msg, object param)
			{
			int success = 0;
			switch (msg)
				{
				#region other
				// Answers the GetStructInOutSymbol query by putting this module into the message.
				case SMsgVSynth.GET_STRUCTINOUTSYMBOL:
					SMsgTypeEx<StructInOutput, StructInOutSymbol> msgInOut = (SMsgTypeEx<StructInOutput, StructInOutSymbol>)param;
					msgInOut.Value2 = this;
					break;

				case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
					VSynth.Script.ClassScript script = (VSynth.Script.ClassScript)param;
					break;

				// Resets this module: its lamp is hidden, its SoundId is cleared, and the input
				// container gets the same message.
				case SMsgVSynth.MODULES_SET_INACTIVE:
					ActiveState = States.INACTIVE;
					SoundId = "";
					StructInputs structInputs = Inputs;
					if (structInputs != null)
						structInputs.Msg(msg, param);
					Invalidate();
					break;

				// A socket of another module may be wired to this one's (macro in/outs narrow this).
				case SMsgVSynth.MODULE_ACCEPT_CONNECTION:
					success = (param != this) ? 1 : 0;
					break;

				// By default a module is active only when all of its inputs are, and it joins
				// WorkerList when it is.
				case SMsgVSynth.MODULE_CHECK_ACTIVE:
					success = CheckActiveForAllValidInputs((SMsgVSynth.SMsgCheckActive)param, true);
					break;

				case SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS:
					SSymbol otherPanelSymbol = OtherPanelSymbol;
					if (otherPanelSymbol != null)
						otherPanelSymbol.Msg(msg, param);
					break;

				// Height is the tallest of inputs, outputs and image, plus 3 pixels of padding top
				// and bottom. With NewSymbol, the width is the sum of all three widths plus 6. The
				// status lamp is then kept 2 pixels in from the title bar's right edge.
				case SMsg.ALIGN:
					SMsgAlign alignMsg = (SMsgAlign)param;

					Size inputsSize = Size.Empty;
					Size outputsSize = Size.Empty;

					Rectangle imageButtonRect = Rectangle.Empty;

					if (Inputs != null)
						{
						Inputs.Align();
						inputsSize = Inputs.Size;
						}

					if (Outputs != null)
						{
						Outputs.Align();
						outputsSize = Outputs.Size;
						}

					if (ImageButton != null)
						imageButtonRect = ImageButton.GetRect;

					int height = Math.Max(inputsSize.Height, outputsSize.Height);
					height = Math.Max(height, imageButtonRect.Size.Height);
					// Example: inputs 40 high, outputs 30 high and an image 32 high give 40 + 6 =
					// 46.
					height += 3 << 1;

					Size size = Client.Size;
					int width = size.Width;
					if ((alignMsg.Type & SMsgAlign.ETyp.NewSymbol) != 0)
						{
						// With widths of 20, 25 and 32 this gives 20 + 25 + 32 + 6 = 83.
						width = inputsSize.Width + outputsSize.Width + imageButtonRect.Size.Width + 3 * 2;
						width = Math.Max(width, imageButtonRect.Size.Width);
						}

					Client.ResizeTo(width, height, true);
					TitleBar.ResizeTo(width, TitleBar.Rect.Rectangle.Height, true);

					Rectangle clientRect = Client.GetRect;
					AlignInOutputs();

					//ImageButton
					if (ImageButton != null) ImageButton.MoveTo(clientRect.Left + 3 + inputsSize.Width, clientRect.Top + ((clientRect.Height - imageButtonRect.Height) >> 1), false);
					StatusSymbol.MoveTo(TitleBar.GetRect.Right - StatusSymbol.Size.Width - 2, StatusSymbol.Location.Y, false);
					success = base.Msg(msg, param);
					break;
				#endregion

				#region hidden
				// Always answers 1 for this class.
				case SMsgVSynth.HIDDEN:
					success = 1;
					break;
				#endregion

				#region PropertyBag
				// The base class fills the bag first; this code then asks itself whether the voice
				// row applies.
				case SMsg.GET_PROPERTYBAG:
					base.Msg(msg, param);
					SMsgType<ExpandablePropertyBag> propertyBagMsg = (SMsgType<ExpandablePropertyBag>)param;
					// The voice property is shown only for subclasses that answer
					// ADD_PROPERTY_MONOPHONY_POLYPHONY.
					if (Msg(SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY, null) != 0)
						propertyBagMsg.Value.Properties.Add(new PropertySpec(VSynth.Resources.Strings.Voice, typeof(VoiceType), "", "Monophony / Polyphony", VoiceType.Polyphony));
					break;

				case SMsg.GET_PROPERTY:
					base.Msg(msg, param);
					SMsgProperty propertyMsg = (SMsgProperty)param;

					// "DName" and "DSoundId" give read access to the name and the SoundId.
					if (propertyMsg.Name == VSynth.Resources.Strings.Voice)
						propertyMsg.Value = Mono ? VoiceType.Monophony : VoiceType.Polyphony;
					else if (propertyMsg.Name == "DName")
						propertyMsg.Value = Name;
					else if (propertyMsg.Name == "DSoundId")
						propertyMsg.Value = SoundId;
					break;

				case SMsg.SET_PROPERTY:
					base.Msg(msg, param);
					propertyMsg = (SMsgProperty)param;
					if (propertyMsg.Name == VSynth.Resources.Strings.Voice)
						{
						// Mono is stored first; it reaches the socket containers only when a
						// subclass accepts SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY.
						Mono = ((VoiceType)propertyMsg.Value) == VoiceType.Monophony;
						// when the method is not overwriten; don't set Mono
						if (Msg(SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY, null) != 0)
							{
							if (Inputs != null)
								Inputs.Mono = Mono;
							if (Outputs != null)
								Outputs.Mono = Mono;

							Invalidate();
							}
						// Only changes made by the user reach the action manager.
						if (propertyMsg.User)
							SymbolManager.ActionManager.MsgPropertyChange(SoundModule.UpdateStartStopAction(), 1);

						}
					break;
				#endregion

				default:
					success = base.Msg(msg, param);
					break;
				}

			return success;
			}

		#endregion
		}
}
