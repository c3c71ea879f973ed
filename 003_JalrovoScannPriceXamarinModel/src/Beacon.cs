using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{
    /// <summary>
    /// Holds a detected beacon. Distance is stored as text.
    /// </summary>
    public class Beacon:IModel
    {
        public int ID { get; set; }
        /// <summary>
        /// The Column attribute maps IDBeacon onto its own storage column, apart from the row's ID.
        /// </summary>
        [Column("IDBeacon")]
        public string IDBeacon { get; set; }
        public string Distance { get; set; }
        public string CaminhoImagem { get; set; }
    }
}
