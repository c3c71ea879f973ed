/*
 * Declares one asynchronous lookup that returns app version details wrapped in an
 * AppVersionResponse.
 */
using Jalrovo.ScannPriceXamarin.Service.Responses;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.AppVersion
{
    public interface IAppVersionApi
    {
        Task<AppVersionResponse> GetAppVersionInfo(string url, string matrixdb);

    }
}
