/*
 * Declares beacon calls that fetch all rules, fetch ad rules for a given rule list and age, and
 * post a beacon statistic per QR code.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Beacon
{
    public interface IBeaconApi
    {
        Task<IEnumerable<BeaconRules>> GetAllRules(string url);
        Task<IEnumerable<BeaconRules>> GetAdBeacon(string url, List<BeaconRules> uids, int age);
        Task<bool> SendBeaconStatistic(string url, string qrCode, Model.statisticmodel.StatBeacon beaconstat);
    }
}
