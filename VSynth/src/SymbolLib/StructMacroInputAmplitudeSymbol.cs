/*
 * Macro input symbol for an amplitude. A new one gets the title Ampl. and an amplitude output
 * named A, which feeds the macro's inner circuit. Inserting it gives the surrounding macro a
 * matching amplitude input on its outer side.
 */
using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    public class StructMacroInputAmplitudeSymbol : StructMacroInputSymbol
    {
        public StructMacroInputAmplitudeSymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if(!stream)
            {
                TitleBar.Text = "Ampl.";
                // Output Amplitude
                StructOutputAmplitude structOutputAmplitude = new StructOutputAmplitude();
                structOutputAmplitude.Name = "A";
                structOutputAmplitude.Text = TitleBar.Text;
                AddOutput(structOutputAmplitude);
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
                            StructInputAmplitude structMacroInputAmplitude = new StructInputAmplitude();
                            structMacroInputAmplitude.Mono = Mono;
                            // Create(false) runs before Name and Text are set, so these values
                            // override whatever defaults Create assigns. Mono is copied
                            // beforehand.
                            structMacroInputAmplitude.Create(false);
                            structMacroInputAmplitude.Name = Name;
                            structMacroInputAmplitude.Text = TitleBar.Text;
                            // Adds the new input to MacroSymbol, which is null when this symbol is
                            // not inside a macro group.
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroInputAmplitude);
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
