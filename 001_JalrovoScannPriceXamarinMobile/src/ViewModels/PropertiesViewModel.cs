/*
 * Edits the app's stored configuration. The constructor copies each value of
 * App.CurrentConfiguration into change-notifying properties that a settings view can bind to, and
 * Save writes them back. Save compares the edited values with the first stored configuration
 * record and stops with an info toast when nothing differs. Otherwise it deletes every stored
 * record, saves one new record, reloads the app configuration and shows the main page. CriptyIndex
 * is the numeric form of Encription used for editing, and Save converts it back before comparing,
 * so a change made only through CriptyIndex still counts.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using System.ComponentModel;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class PropertiesViewModel : INotifyPropertyChanged
    {
        private readonly IMessageService _message;
        private int _id;
        private string _targetSSID;
        private string _passwordSSID;
        private bool _ignoreSSIDValidation;
        private bool _ignoreQrcodeValidation;
        private string _defaultQrcode;
        /// <summary>
        /// Numeric form of _encription that a view can edit; Save casts it back through byte to
        /// EncryptionSSID.
        /// </summary>
        private int _criptyIndex;
        private EncryptionSSID _encription;
        private string _dataBaseMatrix;
        private string _webApiAddress;
        /// <summary>
        /// Resolved from DependencyService in the constructor; both of Save's toasts go through it.
        /// </summary>
        private IToastNotificator _notificator;

        public event PropertyChangedEventHandler PropertyChanged;

        public int ID
        {
            get { return _id; }
            set
            {
                _id = value;
                OnPropertyChanged(nameof(ID));
            }
        }

        public string TargetSSID
        {
            get { return _targetSSID; }
            set
            {
                _targetSSID = value;
                OnPropertyChanged(nameof(TargetSSID));
            }
        }

        public string PasswordSSID
        {
            get { return _passwordSSID; }
            set
            {
                _passwordSSID = value;
                OnPropertyChanged(nameof(PasswordSSID));
            }
        }

        public bool IgnoreSSIDValidation
        {
            get { return _ignoreSSIDValidation; }
            set
            {
                _ignoreSSIDValidation = value;
                OnPropertyChanged(nameof(IgnoreSSIDValidation));
            }
        }

        public bool IgnoreQrcodeValidation
        {
            get { return _ignoreQrcodeValidation; }
            set
            {
                _ignoreQrcodeValidation = value;
                OnPropertyChanged(nameof(IgnoreQrcodeValidation));
            }
        }

        public string DefaultQrcode
        {
            get { return _defaultQrcode; }
            set
            {
                _defaultQrcode = value;
                OnPropertyChanged(nameof(DefaultQrcode));
            }
        }

        public int CriptyIndex
        {
            get { return _criptyIndex; }
            set
            {
                _criptyIndex = value;
                OnPropertyChanged(nameof(CriptyIndex));
            }
        }

        public EncryptionSSID Encription
        {
            get { return _encription; }
            set
            {
                _encription = value;
                OnPropertyChanged(nameof(Encription));
            }
        }

        public string DataBaseMatrix
        {
            get { return _dataBaseMatrix; }
            set
            {
                _dataBaseMatrix = value;
                OnPropertyChanged(nameof(DataBaseMatrix));
            }
        }

        public string WebApiAddress
        {
            get { return _webApiAddress; }
            set
            {
                _webApiAddress = value;
                OnPropertyChanged(nameof(WebApiAddress));
            }
        }

        /// <summary>
        /// Each read of SaveCommand or LogoutCommand builds a new Command wrapping the method.
        /// </summary>
        public ICommand SaveCommand => new Command(Save);

        public ICommand LogoutCommand => new Command(Logout);

        public PropertiesViewModel()
        {
            // Values are copied out of the current configuration, so edits here leave
            // App.CurrentConfiguration untouched until Save calls App.LoadConfiguration.
            var configuration = App.CurrentConfiguration;

            // ID is loaded but Save neither compares it nor copies it into the new record.
            ID = configuration.ID;
            TargetSSID = configuration.TargetSSID;
            PasswordSSID = configuration.PasswordSSID;
            IgnoreSSIDValidation = configuration.IgnoreSSIDValidation;
            IgnoreQrcodeValidation = configuration.IgnoreQrcodeValidation;
            DefaultQrcode = configuration.DefaultQrcode;
            Encription = configuration.Encription;
            DataBaseMatrix = configuration.DataBaseMatrix;
            WebApiAddress = configuration.WebApiAddress;

            // Seeds the index from the enum's hash code, which is taken from its underlying value.
            // Save reverses this with a byte cast, so a member with value 2 round-trips as index
            // 2.
            CriptyIndex = Encription.GetHashCode();

            // Services are resolved after the property assignments; the setters above only raise
            // events, so they need neither service.
            _message = DependencyService.Get<IMessageService>();
            _notificator = DependencyService.Get<IToastNotificator>();
        }

        protected virtual void OnPropertyChanged([CallerMemberNameAttribute] string propertyName = "")
        {
            // Raises the event only when a handler is attached and the name is non-empty. During
            // the constructor nothing can have subscribed yet, so those assignments raise nothing.
            if (PropertyChanged != null && propertyName != string.Empty)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Logout()
        {
            App.Current.Logout();
        }

        public async void Save()
        {
             // GetItems returns the stored configuration records; ToArray below fixes them so that
             // the same set is both compared and deleted.
             var configuration = App.DataBaseConfigurations.GetItems();

            // Must run before the comparison: it turns the edited index back into Encription, so
            // index 3 becomes (EncryptionSSID)3 and is compared as the new value.
            Encription = (EncryptionSSID)(byte)CriptyIndex;

            var configurations = configuration.ToArray();
            if (configurations.Any())
            {
                // Only the first record is compared, and ID is left out; if all eight edited
                // values equal it, nothing is written.
                var first = configurations.First();
                if (first.DataBaseMatrix == DataBaseMatrix &&
                    first.Encription == Encription &&
                    first.TargetSSID == TargetSSID &&
                    first.IgnoreSSIDValidation == IgnoreSSIDValidation &&
                    first.PasswordSSID == PasswordSSID &&                                        
                    first.WebApiAddress == WebApiAddress &&
                    first.IgnoreQrcodeValidation == IgnoreQrcodeValidation &&
                    first.DefaultQrcode == DefaultQrcode)
                {
                    await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                        AppResources.configs_already_save_configpage, TimeSpan.FromSeconds(3), null);
                    return;
                }
            }

            // Every stored record is deleted before the new one is saved. With no stored records
            // the loop does nothing and the new record is simply added.
            foreach (var item in configurations)
            {
                App.DataBaseConfigurations.DeleteItem(item.ID);
            }

            // ID is not assigned here; only the eight edited values are carried into the new
            // record.
            var configitem = new Jalrovo.ScannPriceXamarin.Model.Configuration()
            {
                TargetSSID = TargetSSID,
                PasswordSSID = PasswordSSID,
                Encription = Encription,
                WebApiAddress = WebApiAddress,
                DataBaseMatrix = DataBaseMatrix,
                IgnoreSSIDValidation = IgnoreSSIDValidation,
                IgnoreQrcodeValidation = IgnoreQrcodeValidation,
                DefaultQrcode = DefaultQrcode
            };

            App.DataBaseConfigurations.SaveItem(configitem);
            // Called after SaveItem so the reload sees the record just written.
            App.LoadConfiguration();
            await _notificator.Notify(ToastNotificationType.Info, AppResources.apptitle_message,
                AppResources.config_saved_configpage, TimeSpan.FromSeconds(3), null);

            // The main page is shown only after the saved toast's await has returned.
            App.Current.ShowMainPage();
        }
    }
}
