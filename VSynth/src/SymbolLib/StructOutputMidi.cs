/*
 * A MIDI output connector on a struct symbol, drawn in black and labelled "Midi[M]". It accepts
 * only MIDI inputs, and only when its owning symbol agrees to the connection. Script_GetValue
 * joins the script values from the connected inputs that start with an underscore.
 */
namespace SymbolLib
{
    using System.Collections.Generic;
    using System.Drawing;

    /// <exclude />
    public class StructOutputMidi : StructOutput
    {
        public StructOutputMidi()
        {
            Text = "Midi[M]";
        }

        #region Script

        /// <summary>
        /// Joins, with commas, the values of connected inputs that begin with '_', and skips all
        /// others. For values "_a", "x" and "_b" the result is "_a,_b". It is empty when there are
        /// no connections or no value matches.
        /// </summary>
        public override string Script_GetValue()
        {
            List<StructConnection> c = GetConnections();
            if (c != null)
            {
                string name = string.Empty;
                foreach (StructConnection CurStructConnection in c)
                {
                    string value = CurStructConnection.StructInputSymbol.Script_GetValue(CurStructConnection.StructInput);
                    if (value.IndexOf('_') == 0)
                    {
                        if (!string.IsNullOrEmpty(name))
                            name += ",";
                        name += value;
                    }
                }

                return name;
            }
            return string.Empty;
        }
        #endregion

        #region Msg
        public override int Msg(int msg, object param)
        {
            int result = 0;
            StructInputMidi CurStructInputMidi;
            switch (msg)
            {
                case SMsgVSynth.UPDATE_COLORS:
                    DefaultColor = Color.Black;
                    break;
                case SMsgVSynth.INOUTPUT_ACCEPT_TYPE:
                    // Inputs that are not MIDI leave the result at 0, which refuses the
                    // connection. For a MIDI input, the owning symbol decides, based on the
                    // input's symbol.
                    CurStructInputMidi = param as StructInputMidi;
                    // evtl. gibt es noch ein Parameter mit diesem Input
                    if (CurStructInputMidi != null)
                        result = StructInOutSymbol.Msg(SMsgVSynth.MODULE_ACCEPT_CONNECTION, CurStructInputMidi.StructInOutSymbol);

                    break;
                // Mono or stereo changes are ignored for MIDI outputs.
                case SMsgVSynth.MONO_STEREO:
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
