/*
 * Holds the file extensions and file-type names used by the program. It also builds file-dialog
 * filter strings of the form name (*.ext)|*.ext, and AddDialogFilter chains such filters with a
 * bar.
 */
using System.IO;

namespace VSynth {
	public class ConstantsFile {
		#region Extensions
		public const string ExtensionMacro = "xml";

		public const string ExtensionSound = "vssound";
		public const string FileTypeSound = "Sound";

		public const string ExtensionMultiSound = "vsmsound";
		public const string FileTypeMultiSound = "Multisound";

		public const string ExtensionMidiSound = "vsmidisound";
		public const string FileTypeMidiSound = "Midisound";

		public const string ExtensionWave = "wav";

		public const string ExtensionMidi = "mid";
		#endregion

		#region Filter
		public static string GetFilterAll() {
			// Passing "*" as the extension gives "All types (*.*)|*.*".
			return GetDialogFilter("All types", "*");
		}
		public static string GetFilterExtensionSound() {
			return GetDialogFilter("Sound File", ExtensionSound);
		}
		public static string GetFilterExtensionMultiSound() {
			return GetDialogFilter("Multisound File", ExtensionMultiSound);
		}
		public static string GetFilterExtensionMidiSound() {
			return GetDialogFilter("Midisound File", ExtensionMidiSound);
		}
		public static string GetFilterExtensionWave() {
			return GetDialogFilter("Wave File", ExtensionWave);
		}
		public static string GetFilterExtensionMidi() {
			return GetDialogFilter("Midi File", ExtensionMidi);
		}
		public static string GetDialogFilter(string name, string extension) {
			// For example, ("Sound File", "vssound") gives "Sound File (*.vssound)|*.vssound".
			return name + " (*." + extension + ")|*." + extension;
		}
		public static string AddDialogFilter(string existingFilter, string newFilter) {
			// A null or empty existing filter returns the new one as is, so the result never
			// starts with a bar.
			if (string.IsNullOrEmpty(existingFilter)) {
				return newFilter;
			}
			return existingFilter + "|" + newFilter;
		}
		#endregion
	}
}
