/*
 * Macro output symbol for an amplitude. A new one gets the title Ampl. and an amplitude input
 * named A, which receives the signal inside the macro. Inserting it adds a matching amplitude
 * output to the macro's outer side.
 */
using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    public class StructMacroOutputAmplitudeSymbol : StructMacroOutputSymbol
    {
        public StructMacroOutputAmplitudeSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if (!stream)
            {
                TitleBar.Text = "Ampl.";
                // Input Amplitude
                StructInputAmplitude structMacroInputAmplitude = new StructInputAmplitude();
                structMacroInputAmplitude.Name = "A";
                structMacroInputAmplitude.Text = TitleBar.Text;
                // Inside the macro this symbol receives the signal, so its port is an input. The
                // outer side gets an output when the symbol is inserted.
                AddInput(structMacroInputAmplitude);
                Align();
            }
        }

        public override int Msg(int msg, object param)
        {
            int result = 0;
            switch (msg)
            {
            case SMsg.ACTION_USER:
                // The base result is kept, but for an insert any Action the base stored is
                // replaced below.
                result = base.Msg(msg, param);
                {
                    SMsgActionUser msgAction = (SMsgActionUser)param;
                    switch (msgAction.Msg)
                    {
                    case SMsg.ACTION_USER_INSERT:
                        {
                            StructOutputAmplitude structMacroOutputAmplitude = new StructOutputAmplitude();
                            structMacroOutputAmplitude.Mono = Mono;
                            // Create(false) runs before Name and Text are set, so these values
                            // override whatever defaults Create assigns. Mono is copied
                            // beforehand.
                            structMacroOutputAmplitude.Create(false);
                            structMacroOutputAmplitude.Name = Name;
                            structMacroOutputAmplitude.Text = TitleBar.Text;
                            // Adds the new output to MacroSymbol, which is null when this symbol
                            // is not inside a macro group.
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroOutputAmplitude);
                        }
                        break;
                    }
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
