/*
 * Models a product-list entry for data binding: ID, description and sector, plus an IsAdded flag.
 * Each setter raises PropertyChanged on every assignment, without an equality check.
 */
using Newtonsoft.Json;
using Jalrovo.ScannPriceXamarin.Model.Annotations;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ProductList : INotifyPropertyChanged
    {
        private int _idProductList;
        private string _description;
        private bool _isAdded;
        private int _idSector;

        public int IDProductList
        {
            get { return _idProductList; }
            set
            {
                _idProductList = value;
                OnPropertyChanged();
            }
        }

        public string Description
        {
            get { return _description; }
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public int IDSector
        {
            get { return _idSector; }
            set
            {
                _idSector = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// JsonIgnore keeps IsAdded out of Json.NET serialization and deserialization, so it is
        /// view state only. It is never sent or read, and stays false on a freshly deserialized
        /// object.
        /// </summary>
        [JsonIgnore]
        public bool IsAdded
        {
            get { return _isAdded; }
            set
            {
                _isAdded = value;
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
