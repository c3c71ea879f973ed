using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdPopup
{
    public interface IAdPopUpApi : IWebAPI<Model.AdPopup>
    {
        /// <summary>
        /// Posts a popup-advert statistic keyed by store QR code.
        /// </summary>
        Task<bool> SendAdvertisingPopupStatistic(string url, string qrCode, Model.statisticmodel.StatAdvertising popup);
    }
}
