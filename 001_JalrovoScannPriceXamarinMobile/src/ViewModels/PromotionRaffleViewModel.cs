/*
 * Drives the raffle promotions page. It loads every promotion for the first locally stored user,
 * keeps the full list, and shows either those with Status "Ativo" or those with "Concluído" in
 * PromotionRaffledCollection. The _isActive flag records which group is chosen: the two commands
 * set it and filter the cached list, and LoadAsync reads it so a reload keeps the same choice.
 * LoadAsync also drives IsBusy and the list and empty-phrase flags. The remaining methods check
 * whether scanning may start, and pass QR-code checks, coupon generation and the coupon limit to
 * the raffle API with the configured address.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using System.Runtime.CompilerServices;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service;
using Plugin.Toasts;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionRaffleViewModel : INotifyPropertyChanged
    {
        private readonly Service.WebAPI.PromotionRaffle.IPromotionRaffleApi _promotionRaffleApi;
        private readonly IToastNotificator _notificator;
        /// <summary>
        /// Full list from the last LoadAsync, read by both filters; it is null until a load with a
        /// stored user finishes.
        /// </summary>
        private IEnumerable<Model.PromotionRaffle> _promotionsRaffledList;
        private ObservableCollection<Model.PromotionRaffle> _promotionRaffledCollection;
        private ObservableCollection<Model.PromotionRaffle> _promotionRaffledCollectionFiltered;
        /// <summary>
        /// Page used to show the alerts raised by IsEnabledScann.
        /// </summary>
        private Mobile.View.PromotionRaffle _promotionRaffle;
        private bool _isBusy;
        private bool _canShowEmptyListPromotionsPhrase;
        private bool _canShowListView;
        private bool _canShowFilterListView;
        /// <summary>
        /// True selects "Ativo" promotions and false selects "Concluído"; it starts true so the
        /// first load shows active ones.
        /// </summary>
        private bool _isActive;

        public PromotionRaffleViewModel(Mobile.View.PromotionRaffle promotionsRaffled)
        {
            _promotionRaffle = promotionsRaffled;
            _promotionRaffleApi = DependencyService.Get<Service.WebAPI.PromotionRaffle.IPromotionRaffleApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
            // Keeps the list hidden until LoadAsync has found items.
            CanShowListView = false;
            _isActive = true;
        }

        public ObservableCollection<Model.PromotionRaffle> PromotionRaffledCollectionFiltered
        {
            get => _promotionRaffledCollectionFiltered;
            set
            {
                _promotionRaffledCollectionFiltered = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<Model.PromotionRaffle> PromotionRaffledCollection
        {
            get => _promotionRaffledCollection;
            set
            {
                _promotionRaffledCollection = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowFilterListView
        {
            get => _canShowFilterListView;
            set
            {

                if (value == _canShowFilterListView) return;
                _canShowFilterListView = value;
                OnPropertyChanged();
            }
        }
        public bool CanShowListView
        {
            get => _canShowListView;
            set
            {
                _canShowListView = value;
                OnPropertyChanged();
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                _isBusy = value;
                OnPropertyChanged();
            }
        }


        public ICommand ActivePromotionRaffledCollectionCommand =>
         new Command(ActivePromotionRaffledCollection);

        void ActivePromotionRaffledCollection(object obj)
        {
            try
            {
                // The flag is set before filtering, so even if the filter throws, the next
                // LoadAsync shows the chosen group.
                _isActive = true;
                // Before the first load the cached list is null, so Where throws and the empty
                // catch leaves the collection unchanged. Only the collection changes here;
                // CanShowListView and the empty phrase keep their values from the last LoadAsync.
                PromotionRaffledCollection = new ObservableCollection<Model.PromotionRaffle>(_promotionsRaffledList.Where(x => x.Status == "Ativo"));
            }
            catch (Exception)
            {
            };
        }

        public ICommand ClosedPromotionRaffledCollectionCommand =>
        new Command(ClosedPromotionRaffledCollection);

        void ClosedPromotionRaffledCollection(object obj)
        {
            try
            {
                // Mirrors the active filter for concluded promotions; a later LoadAsync keeps this
                // choice.
                _isActive = false;
                PromotionRaffledCollection = new ObservableCollection<Model.PromotionRaffle>(_promotionsRaffledList.Where(x => x.Status == "Concluído"));
            }
            catch (Exception)
            {
            };
        }

        /// <summary>
        /// Decides whether the user may start a scan. A false result means an alert or toast has
        /// already told the user why.
        /// </summary>
        public async Task<bool> IsEnabledScann()
        {
            try
            {
                // A missing "Qrcode" key passes this check; only a stored empty string blocks the
                // scan, with the only-in-market alert.
                if (Application.Current.Properties.ContainsKey("Qrcode"))
                {
                    if (Application.Current.Properties["Qrcode"].ToString() == "")
                    {
                        await _promotionRaffle.DisplayAlert(AppResources.apptitle_message, AppResources.only_in_market, "Ok");
                        return false;
                    }
                }

                // Without a stored user the phone check is skipped and the method returns true.
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                    if (string.IsNullOrEmpty(user.CellPhone))
                    {
                        await _promotionRaffle.DisplayAlert(AppResources.apptitle_message, AppResources.you_need_register_fone, "Ok");
                        return false;
                    }

                return true;
            }
            catch (Exception)
            {
                // Any exception, including one thrown while showing an alert, gives a three-second
                // toast and false.
                await _notificator.Notify(ToastNotificationType.Error,
                 ":(", AppResources.an_error_has_occurred_trylater,
                 TimeSpan.FromSeconds(3));
                return false;
            }
        }

        public async Task<bool> VerifyDay(string qrCode)
        {
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            // The && short-circuits, so with no stored user the API is not called and the result
            // is false.
            return user != null && await _promotionRaffleApi.SecurityQrCodeCoupomClient(App.CurrentConfiguration.WebApiAddress, qrCode, user.IDClient);
        }

        public async Task<int> GenerateCoupom(string qrCode)
        {
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            if (user != null)
            {
                // The client id comes from the stored user; with no user the method returns 0
                // without calling the API.
                return await _promotionRaffleApi.GenerateCoupom(App.CurrentConfiguration.WebApiAddress, qrCode, user.IDClient);
            }

            return 0;
        }

        /// <summary>
        /// This method and the next two pass the QR code and the configured address to the API and
        /// return its answer unchanged.
        /// </summary>
        public async Task<bool> VerifyQrCode(string qrCode)
        {
            return await _promotionRaffleApi.SecurityQrCode(App.CurrentConfiguration.WebApiAddress, qrCode);
        }

        public async Task<bool> VerifyPromotionStatus(string qrCode)
        {
            return await _promotionRaffleApi.SecurityPromotionStatus(App.CurrentConfiguration.WebApiAddress, qrCode);
        }

        public async Task<int> GetMaxCoupom(string qrCode)
        {
            return await _promotionRaffleApi.GetMaxCoupoms(App.CurrentConfiguration.WebApiAddress, qrCode);
        }

        public async Task LoadAsync()
        {
            try
            {
                IsBusy = true;
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    // Replaces the cached list that the two commands filter.
                    _promotionsRaffledList = await _promotionRaffleApi.GetAllRaffledPromotions(App.CurrentConfiguration.WebApiAddress, user.IDClient);

                    // Uses the group chosen by the commands, so a reload does not switch between
                    // active and concluded promotions.
                    if (_isActive)
                    {
                        PromotionRaffledCollection = new ObservableCollection<Model.PromotionRaffle>(_promotionsRaffledList.Where(x => x.Status == "Ativo"));

                    }
                    else
                    {
                        PromotionRaffledCollection = new ObservableCollection<Model.PromotionRaffle>(_promotionsRaffledList.Where(x => x.Status == "Concluído"));
                    }
                }

                // With no stored user and no earlier load the collection is still null. Any then
                // throws, and the catch shows the toast.
                if (PromotionRaffledCollection.Any())
                {
                    // The list and the empty phrase follow each reload.
                    CanShowListView = true;
                    CanShowEmptyListPromotionsPhrase = false;
                }

                
                if (!PromotionRaffledCollection.Any())
                {
                    // The assignment inside the parentheses sets the empty phrase to true and
                    // evaluates to true, so IsBusy becomes false.
                    IsBusy = !(CanShowEmptyListPromotionsPhrase = true);
                    CanShowListView = false;
                }

                IsBusy = false;
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error,
                    ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));

            }
            finally
            {
                // Runs on every path, so the busy indicator is cleared after both success and
                // error.
                IsBusy = false;
            }
        }


        public bool CanShowEmptyListPromotionsPhrase
        {
            get => _canShowEmptyListPromotionsPhrase;
            set
            {
                // Because of this check, repeated loads with the same outcome raise no further
                // change for the flag.
                if (value == _canShowEmptyListPromotionsPhrase) return;
                _canShowEmptyListPromotionsPhrase = value;
                OnPropertyChanged();
            }
        }


        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling setter's name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
