/*
 * A connection line between two struct symbols, stored only as names: InputSymbol with InputId and
 * OutputSymbol with OutputId. The XmlIgnore properties resolve these names on every read through
 * the enclosing StructSymbolGroup, so they only work while the connection sits inside that tree.
 * Equality and hashing depend on the four strings alone.
 */
using System.Drawing;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace SymbolLib
{
	public class StructConnection : SSymbolLine
	{
		public string InputSymbol;
		public string InputId;

		public string OutputSymbol;
        public string OutputId;

		/// <summary>
		/// The connection's parent is a group inside a StructSymbolGroup, so the grandparent is
		/// taken here.
		/// </summary>
		private StructSymbolGroup StructSymbolGroup
		{
			get
			{
				return this.Parent.Parent as StructSymbolGroup;
			}
		}
		private SSymbolGroup SymbolGroup
		{
			get
			{
				return this.StructSymbolGroup.Symbols;
			}
		}
		[XmlIgnore]
		public StructInOutSymbol StructInputSymbol
		{
			get
			{
				// Returns null when no symbol carries that name or when the symbol found is not a
				// StructInOutSymbol.
				return this.SymbolGroup.GetNameSymbol(this.InputSymbol) as StructInOutSymbol;
			}
		}
		[XmlIgnore]
		public StructInOutSymbol StructOutputSymbol
		{
			get
			{
				return this.SymbolGroup.GetNameSymbol(this.OutputSymbol) as StructInOutSymbol;
			}
		}
		[XmlIgnore]
		public StructInput StructInput
		{
			get
			{
				return this.StructInputSymbol.Inputs.GetInput(this.InputId);
			}
		}
		[XmlIgnore]
		public StructOutput StructOutput
		{
			get
			{
				return this.StructOutputSymbol.Outputs.GetOutput(this.OutputId);
			}
		}

		public StructConnection()
		{
		}
		public override bool Equals(object obj)
		{
			StructConnection c = obj as StructConnection;
			if (c == null) return false;
			return this.InputSymbol == c.InputSymbol && this.InputId == c.InputId && this.OutputSymbol == c.OutputSymbol && this.OutputId == c.OutputId;
		}
		public override int GetHashCode()
		{
			// Equal connections always build the same key, which keeps this consistent with
			// Equals. Different splits can collide, for example "A"+"1"+"B"+"2" and
			// "A1"+""+"B"+"2" both give "A1B2", but that only affects hashing, not equality.
			string key = this.InputSymbol + this.InputId + this.OutputSymbol + this.OutputId;
			return key.GetHashCode();
		}
		public override System.Drawing.Rectangle GetRect
		{
			get
			{
				System.Drawing.Rectangle r = base.GetRect;
				// Inflate adds 10 pixels on every side, so a 100×2 line rectangle becomes 120×22.
				r.Inflate(10, 10);
				return r;
			}
		}
		public override void Paint(PaintArgs e)
		{
			// The pen uses the line colour and width and is disposed after each paint.
			using (Pen p = new Pen((Color)this.PropLineColor, this.LineWidth))
			{
				p.StartCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
				p.EndCap = System.Drawing.Drawing2D.LineCap.RoundAnchor;
				e.Graphics.DrawLine(p, this.Start, this.End);
			}
		}
		public override int Msg(int msg, object param)
		{
			int res = SMsg.NONE;
			switch (msg)
			{
				// Connections answer copy data type 4 (connection).
				case SMsgVSynth.GET_COPY_DATA_TYPE:
					res = 4;
					break;
				default:
					res = base.Msg(msg, param);
					break;
			}
			return res;
		}
		public override string ToString()
		{
			return base.ToString() + " Input: " + this.InputSymbol + "." + this.InputId + " Output: " + this.OutputSymbol + "." + this.OutputId;
		}

	}
}
