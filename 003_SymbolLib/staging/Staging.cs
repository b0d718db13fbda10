// Build staging only: stands in, while VSynth.csproj compiles the low-level folders alone, for the two names they
// use from files not in the build yet. Delete each part (and the Compile item) when its file joins the build:
// VSynth.Program.AddMessage <- src/VSynth/Program.cs; SymbolLib.StructMIDIControllerSymbol.GetControl <- src/SymbolLib/StructMIDIControllerSymbol.cs.
using System;
using System.Collections.Generic;

namespace VSynth
{
    internal static class Program
    {
        public class ErrorItem
        {
            public string Description;
            public Exception Exception;

            public ErrorItem(string description, Exception exception)
            {
                Description = description;
                Exception = exception;
            }

            public override string ToString()
            {
                return Description;
            }
        }

        public static List<ErrorItem> ListErrorMessages = new List<ErrorItem>();

        /// <summary>
        /// As Program.AddMessage: records the error, newest first; show puts it on the screen.
        /// </summary>
        public static void AddMessage(string description, Exception ex, bool show)
        {
            ListErrorMessages.Insert(0, new ErrorItem(description, ex));
            if (show)
                System.Windows.Forms.MessageBox.Show("Error: " + description + Environment.NewLine + Environment.NewLine + ex.Message);
        }
    }
}

namespace SymbolLib
{
    public class StructMIDIControllerSymbol
    {
        private const int ControlChangeSize = 0x77;

        public class EventInfo
        {
            public string Description;
            public int ModeMessage;

            public override string ToString()
            {
                return Description;
            }
        }

        /// <summary>
        /// As StructMIDIControllerSymbol.GetControl: null for -1 or above 0x77, else the numbered
        /// name of the controller.
        /// </summary>
        public static EventInfo GetControl(int index)
        {
            if (index == -1 || index > ControlChangeSize)
                return null;
            EventInfo ret = new EventInfo();
            ret.ModeMessage = index;
            if (index == 0) ret.Description = "Bank Select";
            else if (index == 1) ret.Description = "Modulation Wheel";
            else if (index == 2) ret.Description = "Breath Controller";
            else if (index == 4) ret.Description = "Foot Controller";
            else if (index == 5) ret.Description = "Portamento Time";
            else if (index == 7) ret.Description = "Channel Volume";
            else if (index == 8) ret.Description = "Balance";
            else if (index == 10) ret.Description = "Pan";
            else if (index == 11) ret.Description = "Expression Controller";
            else if (index == 12 || index == 13) ret.Description = "Effect Control " + (index - 11);
            else if (index >= 16 && index <= 19) ret.Description = "General Purpose Controller " + (index - 15);
            else if (index >= 32 && index <= 63) ret.Description = "LSB for Control " + (index - 32);
            else if (index == 64) ret.Description = "Damper Pedal on/off (Sustain)";
            else if (index == 65) ret.Description = "Portamento On/Off";
            else if (index == 66) ret.Description = "Sostenuto On/Off";
            else if (index == 67) ret.Description = "Soft Pedal On/Off";
            else if (index == 68) ret.Description = "Legato Footswitch";
            else if (index == 69) ret.Description = "Hold 2";
            else if (index >= 70 && index <= 79) ret.Description = "Sound Controller " + (index - 69);
            else if (index >= 80 && index <= 83) ret.Description = "General Purpose Controller " + (index - 80 + 5);
            else if (index == 84) ret.Description = "Portamento Control";
            else if (index == 88) ret.Description = "High Resolution Velocity Prefix";
            else if (index >= 91 && index <= 95) ret.Description = "Effects " + (index - 91 + 1) + "  Depth";
            else ret.Description = "Undefined";
            ret.Description = "[" + index.ToString("X2") + "] " + ret.Description;
            return ret;
        }
    }
}
