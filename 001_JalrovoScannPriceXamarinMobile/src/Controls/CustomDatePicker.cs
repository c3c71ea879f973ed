using System;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Controls
{
    /// <summary>
    /// A date picker that shows a placeholder until a date is chosen; its renderer shows
    /// NullableDate, or NullText when there is none, as they change.
    /// </summary>
    public class CustomDatePicker : DatePicker
    {
        public static readonly BindableProperty NullableDateProperty =
            BindableProperty.Create(nameof(NullableDate), typeof(DateTime?), typeof(CustomDatePicker));

        public static readonly BindableProperty NullTextProperty =
            BindableProperty.Create(nameof(NullText), typeof(string), typeof(CustomDatePicker));

        public string Placeholder { get; set; }

        public DateTime? NullableDate
        {
            get { return (DateTime?)GetValue(NullableDateProperty); }
            set { SetValue(NullableDateProperty, value); }
        }

        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }
    }
}
