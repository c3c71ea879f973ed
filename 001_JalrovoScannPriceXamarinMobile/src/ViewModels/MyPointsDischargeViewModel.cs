/*
 * Lists the rewards a client can redeem and marks which ones the current balance covers. LoadAsync
 * fetches the reward list and then the balance of the first stored user; a null list closes the
 * page with an info toast, and a null balance closes it silently. Each reward gets a display line
 * and is enabled with a transparent background when the balance reaches its cost, or disabled and
 * light gray otherwise. The list is then published as a new ObservableCollection, so the bound
 * view is replaced as a whole.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class MyPointsDischargeViewModel : INotifyPropertyChanged
    {
        #region Services Variables

        /// <summary>
        /// Page that owns this view model, used to close itself when there is nothing to show.
        /// </summary>
        private MyPointsDischarge _pageMyPointsDischarge;
        private IMyPointsApi _myPointsApi;
        private IToastNotificator _notificator;

        #endregion

        #region MyPointsDischarge
      
        /// <summary>
        /// Always replaced as a whole rather than edited; the static Equals in the setter skips the
        /// event when the same instance is set again.
        /// </summary>
        private ObservableCollection<ParametersRecuePoints> _parametersRescueList;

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

        private string _saldo;

        /// <summary>
        /// Text form of the balance, filled from PointsBalance.Saldo.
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

        private PointsBalance _pointsBalance;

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

        public MyPointsDischargeViewModel(MyPointsDischarge page)
        {
            _pageMyPointsDischarge = page;
            _notificator = DependencyService.Get<IToastNotificator>();
            _myPointsApi = DependencyService.Get<IMyPointsApi>();

        }

        public async Task LoadAsync()
        {
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
               

                    // Fetched before the balance, so a null reward list ends the load before the
                    // second request.
                    var parametersRescue = await _myPointsApi.GetAllParametersRescuePoints(App.CurrentConfiguration.WebApiAddress);
                    if (parametersRescue == null)
                    {
                        // An empty collection is bound before the page closes, so the list is not
                        // left unset.
                        ParametersRescueList = new ObservableCollection<ParametersRecuePoints>();
                        await _notificator.Notify(ToastNotificationType.Info, ":(", AppResources.not_values, TimeSpan.FromSeconds(3));
                        await _pageMyPointsDischarge.Navigation.PopAsync();
                        return;
                    }

                    
                    PointsBalance = await _myPointsApi.GetPointsBalance(App.CurrentConfiguration.WebApiAddress, user.IDClient);

                    if (PointsBalance != null)
                    {
                        // Concatenating with "" turns the numeric balance into text.
                        Saldo = PointsBalance.Saldo+"";
                       
                    }
                    else
                    {
                        await _pageMyPointsDischarge.Navigation.PopAsync();
                        return;
                    }



                    // Items are changed in place before they are wrapped, so the new collection
                    // starts with its final display values.
                    foreach (var x in parametersRescue)
                    {

                        // E.g. ResgateValor 10 and ResgateRef "%" give "10 %" followed by the
                        // off_purchase resource text.
                        x.DischargeLine = x.ResgateValor + " " + x.ResgateRef + " " + AppResources.off_purchase;

                       
                        // Equality counts as affordable: a balance of 300 enables a reward costing
                        // 300 but not one costing 301.
                        if (PointsBalance.Saldo >= x.PontosAcumulados)
                        {
                            x.IsEnabled = true;
                            x.ColorItem = "Transparent";
                        }
                        else
                        {

                            x.IsEnabled = false;
                            x.ColorItem = "LightGray";

                        }

                    }
                    ParametersRescueList = new ObservableCollection<ParametersRecuePoints>(parametersRescue);

                   

                }
            }
            catch (Exception e)
            {
                // Any exception becomes an error toast and the page stays open.
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }

        #endregion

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
