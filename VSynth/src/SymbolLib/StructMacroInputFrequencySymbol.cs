/*
 * Macro input symbol for a frequency. A new one gets the title Freq.[F] and a frequency output
 * named F, which feeds the macro's inner circuit. Inserting it gives the surrounding macro a
 * matching frequency input on its outer side.
 */
using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    public class StructMacroInputFrequencySymbol : StructMacroInputSymbol
    {
        public StructMacroInputFrequencySymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if (!stream)
            {
                TitleBar.Text = "Freq.[F]";
                // Output frequency
                StructOutputFrequency structOutputFrequency = new StructOutputFrequency();
                structOutputFrequency.Name = "F";
                // The label copies the title, as the outer input's Text does on insert, so both
                // sides show the same name.
                structOutputFrequency.Text = TitleBar.Text;
                AddOutput(structOutputFrequency);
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
                            StructInputFrequency structMacroInputFrequency = new StructInputFrequency();
                            structMacroInputFrequency.Mono = Mono;
                            // Create(false) runs before Name and Text are set, so these values
                            // override whatever defaults Create assigns. Mono is copied
                            // beforehand.
                            structMacroInputFrequency.Create(false);
                            structMacroInputFrequency.Name = Name;
                            structMacroInputFrequency.Text = TitleBar.Text;
                            // Adds the new input to MacroSymbol, which is null when this symbol is
                            // not inside a macro group.
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroInputFrequency);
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
