/*
 * Supplies two commands for the contact page; each opens a fixed web address in the device browser
 * through Device.OpenUri, and each property read builds a new Command.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ContactMarketViewModel
    {
        public ICommand SendToScannPriceSiteCommand
        {
            get { return new Command(OpenSiteScannPrice); }
        }

        public ICommand SendToJalrovoSiteCommand
        {
            get { return new Command(OpenSiteJalrovo); }
        }

        private void OpenSiteJalrovo()
        {
            Device.OpenUri(new Uri("https://www.facebook.com/ExampleMarket/"));  
        }

        private void OpenSiteScannPrice()
        {
            Device.OpenUri(new Uri("https://www.facebook.com/ExampleMarket/"));
        }
    }
}
