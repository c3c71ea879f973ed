namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One catalogue product viewed or shared.
    /// </summary>
    public class StatCatalogPriceProduct : StatUser
    {
        public int IDProduct { get; set; }
        public string NameProduct { get; set; }
    }
}
