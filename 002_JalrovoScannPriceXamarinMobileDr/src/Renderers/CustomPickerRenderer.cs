/*
 * Registers a renderer for CustomPicker. When the element is attached, it pads the native control
 * by 20 on every side, scales its text size by FontSize as a percentage, and sets the hint colour
 * from the PlaceholderColor string.
 */
using Jalrovo.ScannPriceXamarin.Mobile.Controls;
using Android.Graphics;
using Android.Widget;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(CustomPicker), typeof(Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers.CustomPickerRenderer))]
namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Renderers
{
    public class CustomPickerRenderer : PickerRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Picker> e)
        {
            base.OnElementChanged(e);

            // The ?. skips the padding when no native control exists yet.
            Control?.SetPadding(20, 20, 20, 20);

            // Nothing to style once the picker is removed (no new element).
            if (e.NewElement == null)
                return;

            // The renderer is registered only for CustomPicker, so this as-cast is expected to
            // succeed. If it ever returns null, the next line throws NullReferenceException.
            var pickerControl = e.NewElement as CustomPicker;
            var pickerNativeControl = Control;

            // FontSize is read as a percentage of the current size. TextSize 40 with FontSize 150
            // gives 40 × 1.5 = 60, and FontSize 100 leaves it at 40.
            pickerNativeControl.TextSize = pickerNativeControl.TextSize * (pickerControl.FontSize * 0.01f);

            // ParseColor accepts strings such as #RRGGBB or #AARRGGBB and throws for text it
            // cannot parse.
            pickerNativeControl.SetHintTextColor(Android.Graphics.Color.ParseColor(pickerControl.PlaceholderColor));
        }
    }
}
