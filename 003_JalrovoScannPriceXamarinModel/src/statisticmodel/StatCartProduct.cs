namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One product put in the cart.
    /// </summary>
    public class StatCartProduct : StatUser
    {
        public string NameProduct { get; set; }
        public int IDProduct { get; set; }
        public int Quantity { get; set; }
    }
}
