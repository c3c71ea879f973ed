/*
 * Declares an empty view model with no state or behavior.
 */
namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class AboutMarketViewModel
    {
        public AboutMarketViewModel()
        {

        }
    }
}
