namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One product added to a shopping list.
    /// </summary>
    public class StatListShoppingItem : StatUser
    {
        public string NameProductList { get; set; }
        public int IDProductList { get; set; }
    }
}
