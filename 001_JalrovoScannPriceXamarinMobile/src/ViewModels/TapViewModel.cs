using System.ComponentModel;
using Xamarin.Forms;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    /// <summary>
    /// Exposes a tap command and a text property that raises PropertyChanged only when the value
    /// really changes.
    /// </summary>
    public class TapViewModel : INotifyPropertyChanged
    {

        private ICommand tapCommand;
        private string numberOfTapsTapped;


     
        
        public TapViewModel()
        {

           
            // The command passes its parameter to OnTapped, so it fits bindings that supply a
            // CommandParameter.
            tapCommand = new Command (OnTapped);
        }

        public ICommand TapCommand => tapCommand;


        void OnTapped(object s)
        {

            
        }



        public string NumberOfTapsTapped
        {
            
            get
            {
                return numberOfTapsTapped;
            }

            set
            {

                // Assigning the same string again returns early, so bindings are not refreshed for
                // a value they already show.
                if (numberOfTapsTapped == value)
               
                  return;
                

                numberOfTapsTapped = value;
                OnPropertyChanged();
            }
        }

        // Declara o evento, que é do tipo PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        // Cria o método que é invocado pela propriedade que 
        // possui o seu valor alterado; inclusive quando é inicializado seu valor
        protected virtual void OnPropertyChanged(
            [CallerMemberName] string propertyName = null)
        {
            // The handler is copied to a local first, so an unsubscribe between the null check and
            // the call cannot cause a null call.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

    }
}
