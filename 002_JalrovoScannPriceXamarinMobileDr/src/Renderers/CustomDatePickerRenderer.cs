/*
 * Makes a CustomDatePicker's Android text show either a placeholder or an optional date. When an
 * element is attached, a non-blank Placeholder is written in grey. A TextChanged handler swaps
 * that placeholder for today's date, and NullableDate is written unless Date prints as 01/01/2000.
 * Later changes to NullableDate or NullText rewrite the text through SetValue.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Android.Widget;
using Android.Content;
using Android.Text;
using Jalrovo.ScannPriceXamarin.Mobile.Controls;

[assembly: ExportRenderer(typeof(CustomDatePicker), typeof(Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers.CustomDatePickerRenderer))]
namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers
{
    public class CustomDatePickerRenderer : DatePickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.DatePicker> e)
        {
            base.OnElementChanged(e);

            if (Control == null)
                return;

            // Element must be a CustomDatePicker, otherwise customDatePicker is null.
            var customDatePicker = (Element as CustomDatePicker);
            if (!string.IsNullOrWhiteSpace(customDatePicker.Placeholder))
            {
                // This is written before the TextChanged handler below is attached, so the first
                // placeholder write is not turned into today's date.
                Control.Text = customDatePicker.Placeholder;
                customDatePicker.TextColor = Color.FromRgb(162, 162, 162);
            }

            Control.TextChanged += (object sender, Android.Text.TextChangedEventArgs arg) => {
                // arg.Text holds the whole new text, so this matches only when the entire field
                // equals the placeholder. A NullText equal to Placeholder, written by SetValue,
                // would also be replaced here.
                if (arg.Text.ToString() == customDatePicker.Placeholder)
                {
                    // Setting Text raises TextChanged again, but the new text is the date rather
                    // than the placeholder, so the handler stops after one pass.
                    Control.Text = DateTime.Now.ToString("dd/MM/yyyy");
                }
            };

            var datePicker = e.NewElement as CustomDatePicker;
            if(datePicker != null)
            {
                // The check compares culture-formatted text, so it matches only when the current
                // culture's short date pattern prints 1 January 2000 exactly as 01/01/2000.
                if(!datePicker.Date.ToShortDateString().Equals("01/01/2000"))
                {
                    SetValue(datePicker);
                }                
            }
        }

        protected override void OnElementPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.OnElementPropertyChanged(sender, e);

            if (Control == null)
                return;

            var element = Element as CustomDatePicker;

            if (element != null)
            {
                // Both cases rebuild the text from NullableDate and NullText. Any other property,
                // Date included, is left to the base renderer alone.
                switch (e.PropertyName)
                {
                    case "NullableDate":
                        SetValue(element);
                        return;

                    case "NullText":
                        SetValue(element);
                        break;
                }
            }
        }

        /// <summary>
        /// Format is applied through DateTime.ToString, so a Format of dd/MM/yyyy gives two-digit
        /// day and month. The colour turns black only in the date branch, and a null NullText
        /// clears the field.
        /// </summary>
        private void SetValue(CustomDatePicker customDatePicker)
        {
            if (customDatePicker.NullableDate.HasValue)
            {
                Control.Text = customDatePicker.NullableDate.Value.ToString(customDatePicker.Format);
                customDatePicker.TextColor = Color.Black;
            }
            else
                Control.Text = customDatePicker.NullText ?? string.Empty;
        }
    }
}
