/*
 * Models one item on a shopping list for data binding: its list, the product-list entry, quantity,
 * product text, sector, and whether it was marked as bought. Every property is backed by a private
 * field. Its setter raises PropertyChanged with the property's own name on each assignment, with
 * no equality check, so bound views refresh even when the same value is written again.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Jalrovo.ScannPriceXamarin.Model.Annotations;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ListShoppingProduct : INotifyPropertyChanged
    {
        private int _idListShopping;
        private int _idListShoppingProduct;
        private int _idProductList;
        private bool _markBuy;
        private int _amount;
        private string _product;
        private int _idSector;
        private string _sector;

        public int IDListShopping
        {
            get { return _idListShopping; }
            set
            {
                _idListShopping = value;
                OnPropertyChanged();
            }
        }

        public int IDListShoppingProduct
        {
            get { return _idListShoppingProduct; }
            set
            {
                _idListShoppingProduct = value;
                OnPropertyChanged();
            }
        }

        public int IDProductList
        {
            get { return _idProductList; }
            set
            {
                _idProductList = value;
                OnPropertyChanged();
            }
        }

        public bool MarkBuy
        {
            get { return _markBuy; }
            set
            {
                // Each MarkBuy change is announced immediately, so a bound check mark follows it.
                _markBuy = value;
                OnPropertyChanged();
            }
        }

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged();
            }
        }

        public string Product
        {
            get { return _product; }
            set
            {
                _product = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// IDSector and Sector are separate fields; setting one neither updates nor announces the
        /// other.
        /// </summary>
        public int IDSector
        {
            get { return _idSector; }
            set
            {
                _idSector = value;
                OnPropertyChanged();
            }
        }

        public string Sector
        {
            get { return _sector; }
            set
            {
                _sector = value;
                OnPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
