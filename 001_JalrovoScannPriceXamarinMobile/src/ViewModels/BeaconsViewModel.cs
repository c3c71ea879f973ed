/*
 * Exposes the beacons that the platform beacon manager reports as a bindable list. Init wires the
 * manager's events to the list, then starts the service and ranging; each call adds another pair
 * of handlers.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class BeaconsViewModel : INotifyPropertyChanged
    {
        private List<Beacon> _beaconList;

        public BeaconsViewModel()
        {
            BeaconList = new List<Beacon>();
        }

        public List<Beacon> BeaconList
        {
            get { return _beaconList; }
            set
            {
                if (Equals(value, _beaconList)) return;
                _beaconList = value;
                OnPropertyChanged("BeaconList");
            }
        }

        public async Task Init()
        {
            var ib = DependencyService.Get<IBeaconManager>();
            ib.ListChanged += (sender, e) =>
            {
                BeaconList = e.Data;
                // The setter already notifies for a new list instance; this extra raise also
                // covers the same instance being passed again.
                OnPropertyChanged("BeaconList");
            };

            ib.DataClearing += (sender, e) =>
            {
                // Clears in place, so the setter never runs and this explicit raise is the only
                // notification.
                BeaconList.Clear();
                OnPropertyChanged("BeaconList");
            };

            ib.InitializeService();
            ib.StartRanging();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
