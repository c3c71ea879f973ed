/*
 * Shows one chosen reward before it is redeemed and carries out the redemption. The page builds
 * the view model with the reward parameters and its confirm button, then calls LoadAsync, which
 * fetches the balance of the first stored user and fills the date, client name, reward text and
 * points left. ConfirmDischarge, reached through ConfirmDischargeCommand, fetches the balance and
 * the reward list again, checks that some reward is affordable and that this one leaves no
 * negative remainder, then calls SubPoints and closes the page with a toast chosen by the reward's
 * unit. CancelDischargeCommand only closes the page.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Bound to the redemption details page; it keeps the page and its confirm button so it can
    /// navigate and lock the button on its own.
    /// </summary>
    public class MyPointsDischargeDetailsViewModel : INotifyPropertyChanged
    {
        #region Services Variables

        /// <summary>
        /// Toast service resolved in the constructor and used for every error and success message
        /// in this class.
        /// </summary>
        private IToastNotificator _notificator;


        #endregion


        #region MyPointsDischarge

        /// <summary>
        /// Reward being redeemed, passed in by the caller: ResgateValor and ResgateRef build the
        /// Benefic text, PontosAcumulados is its cost, and IDPontosParametrosResgate identifies it
        /// to SubPoints.
        /// </summary>
        private ParametersRecuePoints _parametersRecuePoints;
        public ParametersRecuePoints ParametersRecuePoints
        {
            get { return _parametersRecuePoints; }
            set
            {
                // Setting the same value again returns early, so bound views get no redundant
                // change event; every property setter here follows this pattern.
                if (value == _parametersRecuePoints)
                    return;
                _parametersRecuePoints = value;
               OnPropertyChanged();
            }
        }

        /// <summary>
        /// Page that owns this view model, used only to pop itself off the navigation stack.
        /// </summary>
        private MyPointsDischargeDetails _pageMyPointsDischargeDetails;


        /// <summary>
        /// Balance shown on the page, filled by LoadAsync; ConfirmDischarge does not read it and
        /// uses a freshly fetched balance instead.
        /// </summary>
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


        private IMyPointsApi _myPointsApi;

        private DateTime _dateDischarge;

        /// <summary>
        /// Set to the moment LoadAsync ran and later sent to SubPoints, so the date shown on the
        /// page is the date recorded for the redemption.
        /// </summary>
        public DateTime DateDischarge
        {
            get { return _dateDischarge; }
            set
            {
                if (value == _dateDischarge) return;
                _dateDischarge = value;
                OnPropertyChanged();
            }
        }

        private string _client;

        public string Client
        {
            get { return _client; }
            set
            {
                if(value == _client)
                    return;
                _client = value;
                OnPropertyChanged();
            }
        }

        private string _benefic;

        public string Benefic
        {
            get { return _benefic; }
            set
            {
                if (value == _benefic)
                    return;
                _benefic = value;
                OnPropertyChanged();
            }
        }

        private string _pointsRemaining;

        /// <summary>
        /// Text form of _sub, e.g. "200" for a balance of 500 and a cost of 300.
        /// </summary>
        public string PointsRemaining
        {
            get { return _pointsRemaining; }
            set
            {
                if (value == _pointsRemaining)
                    return;
                _pointsRemaining = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Balance minus the reward's cost, set in LoadAsync and again from the fresh balance in
        /// ConfirmDischarge, which sends this value to SubPoints and stops when it is negative.
        /// For example, a balance of 500 and a cost of 300 give 200.
        /// </summary>
        private int _sub;
        /// <summary>
        /// The page's confirm button, disabled while ConfirmDischarge is running.
        /// </summary>
        private Button _buttonConfirm;

        /// <summary>
        /// The constructor makes no requests; LoadAsync must be called afterwards to fill the
        /// displayed properties.
        /// </summary>
        public MyPointsDischargeDetailsViewModel(MyPointsDischargeDetails page, ParametersRecuePoints parameters, Button buttonConfirm)
        {

            _parametersRecuePoints = parameters;
            _pageMyPointsDischargeDetails = page;
            _notificator = DependencyService.Get<IToastNotificator>();
            _myPointsApi = DependencyService.Get<IMyPointsApi>();
            _buttonConfirm = buttonConfirm;
        }


        /// <summary>
        /// With no stored user every displayed property stays unset; any exception from the
        /// database or the API becomes an error toast and the page stays open.
        /// </summary>
        public async Task LoadAsync()
        {
            try
            {
                // Only the first row of the user table is treated as the current client.
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                   
                    // Awaited before the other assignments so _sub below is computed from the
                    // fetched balance.
                    PointsBalance = await _myPointsApi.GetPointsBalance(App.CurrentConfiguration.WebApiAddress, user.IDClient);
                    DateDischarge = DateTime.Now;
                    Client = user.Name;
                    // E.g. ResgateValor 10 and ResgateRef "%" give "10 %".
                    Benefic = ParametersRecuePoints.ResgateValor + " " + ParametersRecuePoints.ResgateRef;
                    _sub = PointsBalance.Saldo - ParametersRecuePoints.PontosAcumulados;
                    PointsRemaining = _sub+"";
                }
            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
        }
     

        /// <summary>
        /// Each read of the property wraps ConfirmDischarge in a new Command.
        /// </summary>
        public ICommand ConfirmDischargeCommand => new Command(ConfirmDischarge);

        /// <summary>
        /// Runs as async void from the command, so nothing can await it; exceptions are handled
        /// here, where the catch shows an error toast and closes the page.
        /// </summary>
        private async void ConfirmDischarge(object obj)
        {
            
            // Disabled before the first request, so a second tap cannot start a second
            // redemption; enabled again when this one ends, whatever the result.
            _buttonConfirm.IsEnabled = false;
            try
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                var pointsBalanceSecurity = await _myPointsApi.GetPointsBalance(App.CurrentConfiguration.WebApiAddress, user.IDClient);
                // The points left are worked out again from the fresh balance.
                _sub = pointsBalanceSecurity.Saldo - ParametersRecuePoints.PontosAcumulados;
                // The whole reward list is fetched again to check whether the fresh balance still
                // covers at least one reward.
                var listRescues = await _myPointsApi.GetAllParametersRescuePoints(App.CurrentConfiguration.WebApiAddress);
                bool existsRescueAvailable = false;
                // Sorted by cost, highest first, and the loop stops at the first reward the
                // balance covers; e.g. costs 1000, 500 and 200 with a balance of 600: 1000 fails,
                // 500 passes and the loop ends.
                foreach (var rescue in listRescues.OrderByDescending(x => x.PontosAcumulados))
                {
                    if (pointsBalanceSecurity.Saldo >= rescue.PontosAcumulados)
                    {
                        existsRescueAvailable = true;
                        break;
                    }

                }

                // Returns with no toast and the page stays open; finally still enables the button
                // again.
                if (!existsRescueAvailable)
                {
                    return;
                }

                // Guards against a reward that costs more than the fresh balance.
                if (_sub < 0)
                {
                    return;
                }

                if (user != null)
                {
                    // Sends the reward's id, the points left after the redemption and the date
                    // shown on the page.
                    var res = await _myPointsApi.SubPoints(App.CurrentConfiguration.WebApiAddress, user.IDClient, ParametersRecuePoints.IDPontosParametrosResgate, _sub, DateDischarge);
                    // A false result shows an error toast and closes the page.
                    if (!res)
                    {
                        await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                        await _pageMyPointsDischargeDetails.Navigation.PopAsync();
                        return;
                    }
                    // The success toast depends on ResgateRef: text containing "%" gets the
                    // percentage message, text containing "R$" the money message; with neither, no
                    // toast is shown and the page stays open.
                    if (this.ParametersRecuePoints.ResgateRef.Contains("%"))
                    {
                        await _notificator.Notify(ToastNotificationType.Success, ":)", AppResources.success_discharge_percent, TimeSpan.FromSeconds(3));
                        await _pageMyPointsDischargeDetails.Navigation.PopAsync();
                    }else if (this.ParametersRecuePoints.ResgateRef.Contains("R$"))
                    {
                        await _notificator.Notify(ToastNotificationType.Success, ":)", AppResources.success_discharge_money, TimeSpan.FromSeconds(3));
                        await _pageMyPointsDischargeDetails.Navigation.PopAsync();

                    }
                }

            }
            catch (Exception e)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                await _pageMyPointsDischargeDetails.Navigation.PopAsync();
            }
            finally
            {
                _buttonConfirm.IsEnabled = true;
            }
        }

        public ICommand CancelDischargeCommand => new Command(CancelDischarge);
        /// <summary>
        /// Makes no request; it only closes the page.
        /// </summary>
        private async void CancelDischarge(object obj)
        {
            await _pageMyPointsDischargeDetails.Navigation.PopAsync();
           
        }


      


        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers the null-conditional call does nothing.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
