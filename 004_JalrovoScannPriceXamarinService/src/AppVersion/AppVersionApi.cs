/*
 * Fetches the latest app version record for a database key from a web service and wraps it in an
 * AppVersionResponse holding a success flag, a status code and a reason phrase. One HttpClient,
 * built in the constructor with a JSON Accept header, serves every call on the instance.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Service.Responses;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.AppVersion
{
    public class AppVersionApi : IAppVersionApi
    {
        private HttpClient _client;

        public AppVersionApi()
        {
            // Response bodies are buffered up to 10,000,000 bytes; a larger body makes the call
            // throw, and the catch turns that into a failed result.
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<AppVersionResponse> GetAppVersionInfo(string url, string matrixdb)
        {
            AppVersionResponse Result = new AppVersionResponse();
            try
            {
                // The base url is joined by plain concatenation, so it needs a trailing slash;
                // without one, "api" and "LastAppVersionInfo/x" fuse into
                // "apiLastAppVersionInfo/x".
                var actionUrl = "LastAppVersionInfo/"+matrixdb;             
                var uri = new Uri(url + actionUrl);                               
                var response = await _client.GetAsync(uri);                
                Result.Success = response.IsSuccessStatusCode;
                if (response.IsSuccessStatusCode)
                {
                    var responseTxt = await response.Content.ReadAsStringAsync();                    
                    Result.HttpStatusCode = HttpStatusCode.OK;                    
                    Result.Result = JsonConvert.DeserializeObject<AppVersionInfo>(responseTxt);                    
                }
                // The status code and reason phrase are copied on both branches, so a caller can
                // tell a 404 from a 500; Result is assigned only on success.
                Result.HttpStatusCode = response.StatusCode;
                Result.ErrorMessage = response.ReasonPhrase;
                return Result;
            }
            catch (Exception)
            {                
                // A body that is not version info is a failure too, even after a success status.
                Result.Success = false;
                return Result;
            }
        }
    }
}
