/*
 * Holds the user ID and message shown by a popup and closes the popup on OK. Both values are set
 * at construction and exposed to bindings through PropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ShowMyIDViewModel : INotifyPropertyChanged
    {
        private int _userID;
        private string _msg;

        /// <summary>
        /// Goes through the property setters, so a user ID of 0 raises no change notification
        /// because it equals the field's default.
        /// </summary>
        public ShowMyIDViewModel(int userID, string msg)
        {
            UserID = userID;
            Msg = msg;
        }

        public int UserID
        {
            get { return _userID; }
            set
            {
                if (value == _userID)
                {
                    return;
                }

                _userID = value;
                OnPropertyChanged();
            }
        }

        public string Msg
        {
            get { return _msg; }
            set
            {
                if (value == _msg)
                {
                    return;
                }

                _msg = value;
                OnPropertyChanged();
            }
        }

        public ICommand OkCommand
        {
            // A new Command is created each time the property is read.
            get { return new Command( Ok); }
        }

        /// <summary>
        /// Pops whichever popup is currently on top of the popup stack, not a specific instance.
        /// </summary>
        private async void Ok(object obj)
        {
            await PopupNavigation.PopAsync();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
