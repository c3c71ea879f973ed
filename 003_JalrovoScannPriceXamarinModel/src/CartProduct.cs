/*
 * Models one product line in a shopping cart for data binding: each setter stores its backing
 * field and raises PropertyChanged so bound views refresh. TotalAmount is computed on each read
 * rather than stored, from Amount and ValueUnitary. Both of those setters therefore raise a second
 * notification named TotalAmount. Description, NetWeight, SaveMoneyKG and ImageProduct skip the
 * event when the value is unchanged. The ID, barcode, product, amount and price setters raise it
 * on every assignment.
 */
using Jalrovo.ScannPriceXamarin.Model.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class CartProduct : INotifyPropertyChanged
    {


        private int _idCartProduct;
        private int _idCart;
        private int _idProduct;
        private string _barcod;
        private string _product;
        private int _amount;
        private decimal? _valueUnitary;
        private string _imageProduct;
        private decimal _netWeight;
        private decimal? _saveMoneyKG;
        private string _description;

        public string Description
        {
            get { return _description; }
            set
            {
                if (value == _description)
                {
                    return;
                }

                _description = value;
                OnPropertyChanged();
                OnPropertyChanged("TotalAmount");
            }
        }

        public decimal NetWeight
        {
            get { return _netWeight; }
            set
            {
                // Decimal equality compares numeric value, so 1.0 and 1.00 are equal and raise no
                // event.
                if (value == _netWeight)
                {
                    return;
                }

                _netWeight = value;
                OnPropertyChanged();
            }
        }

        public decimal? SaveMoneyKG
        {
            get { return _saveMoneyKG; }
            set
            {
                // Lifted comparison on nullable decimals: null equals null, so clearing an
                // already-null value raises nothing. Null and 0 differ, so that change does
                // notify.
                if (value == _saveMoneyKG)
                {
                    return;
                }

                _saveMoneyKG = value;
                OnPropertyChanged();
            }
        }

        public int IDCartProduct
        {
            get { return _idCartProduct; }
            set
            {
                _idCartProduct = value;
                OnPropertyChanged();
            }
        }

        public int IDCart
        {
            get { return _idCart; }
            set
            {
                _idCart = value;
                OnPropertyChanged();
            }
        }

        public int IDProduct
        {
            get { return _idProduct; }
            set
            {
                _idProduct = value;
                OnPropertyChanged();
            }
        }

        public string Barcod
        {
            get { return _barcod; }
            set
            {
                _barcod = value;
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

        public int Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged();
                // TotalAmount has no setter, so it is announced here; without this a bound total
                // would keep showing the old quantity.
                OnPropertyChanged("TotalAmount");
            }
        }

        public decimal? ValueUnitary
        {
            get { return _valueUnitary; }
            set
            {
                _valueUnitary = value;
                OnPropertyChanged();
                // Also refreshes TotalAmount, which treats a null price as zero.
                OnPropertyChanged("TotalAmount");
            }
        }

        public string ImageProduct
        {
            get { return _imageProduct; }
            set
            {
                if (value == _imageProduct)
                {
                    return;
                }

                _imageProduct = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null price counts as zero: Amount 3 with ValueUnitary 2.50 gives 7.50, and Amount 3
        /// with a null price gives 0.
        /// </summary>
        public decimal TotalAmount => Amount * (ValueUnitary ?? 0);

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling property's name when no argument is given; the
        /// null-conditional invoke skips the call when nothing is subscribed.
        /// </summary>
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
