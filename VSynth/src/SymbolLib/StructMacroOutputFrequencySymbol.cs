/*
 * Macro output symbol for a frequency. A new one gets the title Freq.[F] and a frequency input
 * named F, which receives the signal inside the macro. Inserting it adds a matching frequency
 * output to the macro's outer side.
 */
using System;
using PropBag;
using VSynth;

namespace SymbolLib
{
    public class StructMacroOutputFrequencySymbol : StructMacroOutputSymbol
    {
        public StructMacroOutputFrequencySymbol()
        {
        }

        public override void Create(bool stream)
        {
            base.Create(stream);

            // Default output
            if (!stream)
            {
                TitleBar.Text = "Freq.[F]";
                // Input frequency
                StructInputFrequency structMacroInputFrequency = new StructInputFrequency();
                structMacroInputFrequency.Name = "F";
                structMacroInputFrequency.Text = TitleBar.Text;
                // Inside the macro this symbol receives the signal, so its port is an input. The
                // outer side gets an output when the symbol is inserted.
                AddInput(structMacroInputFrequency);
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
                            StructOutputFrequency structMacroOutputFrequency = new StructOutputFrequency();
                            structMacroOutputFrequency.Mono = Mono;
                            // Create(false) runs before Name and Text are set, so these values
                            // override whatever defaults Create assigns. Mono is copied
                            // beforehand.
                            structMacroOutputFrequency.Create(false);
                            structMacroOutputFrequency.Name = Name;
                            structMacroOutputFrequency.Text = TitleBar.Text;
                            // Adds the new output to MacroSymbol, which is null when this symbol
                            // is not inside a macro group.
                            msgAction.Action = new ActionAddInOutputSymbol(MacroSymbol, structMacroOutputFrequency);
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
