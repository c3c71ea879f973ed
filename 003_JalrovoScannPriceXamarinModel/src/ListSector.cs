/*
 * Pairs a sector ID with its sector name.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ListSector
    {
        public int IDSector { get; set; }
        public string Sector { get; set; }

    }
}
