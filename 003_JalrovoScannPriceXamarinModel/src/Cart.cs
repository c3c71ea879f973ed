/*
 * Links a cart ID to the client that owns it.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Cart
    {
        public int IDCart { get; set; }
        public int IDClient { get; set; }
    }
}
