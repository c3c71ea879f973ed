/*
 * Declares calls that submit an Avaliable record, look up a store name from a QR code, and post
 * evaluation statistics.
 */
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Avaliable
{
    public interface IAvaliableApi
    {
        Task<int> SetAvaliable(string url, Model.Avaliable avaliable);
        Task<string> GetNameStore(string url, string qrCode);
        Task<bool> SendAvaliableStatistic(string url, string qrCode, Model.statisticmodel.StatEvaluation evaluation);
    }
}
