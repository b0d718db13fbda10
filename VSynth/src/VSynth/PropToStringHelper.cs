/*
 * Helpers for the property grid: a wrapper that shows a name, a collection wrapper whose inner
 * list is edited by a CollectionEditor, and fixed string lists for channel and bit-depth choices.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace VSynth
{
	/// <summary>
	/// In the grid it shows Name, or an empty string when no name is set.
	/// </summary>
	public class PropToStringHelper<T>
	{
		public T Object;
		public object ExtraObject;
		public string Name;

		public PropToStringHelper() { }
		public PropToStringHelper(T t, string name) { this.Object = t; this.Name = name; }
		public PropToStringHelper(T t, object ex, string name) : this(t, name) { this.ExtraObject = ex; }
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(Name)) return Name;
			return "";
		}
		/// <summary>
		/// Helpers of the same object are equal. Mono's property grid reads a property back after
		/// setting it and reports the change (PropertyValueChanged, which records the undo step)
		/// only when the value read equals the value set.
		/// </summary>
		public override bool Equals(object obj)
		{
			PropToStringHelper<T> other = obj as PropToStringHelper<T>;
			// Equality depends only on Object; Name and ExtraObject are ignored, and GetHashCode
			// matches this.
			return other != null && EqualityComparer<T>.Default.Equals(other.Object, Object);
		}
		public override int GetHashCode()
		{
			return EqualityComparer<T>.Default.GetHashCode(Object);
		}
	}

	public class PropCollectionHelper<T>
	{
		public string Name;
		public override string ToString()
		{
			if (!string.IsNullOrEmpty(Name)) return Name;
			return "";
		}
		public List<T> List = new List<T>();
	}

	class CollectionEditorHelper<T> : System.ComponentModel.Design.CollectionEditor
	{
		public CollectionEditorHelper(Type type)
			: base(typeof(List<T>))
		{

		}
		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			// A null value throws; otherwise the editor works directly on the helper's inner List.
			if (value == null) throw new Exception("Select only one Symbol!");
			return base.EditValue(context, provider, ((PropCollectionHelper<T>)value).List);
		}
	}

	public class PropertyHelperFunctions
	{
		public static string[] ChannelStrings
		{
			get
			{
				// Seventeen entries: index 0 is a label, and indexes 1 to 16 are channel numbers.
				string[] ret = new string[17];
				ret[0] = "Sound Channel";
				for (int i = 1; i < ret.Length; ++i) ret[i] = i.ToString();
				return ret;
			}
		}

		public static string[] BitsPerSample
		{
			get
			{
				return new string[] { "8", "16", "24", "32" };
			}
		}
	}
}
