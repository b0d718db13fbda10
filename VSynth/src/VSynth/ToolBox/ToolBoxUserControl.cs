/*
 * Builds a palette of module entries from a static table and turns a left-button drag of an entry
 * into a text drag-and-drop. The constructor reads _Groups into group headers and two-entry rows
 * on the symbolPanel, and LayoutSymbols stacks them again whenever the panel is resized. A left
 * mouse-down on an entry, seen through EntryMsgCallback, records the entry and the screen
 * position. symbolPanel_MouseMove then starts the drag once the mouse leaves the system drag box,
 * while symbolPanel_MouseUp, or a move without the left button, drops the pending drag. The
 * dragged text comes from CreateCopyData, which serializes a new instance of the module type into
 * CopyData XML.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SymbolLib;
using Utilities;
using XmlClasses;

namespace VSynth.ToolBox
{
    /// <summary>
    /// The module palette of the workspace: the modules in groups, two in a row. Dragging an entry
    /// onto the panel or structure view of a sound inserts a new module of that type there, with
    /// its counterpart in the other view, the same way a paste does.
    /// </summary>
    public partial class ToolBoxUserControl : UserControl
    {
        /// <summary>
        /// Each inner array is a group title followed by pairs of module type and entry text, so
        /// its length is odd; every type here needs a parameterless constructor, since
        /// CreateCopyData builds it through Activator.
        /// </summary>
        private static readonly object[][] _Groups =
        {
            new object[] { "MIDI",
                typeof(StructMIDIInSymbol), "MIDI In", typeof(StructMIDIKeyboardSymbol), "Keyboard",
                typeof(StructNoteToFrequency), "Note-Freq.", typeof(StructMIDINoteOffsetSymbol), "Note Offset",
                typeof(StructMIDINoteVelocitySymbol), "Note Velocity", typeof(StructMIDIPitchbendSymbol), "Pitchbend",
                typeof(StructMIDIAftertouchSymbol), "Aftertouch", typeof(StructMIDIControllerSymbol), "Controller",
                typeof(StructMIDIMonitorSymbol), "MIDI Monitor", typeof(StructRecordNotesSymbol), "Rec. Notes" },
            new object[] { "Generators",
                typeof(StructGeneratorSymbol), "Generator", typeof(StructPWGeneratorSymbol), "PW Generator",
                typeof(StructWaveGeneratorSymbol), "Wave", typeof(StructFMSymbol), "FM Modulation",
                typeof(StructADSRSymbol), "ADSR" },
            new object[] { "Filters and Effects",
                typeof(StructIIRFilterSymbol), "IIR Filter", typeof(StructBiQuadFilterSymbol), "BiQuad Filter",
                typeof(StructDelaySymbol), "Delay", typeof(StructDelayNoteSymbol), "Delay Note",
                typeof(StructLimitSymbol), "Limit", typeof(StructCutSymbol), "Cut",
                typeof(StructBitCrusherSymbol), "Bit Crusher" },
            new object[] { "Mixing",
                typeof(StructCombinerSymbol), "Combiner", typeof(StructAddSymbol), "Add",
                typeof(StructMultiplySymbol), "Multiply", typeof(StructModuloSymbol), "Modulo",
                typeof(StructPanSymbol), "Pan", typeof(StructCrossfadeSymbol), "Crossfade",
                typeof(StructSwitchSymbol), "Switch", typeof(StructOnOffSymbol), "On/Off" },
            new object[] { "Controls",
                typeof(StructFaderAmplitudeSymbol), "Fader Amplitude", typeof(StructFaderFrequencySymbol), "Fader Frequency",
                typeof(StructMeterSymbol), "Meter", typeof(StructShowWaveSymbol), "Show",
                typeof(PanelTextSymbol), "Text", typeof(StructMacroSymbol), "Macro" },
            new object[] { "In and Out",
                typeof(StructMicroSymbol), "Micro", typeof(StructSpeakerSymbol), "Speaker",
                typeof(StructMacroInputAmplitudeSymbol), "Macro In Ampl.", typeof(StructMacroOutputAmplitudeSymbol), "Macro Out Ampl.",
                typeof(StructMacroInputFrequencySymbol), "Macro In Freq.", typeof(StructMacroOutputFrequencySymbol), "Macro Out Freq.",
                typeof(StructMacroInputMidiSymbol), "Macro In Midi", typeof(StructMacroOutputMidiSymbol), "Macro Out Midi" },
        };

        /// <summary>
        /// Maps each entry symbol to the module type it inserts; filled by CreateEntry and read
        /// when a drag starts.
        /// </summary>
        private Dictionary<SSymbolToolBox, Type> _ModuleTypes = new Dictionary<SSymbolToolBox, Type>();
        /// <summary>
        /// The entry pressed with the left button and not yet dragged; null while no drag is
        /// pending.
        /// </summary>
        private SSymbolToolBox _DragEntry;
        /// <summary>
        /// Screen position of that press, the centre of the drag box.
        /// </summary>
        private Point _DragStart;

        public ToolBoxUserControl()
        {
            InitializeComponent();

            foreach (object[] group in _Groups)
            {
                symbolPanel.SymbolManager.AddSymbol(new SSymbolToolBoxGroup((string)group[0]));
                // Steps over two pairs at a time: i is the first type, i + 1 its text, i + 2 and i
                // + 3 the second pair. In "Generators" (five entries, length 11) i runs 1, 5, 9,
                // and at 9 the value of i + 2 is 11, not below the length, so the fifth entry
                // stands alone.
                for (int i = 1; i < group.Length; i += 4)
                {
                    SSymbolToolBox first = CreateEntry((Type)group[i], (string)group[i + 1]);
                    if (i + 2 < group.Length)
                    {
                        SSymbolToolBox second = CreateEntry((Type)group[i + 2], (string)group[i + 3]);
                        symbolPanel.SymbolManager.AddSymbol(new SSymbolToolBoxRow(first, second));
                    }
                    else
                    {
                        symbolPanel.SymbolManager.AddSymbol(first);
                    }
                }
            }
            LayoutSymbols();
        }

        private SSymbolToolBox CreateEntry(Type moduleType, string text)
        {
            SSymbolText label = new SSymbolText();
            label.Create(false);
            label.Text = text;
            label.TextAlign = ContentAlignment.MiddleCenter;
            label.PropBackColor = Color.Transparent;
            label.PropTopLeftColor = Color.Transparent;
            label.PropBottomRightColor = Color.Transparent;
            // Only the height of 18 lasts, because LayoutSymbols sets the width again.
            label.ResizeTo(100, 18, false);

            SSymbolToolBox entry = new SSymbolToolBox(label);
            // This callback is the only way a mouse-down on the entry reaches EntryMsgCallback and
            // arms a drag.
            entry.OnMsgCallback += new SSymbol.MsgCallback(EntryMsgCallback);
            _ModuleTypes[entry] = moduleType;
            return entry;
        }

        /// <summary>
        /// Stacks the groups and rows at the full width; an entry alone in its row takes half.
        /// </summary>
        private void LayoutSymbols()
        {
            int width = symbolPanel.ClientSize.Width;
            int y = 0;
            // The list holds the group headers, rows and lone entries in the order the constructor
            // added them, so this walk lays them out top to bottom in that order.
            foreach (SSymbol symbol in symbolPanel.SymbolManager.List)
            {
                int height = symbol.GetRect.Height;
                symbol.MoveTo(0, y, false);
                symbol.ResizeTo(symbol is SSymbolToolBox ? width / 2 : width, height, false);
                y += height;
            }
            // A zero width with the summed height makes the panel scroll only vertically, over all
            // the stacked symbols.
            symbolPanel.AutoScrollMinSize = new Size(0, y);
            symbolPanel.Invalidate();
        }

        private void symbolPanel_Resize(object sender, EventArgs e)
        {
            LayoutSymbols();
        }

        private int EntryMsgCallback(SSymbol sender, int msg, object param)
        {
            // Only a left press arms a drag; Control.MousePosition is in screen coordinates, as
            // are the checks in symbolPanel_MouseMove.
            if (msg == SMsg.MOUSE_DOWN && ((SMsgMouse)param).Button == MouseButtons.Left)
            {
                _DragEntry = sender as SSymbolToolBox;
                _DragStart = Control.MousePosition;
            }
            return 0;
        }

        private void symbolPanel_MouseMove(object sender, MouseEventArgs e)
        {
            // A move without the left button means the press has ended, so a pending drag is
            // dropped.
            if (_DragEntry == null || (e.Button & MouseButtons.Left) == 0)
            {
                _DragEntry = null;
                return;
            }
            // The drag box has the system drag size centred on the press: for a 4 by 4 size and a
            // press at (100, 200) it covers x 98 to 101 and y 198 to 201, and moves inside it
            // start nothing.
            Rectangle dragBox = new Rectangle(_DragStart, SystemInformation.DragSize);
            dragBox.Offset(-SystemInformation.DragSize.Width / 2, -SystemInformation.DragSize.Height / 2);
            if (dragBox.Contains(Control.MousePosition))
            {
                return;
            }
            Type moduleType = _ModuleTypes[_DragEntry];
            // Cleared before the data is built, so one press starts at most one drag, even when
            // building fails.
            _DragEntry = null;
            try
            {
                string data = CreateCopyData(moduleType);
                // The drag takes over the mouse, so the press on the palette ends here.
                symbolPanel.SymbolManager.MouseUp(symbolPanel.PaintDevice, e);
                // DoDragDrop returns only when the drop ends; the target receives the CopyData
                // text with a copy effect.
                symbolPanel.DoDragDrop(data, DragDropEffects.Copy);
            }
            catch (Exception ex)
            {
                // A failure while building the data or dragging is reported here, not thrown out
                // of the mouse handler.
                Program.AddMessage("ToolBox Drag", ex, true);
            }
        }

        private void symbolPanel_MouseUp(object sender, MouseEventArgs e)
        {
            _DragEntry = null;
        }

        /// <summary>
        /// The drop text of a new module: CopyData with the module and, when it has one, the
        /// counterpart it creates for the other view, both under one name so that the insert
        /// joins them.
        /// </summary>
        public static string CreateCopyData(Type moduleType)
        {
            SSymbol symbol = (SSymbol)Activator.CreateInstance(moduleType);
            symbol.Create(false);
            // The type name becomes the symbol name; the counterpart gets the same name below so
            // the insert can pair them.
            symbol.Name = moduleType.Name;

            CopyData copyData = new CopyData();
            // Each value is keyed by the copy-data type the symbol reports for itself, so the
            // module and its counterpart go under their own kinds.
            copyData.AddValue(symbol.Msg(SMsgVSynth.GET_COPY_DATA_TYPE, null), XmlSerialize.WriteAsText(Global.gXmlSerializerSymbols, symbol));

            SMsgType<SSymbol> other = new SMsgType<SSymbol>();
            // A module without a counterpart returns zero or leaves the value null, and the data
            // then holds the module alone.
            if (symbol.Msg(SMsgVSynth.CREATE_OTHER_SYMBOL, other) != 0 && other.Value != null)
            {
                other.Value.Name = symbol.Name;
                copyData.AddValue(other.Value.Msg(SMsgVSynth.GET_COPY_DATA_TYPE, null), XmlSerialize.WriteAsText(Global.gXmlSerializerSymbols, other.Value));
            }
            return XmlSerialize.WriteAsText(CopyData.XmlSerializerCopyData, copyData);
        }
    }
}
