/*
 * XAML markup extension that turns its Text key into a string from the same AppResources set,
 * using the culture captured when each instance is built.
 */
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using System;
using System.Resources;
using System.Globalization;
using System.Reflection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Jalrovo.ScannPriceXamarin.Mobile
{
    /// <summary>
    /// Lets markup pass the key positionally, as in {local:Translate Save}, without naming Text.
    /// </summary>
    [ContentProperty("Text")]
    public class TranslateExtension : IMarkupExtension
    {
        const string ResourceId = "Jalrovo.ScannPriceXamarin.Mobile.Resx.AppResources";

        readonly CultureInfo ci;

        public TranslateExtension()
        {
            ci = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
        }

        public string Text { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                return "";

            ResourceManager resmgr = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);

            var translation = resmgr.GetString(Text, ci);

            // Missing entries fall back to the key: Text "Save" with no resource shows "Save".
            if (translation == null)
                translation = Text;
            return translation;
        }
    }
}
