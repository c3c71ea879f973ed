using System.Globalization;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The platform's language, which picks the app's strings.
    /// </summary>
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
        void SetLocale();
    }
}
