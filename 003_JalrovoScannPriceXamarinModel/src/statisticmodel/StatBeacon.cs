namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One beacon advert shown.
    /// </summary>
    public class StatBeacon
    {
    }
}
