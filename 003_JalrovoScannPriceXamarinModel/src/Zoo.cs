/*
 * Pairs a name with an image URL string.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Zoo
    {
        public string ImageUrl { get; set; }
        public string Name { get; set; }
    }
}
