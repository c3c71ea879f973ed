/*
 * Loads one group's catalog prices for data binding. The constructor resolves the price API and
 * toast notifier from DependencyService and stores the group name. It then starts a background
 * task that fetches that group's prices from the configured web API address and replaces
 * CatalogPrices, raising PropertyChanged so bound views refresh. If the fetch throws, a
 * three-second error toast is shown and CatalogPrices keeps its previous null value.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PromotionsByGroupViewModel : INotifyPropertyChanged
    {
        private string _groupName;
        private StatCatalogPrice _statCatalogPrice;
        private ICatalogPriceApi _catalogPriceApi;
        private IToastNotificator _notificator;
        private ObservableCollection<CatalogPrice> _catalogPrices;

        private string GroupName
        {
            get { return _groupName; }
            set
            {
                _groupName = value;

                OnPropertyChanged(nameof(GroupName));
            }
        }

        public ICommand OnItemSelected
        {
            // Each read of this property builds a new Command that wraps ItemSelected.
            get { return new Command(ItemSelected); }
        }

        public PromotionsByGroupViewModel(string groupName)
        {           
            _catalogPriceApi = DependencyService.Get<ICatalogPriceApi>();

            // Assigned before Task.Run starts, because the background fetch reads GroupName.
            GroupName = groupName;

            _notificator = DependencyService.Get<IToastNotificator>();

            // The constructor returns without awaiting this task, so CatalogPrices stays null
            // until the fetch finishes.
            Task.Run(async () =>
            {
                try
                {
                    var catalogPrice = await _catalogPriceApi.GetCatalogPriceByGroup(App.CurrentConfiguration.WebApiAddress, GroupName);

                    CatalogPrices = new ObservableCollection<CatalogPrice>(catalogPrice);
                }
                catch (Exception exc)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(", AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
                }
            });
        }

        

         public event PropertyChangedEventHandler PropertyChanged;

        public ObservableCollection<CatalogPrice> CatalogPrices
        {
            get
            {
                return _catalogPrices;
            }
            set
            {
                // Replacing the whole collection, rather than changing its items, is what notifies
                // bound views here.
                _catalogPrices = value;

                OnPropertyChanged(nameof(CatalogPrices));
            }
        }


        protected virtual void OnPropertyChanged(string propertyName)
         {
             // With no handler attached, the null-conditional call does nothing.
             PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));            

         }

        public void ItemSelected()
        {
           
        }

    }
}
