/*
 * Footer CRUD contract plus a call that posts a footer statistic for a QR code.
 */
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdFooter
{
    public interface IAdFooterApi : IWebAPI<Model.AdFooter>
    {
        Task<bool> SendAdvertisingFooterStatistic(string url, string qrCode, Model.statisticmodel.StatAdvertising footer);
    }
}
