using System;

namespace SymbolLib
{
  /// <summary>
  /// Interface acces to message constants
  /// </summary>
  public class SMsg
  {
    //[DEVELOPER_NOTICE]
    // Do not modify any value in this interface, because they are already exported to SymbolDes.dll! Otherwise serialization problems arise!

    #region Constants
    //[DEVELOPER_NOTICE]
    // Inherited classes need message numbers 256 and greater!
    // Values < 256 are reserved for the SSymbol Object which contains all basic messages!
    // SSymbol

    public const int LAST = 1280;
    /// <summary>
    /// NONE doubles as "not handled": dispatch loops in groups and lists stop at the first symbol
    /// returning anything other than NONE.
    /// </summary>
    public const int NONE = 0;

    /// <summary>
    /// Groups and lists send BROADCAST, MOVETO and the key messages from last to first and stop at
    /// the first result that is not NONE, so one symbol can consume them.
    /// </summary>
    public const int BROADCAST = 2;
    /// <summary>
    /// A group passes HITTEST only to visible children, last child first, so the topmost painted
    /// symbol wins.
    /// </summary>
    public const int HITTEST = 5;
    public const int MOVETO = 6;
    public const int RESIZE = 7;

    public const int CLIENT_RECT = 16;
    public const int MINIMUM_SIZE = 17;
    public const int DEFAULT_SIZE = 18;

    /// <summary>
    /// Not sent by the symbols of this library; a host may send it when it repaints.
    /// </summary>
    public const int PAINT = 32;

    public const int CURSOR = 48;

    public const int MOUSE_DBL_CLICK = 96;
    public const int MOUSE_DOWN = 97;
    public const int MOUSE_MOVE = 98;
    public const int MOUSE_UP = 99;
    public const int MOUSE_WHEEL = 100;
    public const int MOUSE_OVER_ENTER = 101;
    public const int MOUSE_OVER_RELEASE = 102;
    public const int DRAG_ENTER = 103;
    public const int DRAG_DROP = 104;

    public const int KEY_DOWN = 106;
    public const int KEY_PRESS = 107;
    public const int KEY_UP = 108;

    /// <summary>
    /// Sent with an SMsgSymbol carrying the sender, the inner message and its parameter; see
    /// SSymbolGroup.MsgSymbol.
    /// </summary>
    public const int MSG_SYMBOL = 112;
    public const int ALIGN = 114;

    public const int TIMER = 128;

    /// <summary>
    /// From here on the values sit at 256 and above, the range the notice above leaves to derived
    /// classes.
    /// </summary>
    public const int GET_PROPERTYBAG = 256;
    public const int GET_PROPERTY = 257;
    public const int SET_PROPERTY = 258;
    public const int SET_PROPERTY_FINISH = 259;
    public const int ISENABLE = 262;
    public const int ENABLE = 263;
    public const int DISABLE = 264;
    public const int ISSELECT = 267;
    public const int SELECT = 268;
    public const int DESELECT = 269;
    public const int GET_MENUITEMS = 272;

    // Symbol Manager
    public const int ACTION_USER = 288;
    public const int ACTION_USER_SAVE = 289;
    public const int ACTION_USER_SAVEAS = 290;
    public const int ACTION_USER_UNDO = 292;
    public const int ACTION_USER_REDO = 293;
    public const int ACTION_USER_CUT = 294;
    public const int ACTION_USER_COPY = 295;
    public const int ACTION_USER_PASTE = 296;
    public const int ACTION_USER_DELETE = 297;
    public const int ACTION_USER_INSERT = 298;

    /// <summary>
    /// SSymbolGroup.SelectedAlign maps these four values to an x or y delta; any other value gives
    /// no movement.
    /// </summary>
    public const int ACTION_USER_ALIGN_LEFT = 304;
    public const int ACTION_USER_ALIGN_RIGHT = 305;
    public const int ACTION_USER_ALIGN_TOP = 306;
    public const int ACTION_USER_ALIGN_BOTTOM = 307;

    public const int ACTION_USER_BRING_TO_TOP = 308;
    public const int ACTION_USER_BRING_TO_BOTTOM = 309;

    public const int ACTION_USER_LOCK_EDIT_MODE = 310;

    public const int USER_OPEN = 320;
    public const int USER_CLOSE = 321;

    // SSymbolGroup

    public const int ADD_SYMBOL = 352;
    public const int REMOVE_SYMBOL = 353;


    // SCombobox

    public const int ADD_ITEM = 800;
    public const int ADD_ITEMS = 801;
    public const int REMOVE_ITEM = 802;
    public const int GET_AUTO_SIZE = 803;
    public const int SET_AUTO_SIZE = 804;

    public const int BUTTON = 848;
    public const int CHECK = 849;
    public const int CHECKED = 850;

    public const int GET_SELECTED_INDEX = 864;
    public const int SET_SELECTED_INDEX = 865;
    public const int SELECTED_INDEX_CHANGED = 866;

    public const int GET_SELECTED_ITEM = 867;
    public const int SET_SELECTED_ITEM = 868;
    public const int GET_ITEM_COUNT = 869;


    // Tracker

    public const int CREATE_TRACKER = 368;
    public const int TRACKER_MSG = 369;

    // Bar graph

    public const int SET_VALUE = 1025;
    public const int GET_VALUE = 1026;


    #endregion

  }
}
