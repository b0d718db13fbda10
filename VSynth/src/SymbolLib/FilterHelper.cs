using System;
using System.Drawing;

namespace SymbolLib
{
    /// <summary>
    /// Shared helpers of the filter modules: type checks, the names shown in the property grid and
    /// the image of the module button.
    /// </summary>
    public static class FilterHelper
    {
        /// <summary>
        /// Returns value if it is in supported, otherwise fallback.
        /// </summary>
        public static FilterTypes CheckType(FilterTypes[] supported, FilterTypes value, FilterTypes fallback)
        {
            return Array.IndexOf(supported, value) != -1 ? value : fallback;
        }

        /// <summary>
        /// The names are the enum names, so TypeName reads back what FilterType.ToString() gives.
        /// </summary>
        public static string[] TypeNames(FilterTypes[] types)
        {
            string[] names = new string[types.Length];
            for (int i = 0; i < types.Length; i++)
                names[i] = types[i].ToString();
            return names;
        }

        public static FilterTypes TypeName(string name)
        {
            return (FilterTypes)Enum.Parse(typeof(FilterTypes), name);
        }

        /// <summary>
        /// Like the generator images: "filter" + type + "Image" (e.g. "filterLowpassImage") when the
        /// resources hold one, otherwise the common filterImage.
        /// </summary>
        public static Image GetImage(FilterTypes type)
        {
            Image image = (Image)VSynth.Properties.Resources.ResourceManager.GetObject("filter" + type.ToString() + "Image");
            return image != null ? image : VSynth.Properties.Resources.filterImage;
        }
    }
}
