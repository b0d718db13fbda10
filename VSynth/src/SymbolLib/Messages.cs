using System;
using System.Collections.Generic;

namespace SymbolLib
{
    /// <summary>
    /// Module message codes passed as the msg argument to Msg; values must stay unique, together
    /// with those in SMsg.
    /// </summary>
    public class SMsgVSynth
    {
        /// <summary>
        /// Show help
        /// Params: SMsgHelp
        /// </summary>
        public const int HELP = 0x40E;
        /// <summary>
        /// A socket sets its DefaultColor (StructInOutput.UpdateColors)
        /// Params: NULL
        /// </summary>
        public const int UPDATE_COLORS = 0x40F;

        /// <summary>
        /// action to change Lockmodus
        /// Params: bool
        /// </summary>
        public const int LOCKMODUS = 0x410;
        /// <summary>
        /// Show and Hide Structure
        /// Params: bool
        /// </summary>
        public const int SHOWHIDESTRUCTURE = 0x411;
        /// <summary>
        /// Creates a Polyphonic or Monophonic Structure
        /// Params: NULL
        /// </summary>
        public const int MONO_STEREO = 0x420;


        /// <summary>
        /// Connection between the left and right part of a panel
        /// Params: SSymbol
        /// </summary>
        public const int CONNECT_PANELSTRUCT_SYMBOLS = 0x430;
        /// <summary>
        /// Get the copy datatype of the symbol
        /// Params: ClassCopyTable
        /// </summary>
        public const int GET_COPY_DATA_TYPE = 0x431;
        /// <summary>
        /// Create a other clone of the sound symbol
        /// Params: StructInOutSymbol
        /// </summary>
        public const int CREATE_OTHER_SYMBOL = 0x432;

        /// <summary>
        /// Return the propertiesbag of the symbol
        /// Params: WPropertyBag
        /// </summary>
        public const int GET_PROPERTIES_BAG = 0x433;

        /// <summary>
        /// Query if the symbol is unique and only one unique symbol can appear in the symbolmanager or group
        /// Params:NULL
        /// </summary>
        public const int IS_UNIQUE_SOUND_SYMBOL = 0x434;

        /// <summary>
        /// Query if the sound symbol exists
        /// Params:NULL
        /// </summary>
        public const int EXIST_SOUND_SYMBOL = 0x435;

        /// <summary>
        /// Query that every StructInOutSymbol answers with 1
        /// Params: NULL
        /// </summary>
        public const int HIDDEN = 0x436;


        public const int GET_STRUCTINOUTSYMBOL = 0x440;

        public const int INOUTPUT_ACCEPT_TYPE = 0x500;
        public const int MODULE_ACCEPT_CONNECTION = 0x501;

        public const int INOUTPUT_CREATE_CONNECTION = 0x502;
        public const int INOUTPUT_SET_CONNECTION_POINT = 0x503;
        public const int INOUTPUT_SET_CONNECTION_REFERENCE = 0x504;
        public const int INOUTPUT_GET_CONNECTIONS = 0x505;
        public const int USER_INOUTPUT_CONNECT = 0x506;
        /// <summary>
        /// Inner code of SMsg.ACTION_USER: a macro panel group returns the action that grows its
        /// macro symbol to the minimum size.
        /// </summary>
        public const int ACTION_USER_MACRO_MINIMUM_SIZE = 0x507;

        /// <summary>
        /// Asked of each module; a module that answers 1 gets the monophony/polyphony (Voice)
        /// property, and with SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY its sockets follow it.
        /// </summary>
        public const int ADD_PROPERTY_MONOPHONY_POLYPHONY = 0x520;
        public const int SET_PROPERTY_DEFAULT_MONOPHONY_POLYPHONY = 0x521;

        public const int MODULES_SET_INACTIVE = 0x600;
        public const int MODULES_GET_ACTIVE_LIST = 0x601;
        public const int MODULE_CHECK_ACTIVE = 0x602;

        public const int SOUNDGENERATOR_CREATED = 0x604;
        /// <summary>
        /// The param is a ClassScript that each module fills with its generated code.
        /// </summary>
        public const int MODULE_GET_SCRIPTCLASS = 0x605;

        public const int PRESET_SELECT = 0x700;
        public const int PRESET_SAVE = 0x701;
        public const int PRESET_INDEX = 0x702;
        public const int PRESET_MERGE = 0x704;

        /// <summary>
        /// Passed through the active-module check; Clone copies the lists so one branch can add
        /// modules without touching another.
        /// </summary>
        public class SMsgCheckActive
        {
            /// <summary>
            /// Input parameter
            /// This list contains all direct active modules.
            /// The check function can add additional all indirect activ modules from the input modules as well.
            /// </summary>
            public List<StructInOutSymbol> List = new List<StructInOutSymbol>();

            /// <summary>
            /// If no input slots was detected, all worker modules will be checked
            /// </summary>
            public List<StructInOutSymbol> WorkerList = new List<StructInOutSymbol>();

            /// <summary>
            /// OUTPUT PARAMETER
            /// Slot that created of the modification detection
            /// </summary>
            public StructInOutput InOutput = null;

            public SMsgCheckActive Clone()
            {
                SMsgCheckActive smsg = new SMsgCheckActive();
                // Shallow copy: the module objects are shared, only the list instances are new.
                smsg.List.AddRange(this.List);
                smsg.WorkerList.AddRange(this.WorkerList);
                smsg.InOutput = this.InOutput;
                return smsg;
            }

        }

        /// <summary>
        /// Sends the message both ways, so each side of the panel knows the other.
        /// </summary>
        public static void ConnectPanelStructSymbols(SSymbol leftSymbol, SSymbol rightSymbol)
        {
            leftSymbol.Msg((int)SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS, rightSymbol);
            rightSymbol.Msg((int)SMsgVSynth.CONNECT_PANELSTRUCT_SYMBOLS, leftSymbol);
        }
    }

    /// <summary>
    /// Parameter for SMsg.HELP
    /// Help subpage that should be shown
    /// </summary>
    public class SMsgHelp
    {
        /// <summary>
        /// Page that should be shown
        /// </summary>
        public String page;
    }

}
