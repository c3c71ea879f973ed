/*
 * Checks the server through the app-version endpoint and, when it reports 503 or 500, pushes the
 * ServerDown page onto the given page's navigation stack.
 */
using System.Net;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.AppVersion;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class ServerError
    {
        private readonly IAppVersionApi _appVersionApi;

        public ServerError()
        {
            _appVersionApi = DependencyService.Get<IAppVersionApi>();
        }

        public async Task CallPageError(Page page)
        {
            var response =
                await _appVersionApi.GetAppVersionInfo(App.CurrentConfiguration.WebApiAddress,
                    App.CurrentConfiguration.DataBaseMatrix);

            // Any other status, including other error codes, leaves navigation unchanged, and
            // exceptions from the request reach the caller.
            if (response.HttpStatusCode == HttpStatusCode.ServiceUnavailable || response.HttpStatusCode == HttpStatusCode.InternalServerError)
            {
                await page.Navigation.PushAsync(new ServerDown());
            }
        }
    }
}
