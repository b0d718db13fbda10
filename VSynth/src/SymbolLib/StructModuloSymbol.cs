/*
 * Structure symbol that computes a modulo. When not loading from a stream, Create builds a titled
 * block with two amplitude inputs and one amplitude output, and Msg turns MODULE_GET_SCRIPTCLASS
 * into script text. Input order matters: the first input ({I:1}) is the divisor and the second
 * ({I:2}) the dividend.
 */
using System;

using System.Drawing.Drawing2D;
using System.Windows.Forms;


using MIDI;
using VSynth.Script;
using VSynth;
using VSynth.Properties;

namespace SymbolLib
{
    public class StructModuloSymbol : StructInOutSymbol
    {
        #region Constructor

        public StructModuloSymbol()
        {
        }

        #endregion // Constructor

        // Do not change the order of the inputs

        public override void Create(bool stream)
        {
            base.Create(stream);

            // When stream is true, no title, inputs or output are added here; the image and
            // alignment are set in both cases.
            if (!stream)
            {
                TitleBar.Text = "Modulo";

                // Inputs
                this.AddInput(new StructInputAmplitude()).Text = "Modulo";
                // Becomes {I:2}, the dividend; the input labelled Modulo above is {I:1}.
                this.AddInput(new StructInputAmplitude());

                // Output
                this.AddOutput(new StructOutputAmplitude());
            }

            SetImageButton(VSynth.Properties.Resources.moduloImage, false, false);
            Align();
        }

        public override int Msg(int msg, object param)
        {
            int rc = 0;

            switch (msg)
            {
                // Answering 1 offers the monophony/polyphony voice property; the base class never
                // answers them for this symbol.
                case SMsgVSynth.ADD_PROPERTY_MONOPHONY_POLYPHONY:
                case SMsgVSynth.SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY:
                    rc = 1; // Just ignore
                    break;

                case SMsgVSynth.MODULE_GET_SCRIPTCLASS:
                    // Base handling runs first; rc stays 0 for this message.
                    base.Msg(msg, param);

                    ClassScript msgScript = (ClassScript)param;

                    string output = DefaultOutput.Script_GetValue();

                    msgScript.AddInOutput("double{V}", output);

                    // A zero divisor yields 0 instead of a modulo; otherwise, for example, inputs
                    // 3 and 7 give 7 % 3 = 1.
                    msgScript.WorkFunction = @"if({I:1} == 0) " + output + " = 0;" + Environment.NewLine;
                    msgScript.WorkFunction += @"else" + Environment.NewLine;
                    msgScript.WorkFunction += output + @" = {I:2} % {I:1};" + Environment.NewLine;

                    // Replace all ghost connectors with the connection output, input
                    msgScript.WorkFunction = Script_ParseInOutput(msgScript.WorkFunction);
                    break;

                default:
                    rc = base.Msg(msg, param);
                    break;
            }

            return rc;
        }
    }
}
