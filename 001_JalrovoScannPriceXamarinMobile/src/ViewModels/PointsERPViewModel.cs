/*
 * Loads the data for the points-balance page and exposes it as change-notifying properties for
 * binding: the points-rescue rules come from one API, and the stored user's name and balance come
 * from another. LoadAsync is the single entry point. It first fills ParametersRescueList,
 * MsgPurchase and the carousel flag, then Name and Saldo, all inside one try. A failure in the
 * first step therefore also skips the second and ends in an error toast. The page passed to the
 * constructor is kept so the carousel handlers can find the carousel control by name.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using System.ComponentModel;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.PointsERP;
using Plugin.Connectivity;
using Plugin.Share;
using Plugin.Share.Abstractions;
using Plugin.Toasts;
using PointsERP = Jalrovo.ScannPriceXamarin.Mobile.View.PointsERP;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PointsERPViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Page whose CarouselView named "CarouselZoos" is moved by NextAdOffer and
        /// PreviousAdOffer.
        /// </summary>
        private readonly PointsERP _pageERP;
        private readonly IToastNotificator _notificator;
        private AccumulatedPoints _accumulatedPoints;
        private PointsBalance _pointsBalance;
        private readonly IMyPointsApi _myPointsApi;
        private readonly IPointsERPApi _pointsERPApi;
        private string _name;
        private string _saldo;
        private ObservableCollection<ParametersRecuePoints> _parametersRescueList;
        private bool _canShowCarouselParametersRescue;
        private string _msgPurchase;





        /// <summary>
        /// The three services come from the Xamarin DependencyService, so they must be registered
        /// before the page creates this view model.
        /// </summary>
        public PointsERPViewModel(PointsERP page)
        {
            _pageERP = page;
            _notificator = DependencyService.Get<IToastNotificator>();
            _myPointsApi = DependencyService.Get<IMyPointsApi>();
            _pointsERPApi = DependencyService.Get<IPointsERPApi>();

            // The carousel is visible before the first load; LoadAsync hides it again when no
            // rescue rules come back.
            CanShowCarouselParametersRescue = true;
        }

        

        public AccumulatedPoints AccumulatedPoints
        {

            get => _accumulatedPoints;

            set
            {
                // Only the same instance is skipped; a new object with identical contents still
                // raises a change.
                if (ReferenceEquals(value, _accumulatedPoints))
                {
                    return;
                }

                _accumulatedPoints = value;

                OnPropertyChanged();
            }
        }

        public PointsBalance PointsBalance
        {

            get => _pointsBalance;

            set
            {
                // Same reference check as AccumulatedPoints: a new instance always notifies.
                if (ReferenceEquals(value, _pointsBalance))
                {
                    return;
                }

                _pointsBalance = value;

                OnPropertyChanged();
            }
        }

        public string Name
        {
            get => _name;
            set
            {
                if (value == _name) return;
                _name = value;
                OnPropertyChanged();
            }
        }


        public string MsgPurchase
        {
            get => _msgPurchase;
            set
            {
                if (value == _msgPurchase) return;
                _msgPurchase = value;
                OnPropertyChanged();
            }
        }

        public string Saldo
        {
            get => _saldo;
            set
            {
                if (value == _saldo) return;
                _saldo = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ParametersRecuePoints> ParametersRescueList
        {
            get { return _parametersRescueList; }
            set
            {
                // LoadAsync builds a new collection in both of its branches, so each load raises a
                // change here.
                if (object.Equals(value, _parametersRescueList)) return;
                _parametersRescueList = value;
                OnPropertyChanged();
            }
        }

        public bool CanShowCarouselParametersRescue
        {
            get => _canShowCarouselParametersRescue;
            set
            {
                if (value == _canShowCarouselParametersRescue) return;
                _canShowCarouselParametersRescue = value;
                OnPropertyChanged();
            }
        }


        public async Task LoadAsync()
        {
            try
            {
            
                #region Regras do resgate
                // Rescue rules are loaded first; a null result goes to the else branch just like
                // an empty one.
                var getRescueListReturn = await _myPointsApi.GetAllParametersRescuePoints(App.CurrentConfiguration.WebApiAddress);

                if (getRescueListReturn != null && getRescueListReturn.Any())
                {
                    // The first rule's ResgateRef alone picks the purchase message for the whole
                    // list. "%" selects the percent text and "R$" the money text. Any other value
                    // leaves MsgPurchase as it was.
                    if (getRescueListReturn.FirstOrDefault().ResgateRef.Equals("%"))
                    {
                        MsgPurchase = AppResources.make_discharge_percent;
                    }
                    else if (getRescueListReturn.FirstOrDefault().ResgateRef.Equals("R$"))
                    {
                        MsgPurchase = AppResources.make_discharge_money;
                    }
                    ParametersRescueList = new ObservableCollection<ParametersRecuePoints>(getRescueListReturn);
                    CanShowCarouselParametersRescue = true;
                }
                else
                {
                    // Bound views get an empty collection rather than null, and the carousel is
                    // hidden.
                    ParametersRescueList = new ObservableCollection<ParametersRecuePoints>();
                    CanShowCarouselParametersRescue = false;
                }

                #endregion

                #region ERP


                // Only the first locally stored user is used; with no stored user, Name and Saldo
                // keep their previous values.
                var user = App.DatabaseUser.GetItems().FirstOrDefault();

                if (user != null)
                {
                    Name = user.Name;

                    var points = await _pointsERPApi.GetPointsERP(App.CurrentConfiguration.WebApiAddress, user.IDClient, user.CPF);
                    // The N3 format adds group separators and three decimals from the current
                    // culture, so 1234.5 becomes "1,234.500" under en-US.
                    Saldo = points.ToString("N3");
                }
                #endregion
            }
            catch (Exception)
            {
                // Any exception from either API call or the local user store ends here. The toast
                // lasts three seconds and no property is reset.
                await _notificator.Notify(ToastNotificationType.Error,
                    ":(", AppResources.an_error_has_occurred_trylater,
                    TimeSpan.FromSeconds(3));

            }
        }




        /// <summary>
        /// Each read of this property builds a new Command wrapping the handler.
        /// </summary>
        private ICommand NextAdOfferCommand =>
          new Command(NextAdOffer);

        void NextAdOffer(object obj)
        {
            // Moves the carousel one position forward; the page must contain a CarouselView with
            // this name or the lookup fails.
            _pageERP.FindByName<CarouselView>("CarouselZoos").Position++;
        }



        private ICommand PreviousAdOfferCommand =>
           new Command(PreviousAdOffer);

        void PreviousAdOffer(object obj)
        {
            // Moves the same carousel one position back.
            _pageERP.FindByName<CarouselView>("CarouselZoos").Position--;
        }


        // INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // CallerMemberName supplies the calling setter's name, so each setter raises a change
            // for its own property.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
