/*
 * Holds one ListShopping snapshot, set once in the constructor and read back through State.
 */
using Jalrovo.ScannPriceXamarin.Mobile.View;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public partial class Memento
    {
        private readonly ListShopping _state;

        public Memento(ListShopping state)
        {
            _state = state;
        }

        public ListShopping State
        {
            get { return _state; }
        }
    }
}
