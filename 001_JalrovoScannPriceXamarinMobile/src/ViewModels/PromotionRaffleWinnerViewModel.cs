/*
 * Holds the raffle promotion that the caller passes in for the winner page and raises a change
 * when it is set. InitializationAsync and LoadAsync both just assign PromotionRaffled; nothing is
 * fetched from a service.
 */
using System;
using System.Threading.Tasks;
using System.ComponentModel;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using System.Runtime.CompilerServices;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Model;
using Plugin.Toasts;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionRaffleWinnerViewModel : INotifyPropertyChanged
    {
        private PromotionRaffle _promotionRaffled;
        private readonly IToastNotificator _notificator;

        public PromotionRaffleWinnerViewModel()
        {
            _notificator = DependencyService.Get<IToastNotificator>();
        }

        /// <summary>
        /// Contains no await, so it completes synchronously and returns an already finished task.
        /// </summary>
        public async Task InitializationAsync(PromotionRaffle promotionRaffled)
        {
            PromotionRaffled = promotionRaffled;
        }
        public PromotionRaffle PromotionRaffled
        {
            get => _promotionRaffled;
            set
            {
                // There is no equality check, so assigning the same promotion again still raises a
                // change.
                _promotionRaffled = value;
                OnPropertyChanged();
            }
        }

        public async Task LoadAsync(PromotionRaffle promotionRaffled)
        {
            try
            {
                // The setter runs PropertyChanged handlers synchronously. An exception thrown by a
                // handler is therefore caught here and turned into a three-second toast.
                PromotionRaffled = promotionRaffled;
            }
            catch (Exception)
            {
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
            // CallerMemberName fills in "PromotionRaffled" when this is called from that
            // property's setter.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
