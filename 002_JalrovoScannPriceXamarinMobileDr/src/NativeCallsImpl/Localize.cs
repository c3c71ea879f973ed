/*
 * Maps the Android default locale to a .NET culture by replacing underscores with hyphens, so
 * en_US becomes en-US. The culture is either returned or applied to the calling thread's culture
 * and UI culture. GetCurrentCultureInfo also writes the locale, the converted name and the
 * thread's cultures to the console.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Globalization;
using System.Threading;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Java.Util;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            var androidLocale = Java.Util.Locale.Default;

            var netLanguage = androidLocale.ToString().Replace("_", "-"); // turns pt_BR into pt-BR

            System.Console.WriteLine("android:" + androidLocale);
            System.Console.WriteLine("net:" + netLanguage);

            System.Console.WriteLine(Thread.CurrentThread.CurrentCulture);
            System.Console.WriteLine(Thread.CurrentThread.CurrentUICulture);

            return new CultureInfo(netLanguage);
        }

        public void SetLocale()
        {

            // Only the calling thread is changed; other threads keep their cultures. A name the
            // CultureInfo constructor does not recognize makes it throw.
            var ci = (new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-")));
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;

        }
    }
}
