/*
 * Holds a name and a description text. Setting the text to null or empty throws, and ToString
 * returns the text.
 */
using System;

using XmlClasses;
using PropBag;

namespace SymbolLib {
	public class InOutputProperty {
		public string Name = null;
		private string _Text = "Text (Description)";
		public string Text {
			get {
				return _Text;
			}
			set {
				if (value != _Text) {
					if (string.IsNullOrEmpty(value))
						throw new ArgumentException("no valid Text!");
					_Text = value;
				}
			}
		}
		public override string ToString() {
			return _Text;
		}
	}
}
