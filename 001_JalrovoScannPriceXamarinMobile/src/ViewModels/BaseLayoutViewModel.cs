/*
 * Supplies a page layout with one footer advertisement. The constructor resolves the ad API and
 * starts GetFooter in the background. GetFooter fetches the ads, keeps the first one and raises
 * FooterUrl for binding, then sends a view statistic tagged with the stored QR code. Click opens
 * the kept ad's advertiser link, so a tap has nothing to open until GetFooter has stored an ad.
 */
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdFooter;
using System.Threading.Tasks;
using Xamarin.Forms;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Model;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.ComponentModel;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class BaseLayoutViewModel : INotifyPropertyChanged
    {
        private IAdFooterApi _footerApi;

        private string _footerUrl;

        private StatAdvertising _statAdvertisingFooter;
        private AdFooter _adFooter;

        /// <summary>
        /// Each read of this property builds a new Command wrapping Click.
        /// </summary>
        public ICommand ClickCommand => new Command(Click);


        public event PropertyChangedEventHandler PropertyChanged;


        public string FooterUrl
        {
            get
            {
                return _footerUrl;
            }
            set
            {
                _footerUrl = value;
                OnPropertyChanged("FooterUrl");
            }
        }
              

        public BaseLayoutViewModel()
        {
            _footerApi = DependencyService.Get<IAdFooterApi>(DependencyFetchTarget.GlobalInstance);
            // The task is started on the thread pool and not awaited. The constructor returns
            // before the footer loads, and the FooterUrl setter later raises PropertyChanged from
            // that background task.
            Task.Run(GetFooter);
        }

        public async Task GetFooter()
        {            
            var footer = await _footerApi.GetAll(App.CurrentConfiguration.WebApiAddress);

            var adfooter = footer.ToArray();

            // Only the first ad is used. An empty result shows nothing and sends no statistic.
            if (footer != null && adfooter.Any())
            {
                var item = adfooter.FirstOrDefault();
                _adFooter = item;
                FooterUrl = item.AdvertisingImage;

                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                // A device with no stored user is reported with IDUser 0 instead of a client id.
                if (user != null)
                {
                    _statAdvertisingFooter = new StatAdvertising
                    {
                        IDUser = user.IDClient,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameAdvertising = item.AdvertisingImage
                    };
                }
                else
                {
                    _statAdvertisingFooter = new StatAdvertising
                    {
                        IDUser = 0,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameAdvertising = item.AdvertisingImage
                    };
                }

                // A missing key or an empty value is sent as "NoQRCode".
                var qrCode = App.StoredQrcode;

                if (string.IsNullOrEmpty(qrCode))
                {
                    qrCode = "NoQRCode";
                }

                // The statistic is sent once per load, after FooterUrl has already been set.
                await _footerApi.SendAdvertisingFooterStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statAdvertisingFooter);
            }                     

        }

        void Click(object obj)
        {            
            try
            {
                // Any failure is swallowed, so a tap then does nothing. This includes a null
                // _adFooter before GetFooter finishes, or a link that is not a valid URI.
                Device.OpenUri(new System.Uri(_adFooter.AdvertiserLink));
            }
            catch (Exception)
            {            
            }                   
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }

   
}
