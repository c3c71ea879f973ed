/*
 * Models a product for data-bound price display. Most setters return early on an unchanged value
 * and otherwise raise PropertyChanged. Read-only properties build display phrases and visibility
 * flags from the stored values on every read. The flags chain: the reference price needs a nonzero
 * ValueReference and a unit. The per-unit saving also needs a nonzero SaveMoneyKG, and the amount
 * saving also needs a nonzero SaveMoneyAmount. PhraseSaveMoneyResult picks its text from these
 * flags.
 */
using Jalrovo.ScannPriceXamarin.Model.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Product : INotifyPropertyChanged
    {


        private int _idPro;
        private int _idProduct;
        private string _productName;
        private string _barcod;
        private string _ncm;
        private string _unit;
        private decimal _value;
        private decimal _saveMoneyKG;
        private decimal _saveMoneyAmount;
        private bool _isBestBuy;


        public int IDPro
        {
            get { return _idPro; }
            set
            {
                if (value == _idPro)
                {
                    return;
                }

                _idPro = value;
                OnPropertyChanged();
            }
        }

        public int IDProduct
        {
            get { return _idProduct; }
            set
            {
                if (value == _idProduct)
                {
                    return;
                }

                _idProduct = value;
                OnPropertyChanged();
            }
        }

        public string ProductName
        {
            get { return _productName; }
            set
            {
                if (value == _productName)
                {
                    return;
                }

                _productName = value;
                OnPropertyChanged();
            }
        }

        public string Barcod
        {
            get { return _barcod; }
            set
            {
                if (value == _barcod)
                {
                    return;
                }

                _barcod = value;
                OnPropertyChanged();
                // ImageProduct is computed from Barcod, so it is announced as well; otherwise a
                // bound image would keep the old picture.
                OnPropertyChanged("ImageProduct");
            }
        }

        public string Ncm
        {
            get { return _ncm; }
            set
            {
                if (value == _ncm)
                {
                    return;
                }

                _ncm = value;
                OnPropertyChanged();
            }
        }

        public string Unit
        {
            get { return _unit; }
            set
            {
                if (value == _unit)
                {
                    return;
                }

                _unit = value;
                OnPropertyChanged();
            }
        }

        public decimal Value
        {
            get { return _value; }
            set
            {
                if (value == _value)
                {
                    return;
                }

                _value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// These plain auto-properties raise no event, so setting them does not by itself tell
        /// bindings to reread the phrases and flags built on them.
        /// </summary>
        public string UnitReference { get; set; }
        public decimal ValueReference { get; set; }
        public decimal NetWeight { get; set; } 

        public bool IsBestBuy
        {
            get { return _isBestBuy; }
            set
            {
                if (value == _isBestBuy)
                {
                    return;
                }

                _isBestBuy = value;
                OnPropertyChanged();
            }
        }

        public int Group { get; set; }


        /// <summary>
        /// A fixed image host plus the barcode plus .jpg, rebuilt on each read. A null Barcod
        /// leaves only the extension after the folder.
        /// </summary>
        public string ImageProduct => "http://images.shop.example/Produtos/" + Barcod + ".jpg";


        public decimal SaveMoneyKG
        {
            get { return _saveMoneyKG; }
            set
            {
                // No equality guard: every assignment notifies, including
                // CanShowPhraseSaveMoneyKG, which reads this value.
                _saveMoneyKG = value;
                OnPropertyChanged();
                OnPropertyChanged("CanShowPhraseSaveMoneyKG");
            }
        }
        public decimal SaveMoneyAmount
        {
            get { return _saveMoneyAmount; }
            set
            {
                _saveMoneyAmount = value;
                OnPropertyChanged();
                OnPropertyChanged("CanShowSaveMoneyAmount");
            }
        }

        public string PhraseReferenceValue
        {
            // The format ###0.00 gives at least one integer digit, exactly two decimals and no
            // grouping. For example, UnitReference kg and ValueReference 1234.5 give Preço por kg:
            // 1234.50. The decimal mark follows the current culture.
            get { return $"Preço por {UnitReference}: {ValueReference:###0.00}"; }
        }

        public string PhraseSaveMoneyKG
        {
            get { return $"Economize R$ {SaveMoneyKG:###0.00} por {UnitReference}"; }
        }

        public string PhraseSaveMoneyAmount
        {
            // Opens with a space and ou so it reads right after PhraseSaveMoneyKG.
            get { return $" ou R$ {SaveMoneyAmount:###0.00} na quantidade"; }
        }

        public string PhraseSaveMoneyResult
        {
            get
            {
                // CanShowSaveMoneyAmount already implies CanShowPhraseSaveMoneyKG, so the result
                // is both phrases, the KG phrase alone, or empty. For example, SaveMoneyKG 2,
                // SaveMoneyAmount 0 and a set reference yield only the KG phrase.
                if(CanShowPhraseSaveMoneyKG && CanShowSaveMoneyAmount)
                    return PhraseSaveMoneyKG + PhraseSaveMoneyAmount;

                if (CanShowPhraseSaveMoneyKG && !CanShowSaveMoneyAmount)
                    return PhraseSaveMoneyKG;

                return string.Empty;
            }
        }


        /// <summary>
        /// Each flag includes the one before, so a zero ValueReference hides the reference, KG and
        /// amount phrases together.
        /// </summary>
        public bool CanShowPhraseReferenceValue => ValueReference != decimal.Zero && !string.IsNullOrEmpty(UnitReference);
        public bool CanShowPhraseSaveMoneyKG => SaveMoneyKG != decimal.Zero && CanShowPhraseReferenceValue;
        public bool CanShowSaveMoneyAmount => SaveMoneyAmount != decimal.Zero && CanShowPhraseSaveMoneyKG;
        /// <summary>
        /// Independent of the chain; a price of exactly zero hides it.
        /// </summary>
        public bool CanShowValue => Value != decimal.Zero;

        public Color ValueReferenceColor { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

       
    }
}
