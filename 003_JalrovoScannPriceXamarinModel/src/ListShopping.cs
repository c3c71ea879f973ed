/*
 * Holds one shopping list owned by a client, with a nullable personal flag. Only IsSelected raises
 * PropertyChanged, so a bound selection mark updates when it changes, while ID and name changes
 * notify nothing.
 */
using Jalrovo.ScannPriceXamarin.Model.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ListShopping : INotifyPropertyChanged
    {
        private bool _isSelected;

        public int IDClient { get; set; }
        public int IDListShopping { get; set; }
        public string ListName { get; set; }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // No equality guard, so setting the same value still raises the event.
                _isSelected = value;
                OnPropertyChanged();
            }
        }

        public bool? IsPersonal { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
