/*
 * Fetches the details of one raffle promotion for the first locally stored user and exposes it as
 * a bindable property. The id given to the constructor is kept and sent with the user's client id
 * on each LoadAsync, so calling LoadAsync again reloads the same promotion.
 */
using System;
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
using IPromotionRaffleApi = Jalrovo.ScannPriceXamarin.Service.WebAPI.PromotionRaffle.IPromotionRaffleApi;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionRaffleCoupomViewModel : INotifyPropertyChanged
    {
        private readonly IPromotionRaffleApi _promotionRaffleApi;
        private readonly IToastNotificator _notificator;
        private Model.PromotionRaffle _promotionRaffle;
        /// <summary>
        /// Promotion id passed to GetPromotion; it is fixed for the life of this view model.
        /// </summary>
        private int _idCoupom;

        public PromotionRaffleCoupomViewModel(int id)
        {
            _promotionRaffleApi = DependencyService.Get<Service.WebAPI.PromotionRaffle.IPromotionRaffleApi>();
            _idCoupom = id;
            _notificator = DependencyService.Get<IToastNotificator>();
        }
        

        public Model.PromotionRaffle PromotionRaffle
        {
            get => _promotionRaffle;
            set
            {
                // Always raises a change, even when the same object is assigned again.
                _promotionRaffle = value;
                OnPropertyChanged();
            }
        }


        public async Task LoadAsync()
        {
            // The user lookup runs outside the try, so an exception from the local user store
            // reaches the caller instead of producing the toast.
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            // Without a stored user nothing is fetched and PromotionRaffle keeps its previous
            // value.
            if (user != null)
            {
                try
                {
                    PromotionRaffle = await _promotionRaffleApi.GetPromotion(App.CurrentConfiguration.WebApiAddress, user.IDClient, _idCoupom);

                }
                catch (Exception)
                {
                    // Only failures of the API call land here. PromotionRaffle keeps its previous
                    // value and a three-second toast is shown.
                    await _notificator.Notify(ToastNotificationType.Error,
                        ":(", AppResources.an_error_has_occurred_trylater,
                        TimeSpan.FromSeconds(3));
                }
            }
        }


        // INotifyPropertyChanged 
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
