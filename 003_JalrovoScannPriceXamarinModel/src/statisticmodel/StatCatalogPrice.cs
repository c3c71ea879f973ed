namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One catalogue sector opened.
    /// </summary>
    public class StatCatalogPrice : StatUser
    {
        public string NameSector { get; set; }
    }
}
