/*
 * Loads the active coupons that the stored user holds in one raffle promotion and exposes them,
 * newest first, for binding. LoadAsync takes the promotion and asks the raffle API for its coupons
 * using the first locally stored user's client id. It then replaces the whole collection. Failures
 * end in an error toast rather than an exception reaching the caller.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service;
using Plugin.Connectivity;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.Toasts;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionRaffleActiveViewModel : INotifyPropertyChanged
    {
        private Model.PromotionRaffle _promotionRaffled;
        private readonly IToastNotificator _notificator;
        private readonly Service.WebAPI.PromotionRaffle.IPromotionRaffleApi _promotionRaffleApi;
        private IEnumerable<PromotionCoupon> _promotionCoupomList;
        private ObservableCollection<PromotionCoupon> _promotionCoupomCollection;

        /// <summary>
        /// Both services are resolved from the Xamarin DependencyService when the view model is
        /// created.
        /// </summary>
        public PromotionRaffleActiveViewModel()
        {
            _promotionRaffleApi = DependencyService.Get<Service.WebAPI.PromotionRaffle.IPromotionRaffleApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
        }

        public ObservableCollection<PromotionCoupon> PromotionCouponActiveCollection
        {
            get { return _promotionCoupomCollection; }
            // There is no equality check, so every assignment raises a change, even when the same
            // collection is assigned.
            set
            {
                _promotionCoupomCollection = value;
                OnPropertyChanged();
            }
        }

        public async Task LoadAsync(Model.PromotionRaffle promotionRaffled)
        {
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                // With no stored user the collection is left as it was, which is null before any
                // successful load.
                if (user != null)
                {
                    // A null promotion throws here, and the catch below turns that into the error
                    // toast.
                    _promotionCoupomList = await _promotionRaffleApi.GetActiveCoupons(App.CurrentConfiguration.WebApiAddress, user.IDClient, promotionRaffled.IDPromocao);

                    // Sorting by DataCupom descending puts the most recent coupon first. The
                    // unsorted result stays in _promotionCoupomList.
                    PromotionCouponActiveCollection = new ObservableCollection<PromotionCoupon>(_promotionCoupomList.OrderByDescending(x => x.DataCupom));
                }
            }
            catch (Exception)
            {
                // Any failure from the user store, the API or the sort leaves the collection
                // unchanged and shows a three-second toast.
                await _notificator.Notify(ToastNotificationType.Error,
                    ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));

            }
        }



        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
