/*
 * Fetches localized strings from the embedded AppResources resource set, in a culture read once
 * from the platform's ILocalize service.
 */
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using System.Globalization;
using System.Reflection;
using System.Resources;
using System.Text;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile
{
    public class Localize
    {
        static readonly CultureInfo Ci;
        static Localize()
        {
            Ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        
        public static string GetString(string key, string comment)
        {
            // Unlike TranslateExtension, a key with no entry returns null rather than the key.
            return new ResourceManager("Jalrovo.ScannPriceXamarin.Mobile.Resx.AppResources", typeof(Localize).GetTypeInfo().Assembly).GetString(key, Ci);
        }
  

    }
}
