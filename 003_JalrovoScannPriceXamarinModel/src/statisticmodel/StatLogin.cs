namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One use of the app, with the push that opened it, if any.
    /// </summary>
    public class StatLogin : StatUser
    {
        public int? IDPush { get; set; }
    }
}
