/*
 * Pairs an integer ID with the path of a popup image.
 */
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model

{
    public class AdPopup : IModel
    {
        public int ID { get; set; }
        public string ImagePath { get; set; }

    }
}
