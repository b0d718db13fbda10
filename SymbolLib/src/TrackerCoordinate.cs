/*
 * Bit flags for x, y, width and height; a combines all four.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SymbolLib
{
	[Flags]
	public enum TrackerCoordinate
	{
		x = 1,
		y = 2,
		w = 4,
		h = 8,
		a = x | y | w | h
	}
}
