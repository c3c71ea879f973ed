/*
 * Drives the main points screen: the client's name, a balance text and a carousel of available
 * rewards, plus navigation to the history, redemption and ID popup pages. LoadAsync first fetches
 * the reward list and picks the purchase message from the first reward's unit, then loads the
 * accumulated points and balance of the first stored user. The carousel is hidden when the reward
 * list is null or empty. Closing the ID popup runs LoadAsync again, so the screen is refreshed
 * after it. An exception from any fetch becomes a single error toast.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Xamarin.Forms;
using MyPoints = Jalrovo.ScannPriceXamarin.Mobile.View.MyPoints;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class MyPointsViewModel : INotifyPropertyChanged
    {

        #region Services Variables

        /// <summary>
        /// Page that owns this view model, used for navigation and to look up its carousel by name.
        /// </summary>
        private MyPoints _pageMyPoints;
        private IToastNotificator _notificator;
        #endregion

        private AccumulatedPoints _accumulatedPoints;
        private PointsBalance _pointsBalance;
        private IMyPointsApi _myPointsApi;
        private string _name;
        private string _saldo;
        private ObservableCollection<ParametersRecuePoints> _parametersRescueList;
        /// <summary>
        /// Starts true from the constructor and becomes false only when LoadAsync finds no rewards.
        /// </summary>
        private bool _canShowCarouselParametersRescue;
        /// <summary>
        /// Message chosen in LoadAsync from the unit of the first reward.
        /// </summary>
        private string _msgPurchase;

        /// <summary>
        /// The constructor makes no requests; LoadAsync must be called to fill the screen.
        /// </summary>
        public MyPointsViewModel(MyPoints page)
        {
           
            _pageMyPoints = page;
            _notificator = DependencyService.Get<IToastNotificator>();
            _myPointsApi = DependencyService.Get<IMyPointsApi>();
            CanShowCarouselParametersRescue = true;
        }

        public AccumulatedPoints AccumulatedPoints
        {
            get { return _accumulatedPoints; }
            set
            {
                if (value == _accumulatedPoints)
                    return;
                _accumulatedPoints = value;
                OnPropertyChanged();
            }
        }

        public PointsBalance PointsBalance
        {
            get { return _pointsBalance; }
            set
            {
                if (value == _pointsBalance)
                    return;
                _pointsBalance = value;
                OnPropertyChanged();
            }
        }

        public string Name
        {
            get { return _name; }
            set
            {
                if (value == _name)
                    return;
                _name = value;
                OnPropertyChanged();
            }
        }

        public string MsgPurchase
        {
            get { return _msgPurchase; }
            set
            {
                if (value == _msgPurchase)
                    return;
                _msgPurchase = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Unit followed by the balance, e.g. "R$ 350", or "0" when the client has no accumulated
        /// points.
        /// </summary>
        public string Saldo
        {
            get { return _saldo; }
            set
            {
                if (value == _saldo)
                    return;
                _saldo = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ParametersRecuePoints> ParametersRescueList
        {
            get { return _parametersRescueList; }
            set
            {
                if (Equals(value, _parametersRescueList))
                    return;
                _parametersRescueList = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowCarouselParametersRescue
        {
            get { return _canShowCarouselParametersRescue; }
            set
            {
                if (value == _canShowCarouselParametersRescue)
                    return;
                _canShowCarouselParametersRescue = value;
                OnPropertyChanged();
            }
        }

        public async Task LoadAsync()
        {   
            try
            {
                // Rewards are fetched before the user is read, so the carousel state is set even
                // when no user is stored.
                var response = await _myPointsApi.GetAllParametersRescuePoints(App.CurrentConfiguration.WebApiAddress);
                if (response != null && response.Any())
                {
                    // Only the first reward decides the message, by exact match with "%" or "R$";
                    // any other unit leaves MsgPurchase as it was.
                    if (response.FirstOrDefault().ResgateRef.Equals("%"))
                    {
                        MsgPurchase = AppResources.make_discharge_percent;
                    }else if (response.FirstOrDefault().ResgateRef.Equals("R$"))
                    {
                        MsgPurchase = AppResources.make_discharge_money;
                    }
                    ParametersRescueList = new ObservableCollection<ParametersRecuePoints>(response);
                    CanShowCarouselParametersRescue = true;

                }
                else
                {
                    // An empty collection rather than null is bound, together with hiding the
                    // carousel.
                    ParametersRescueList = new ObservableCollection<ParametersRecuePoints>();
                    CanShowCarouselParametersRescue = false;
                }

                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    // The name is set before the requests, so it shows even if a later request
                    // fails.
                    Name = user.Name;
                    
                    // A null reply sets Saldo to "0", shows an info toast and skips the balance
                    // request.
                    AccumulatedPoints = await _myPointsApi.GetAccumulatedPoints(App.CurrentConfiguration.WebApiAddress, user.IDClient);
                    if (AccumulatedPoints == null)
                    {
                        Saldo = "0" ;
                        await _notificator.Notify(ToastNotificationType.Info, ":(", AppResources.not_values, TimeSpan.FromSeconds(3));
                        return;
                    }

                    PointsBalance = await _myPointsApi.GetPointsBalance(App.CurrentConfiguration.WebApiAddress, user.IDClient);
                    
                    // The unit comes from the accumulated points record and the number from the
                    // balance, e.g. "R$" and 350 give "R$ 350".
                    Saldo = AccumulatedPoints.ResgateRef+" "+PointsBalance.Saldo;
                   
                }
               



            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        private ICommand NextAdOfferCommand => new Command(NextAdOffer);

        /// <summary>
        /// Finds the page's carousel named CarouselZoos and moves its Position forward by one item.
        /// </summary>
        private void NextAdOffer(object obj)
        {
            var carousel = ((CarouselView)_pageMyPoints.FindByName("CarouselZoos"));
            carousel.Position++;
        }

        public ICommand OpenHistoricPointscommand => new Command(OpenHistoricPoints);
        private async void OpenHistoricPoints(object obj)
        {
            // A new history page is created on each call and loads its own data.
            await _pageMyPoints.Navigation.PushAsync(new MyPointsHistoric());
        }

        public ICommand OpenDischargePointscommand => new Command(OpenDischargePoints);
        /// <summary>
        /// Exceptions from pushing the redemption page are caught and ignored, so the command ends
        /// quietly.
        /// </summary>
        private async void OpenDischargePoints(object obj)
        {
            try
            {
                await _pageMyPoints.Navigation.PushAsync(new MyPointsDischarge());
            }
            catch (Exception e)
            {
            }
        }

        public ICommand OpenMyIDcommand => new Command(OpenMyID);
        /// <summary>
        /// Shows the stored client's ID in a popup with the msg_my_id_points text.
        /// </summary>
        private async void OpenMyID(object obj)
        {
            // With no stored user there is no ID to show.
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            if (user == null)
                return;
            var idClient = user.IDClient;
            string  msg = AppResources.msg_my_id_points;
            var pageShowMyIdPopup = new ShowMyIDPopup(idClient,msg);
            // Subscribed before the push, so closing the popup always runs LoadAsync again and
            // refreshes the name, rewards and balance.
            pageShowMyIdPopup.Disappearing += async (o, args) => await LoadAsync();
            // The push is not awaited, so the command returns as soon as the popup is requested.
            PopupNavigation.PushAsync(pageShowMyIdPopup);
        }

        private ICommand PreviousAdOfferCommand => new Command(PreviousAdOffer);

        /// <summary>
        /// Moves the page's carousel named CarouselZoos back by one item.
        /// </summary>
        private void PreviousAdOffer(object obj)
        {
            var carousel = ((CarouselView)_pageMyPoints.FindByName("CarouselZoos"));
            carousel.Position--;
        }

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

    }
}
