namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One price check of a product, or its share.
    /// </summary>
    public class StatPriceConsultation : StatUser
    {
        public string NameProduct { get; set; }
        public int IDProduct { get; set; }
    }
}
