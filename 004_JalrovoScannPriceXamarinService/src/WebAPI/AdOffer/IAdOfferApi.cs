/*
 * Offer CRUD contract plus one call that posts an offer statistic under a QR code.
 */
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdOffer
{
    public interface IAdOfferApi : IWebAPI<Model.AdOffer>
    { 
        Task<bool> SendAdvertisingOfferStatistic(string url, string qrCode, Model.statisticmodel.StatAdvertising offer);
    }
}
