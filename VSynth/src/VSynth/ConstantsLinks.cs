/*
 * Holds web link and contact constants. A helper appends query parameters for the product name,
 * version, two-letter culture language and a fixed from=program marker to a given URL.
 */
using System.Linq;
using System.Windows.Forms;
using System.Web;

namespace VSynth {
	public class ConstantsLinks {
		public const string companyName = "JalnoTo";

		public const string homepage = "http://www.jalnoto.example";
		public const string orderpage = "http://www.jalnoto.example/program/order/";
		public const string updatepage = "http://www.jalnoto.example/program/update/";
		public const string bugreport = "http://www.jalnoto.example/program/bugreport/";

		public const string md5salt = "SALT_PLACEHOLDER";

		public const string mailAdress = "program@jalnoto.example";

		public static string CreateUrlWithDefaultParameter(string url) {
			// The parameters start with "?", so the URL passed in should not already carry a query
			// string.
			return url + "?program=" + Application.ProductName + "&version=" + Application.ProductVersion + "&lang=" + Application.CurrentCulture.TwoLetterISOLanguageName + "&from=program";
		}
	}
}
