/*
 * Holds one catalog price for a product at a company: offer validity and start dates, sector,
 * segment, available amount and the catalog price. It implements INotifyPropertyChanged, but every
 * property is an auto-property and no setter raises the event. ImageProduct is built from Barcod
 * on each read.
 */
using System;
using System.ComponentModel;
using Jalrovo.ScannPriceXamarin.Model.Annotations;
using System.Runtime.CompilerServices;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class CatalogPrice:INotifyPropertyChanged
    {
        public int IDCatalog { get; set; }
        public int IDProduct { get; set; }
        public int IDCompany { get; set; }
        public DateTime OfferShelfValid { get; set; }
        public string Sector { get; set; }
        public decimal AmontAvailable { get; set; }
        public DateTime StartDate { get; set; }
        public decimal PriceCatalog { get; set; }
        public string Segment { get; set; }
        public string CatalogSetor { get; set; }

     
        public string ProductName { get; set; }

        private bool _catalogPriceIsVisible;
        public event PropertyChangedEventHandler PropertyChanged;
        public string Barcod { get; set; }
        /// <summary>
        /// Recomputed on every get. A null Barcod formats as an empty string, leaving the file name
        /// blank before the extension.
        /// </summary>
        public string ImageProduct => string.Format("http://images.shop.example/Produtos/{0}.jpg", Barcod);

        public bool IsExpandButton { get; set; }
        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
