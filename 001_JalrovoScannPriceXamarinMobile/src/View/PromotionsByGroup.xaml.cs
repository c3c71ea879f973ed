/*
 * Page listing one group's promotions: the group becomes title, label text and the view model's
 * input, and tapping an item opens its details.
 */
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class PromotionsByGroup : BaseLayout
    {

        public PromotionsByGroup(string group)
        {
            InitializeComponent();
            Title = group;
            // With one action this is the iOS argument, so the label is hidden only on iOS.
            Device.OnPlatform(() => { lblGroupName.IsVisible = false; });
            lblGroupName.Text = group;
            this.BindingContext = new PromotionsByGroupViewModel(group);
        }

        public void OnItemSelected(object sender, ItemTappedEventArgs args)
        {
            var catalogPrice = args.Item as CatalogPrice;
            // Taps on items that are not CatalogPrice are ignored.
            if (catalogPrice == null)
                return;
            Navigation.PushAsync(new PromotionDetails(catalogPrice));
            // deselect
            list.SelectedItem = null;
        }

        override protected void OnAppearing()
        {
            // Disables swiping open the master-detail menu while this page appears.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = false;
            }

        }
    }
}
