namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One sector's products added to a shopping list.
    /// </summary>
    public class StatListShopping : StatUser
    {
        public string NameSector { get; set; }
    }
}
