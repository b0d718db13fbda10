/*
 * Each tracker handle combines the TrackerCoordinate flags of the edges it touches, so TopRight is
 * y | w and the middle handles carry a single flag; a handle's coordinates can be tested with a
 * bitwise AND.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SymbolLib
{
    [Flags]
    public enum TrackerPosCoordinate
    {
        TopLeft = (int)(TrackerCoordinate.x | TrackerCoordinate.y),
        TopMiddle = (int)TrackerCoordinate.y,
        TopRight = (int)(TrackerCoordinate.y | TrackerCoordinate.w),
        MiddleRight = (int)TrackerCoordinate.w,
        BottomRight = (int)(TrackerCoordinate.w | TrackerCoordinate.h),
        BottomMiddle = (int)TrackerCoordinate.h,
        LeftBottom = (int)(TrackerCoordinate.h | TrackerCoordinate.x),
        LeftMiddle = (int)TrackerCoordinate.x,
        // No handle: the whole symbol moves.
        All = (int)TrackerCoordinate.a
    }
}
