/*
 * Lays out each derived page as a two-row grid: the view assigned to MainContent fills the top
 * row, and a tappable footer image fills the bottom row. Assigning MainContent fires the
 * property-changed callback, which places the view in row 0. The base constructor has built the
 * grid before any derived page's XAML can set it.
 */
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    /// <summary>
    /// The frame of the app's pages: the page's own MainContent above the store's footer ad, which
    /// has its own view model (the page's BindingContext is the page's view model).
    /// </summary>
    public class BaseLayout : ContentPage
    {
        public static readonly BindableProperty MainContentProperty =
            BindableProperty.Create(nameof(MainContent), typeof(Xamarin.Forms.View), typeof(BaseLayout),
                propertyChanged: (bindable, oldValue, newValue) => ((BaseLayout)bindable).ShowMainContent((Xamarin.Forms.View)newValue));

        readonly Grid _layout;

        public BaseLayout()
        {
            // Giving the image its own context keeps its bindings, and those of the tap recognizer
            // that inherits it, on BaseLayoutViewModel after the page sets its BindingContext.
            var footer = new Image { Aspect = Aspect.AspectFit, BindingContext = new BaseLayoutViewModel() };
            footer.SetBinding(Image.SourceProperty, nameof(BaseLayoutViewModel.FooterUrl));
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, nameof(BaseLayoutViewModel.ClickCommand));
            footer.GestureRecognizers.Add(tap);

            // Row 0 takes the remaining height, and row 1 only the footer's height.
            _layout = new Grid
            {
                RowSpacing = 0,
                RowDefinitions = { new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = GridLength.Auto } }
            };
            _layout.Children.Add(footer, 0, 1);
            Content = _layout;
        }

        public Xamarin.Forms.View MainContent
        {
            get { return (Xamarin.Forms.View)GetValue(MainContentProperty); }
            set { SetValue(MainContentProperty, value); }
        }

        void ShowMainContent(Xamarin.Forms.View content)
        {
            if (content != null)
            {
                _layout.Children.Add(content, 0, 0);
            }
        }
    }
}
