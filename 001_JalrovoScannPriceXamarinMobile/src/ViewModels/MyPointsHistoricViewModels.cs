/*
 * Loads a client's points history, labels each entry as a credit or a debit, and shows it newest
 * first. LoadAsync queries the API for the first stored user and closes the page when nothing is
 * returned. Each entry gets text lines for the movement, its action and the balance after it, then
 * the list is assigned again sorted by DataEouS in descending order. CanShowListView follows the
 * list because the list setter raises its change event as well.
 */
using System;
using System.Collections.Generic;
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
    public class MyPointsHistoricViewModels : INotifyPropertyChanged
    {
        #region Services Variables

        private IToastNotificator _notificator;

        #endregion

        public MyPointsHistoricViewModels(MyPointsHistoric page)
        {
            _pageMyPointsHistoric = page;
            _notificator = DependencyService.Get<IToastNotificator>();
            _myPointsApi = DependencyService.Get<IMyPointsApi>();
        }



        /// <summary>
        /// Page that owns this view model, used to close itself when the history is empty.
        /// </summary>
        private MyPointsHistoric _pageMyPointsHistoric;
        private IMyPointsApi _myPointsApi;

        #region MyPointsHistoric

        private List<AccumulatedPoints> _accumulatedPointsList;

        /// <summary>
        /// The setter also raises the event for CanShowListView, since that value is computed from
        /// this list and has no setter of its own.
        /// </summary>
        public List<AccumulatedPoints> AccumulatedPointsList
        {
            get { return _accumulatedPointsList; }
            set
            {
                if (value == _accumulatedPointsList)
                    return;
                _accumulatedPointsList = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(CanShowListView));
            }
        }

        /// <summary>
        /// False for both a null and an empty list.
        /// </summary>
        public bool CanShowListView => AccumulatedPointsList != null && AccumulatedPointsList.Any();


        /// <summary>
        /// No try/catch here: exceptions from the database or the API reach the caller.
        /// </summary>
        public async Task LoadAsync()
        {
       
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            if (user != null)
            {
                AccumulatedPointsList = await _myPointsApi.GetAllAccumulatedPoints(App.CurrentConfiguration.WebApiAddress, user.IDClient);
            }

            // With no stored user the list is not fetched, so on a first load it is still null and
            // the page closes as well.
            if (AccumulatedPointsList == null || !AccumulatedPointsList.Any())
            {
                await _pageMyPointsHistoric.Navigation.PopAsync();
                return;
            }

            foreach (var accumulatedPoints in AccumulatedPointsList)
            {   
                // "E" entries show as input with a plus sign and their action, "S" entries as
                // output with a minus sign; e.g. "S" with QtdPontos 50 gives the output text then
                // "-50". Any other code gets only the balance line.
                if (accumulatedPoints.EntradaSaida.Equals("E"))
                {
                    accumulatedPoints.LineInformationResgate = accumulatedPoints.Acao;
                    accumulatedPoints.LineInformation = AppResources.input + " +" + accumulatedPoints.QtdPontos;
                   
                }
                else if (accumulatedPoints.EntradaSaida.Equals("S"))
                {
                    accumulatedPoints.LineInformation = AppResources.output + " -" + accumulatedPoints.QtdPontos;
                    accumulatedPoints.LineInformationResgate = AppResources.discharge;
                }

                accumulatedPoints.LineInformationSaldo = AppResources.balance + " " + accumulatedPoints.Saldo;

            }

            // Assigning a new sorted list raises the change events again, so the view picks up
            // both the labels and the newest-first order.
            AccumulatedPointsList = AccumulatedPointsList.OrderByDescending(x => x.DataEouS).ToList();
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
