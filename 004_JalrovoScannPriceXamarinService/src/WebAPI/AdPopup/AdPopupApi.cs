/*
 * Fetches the advertising popup image path and reports popup statistics over HTTP, through one
 * HttpClient per instance that requests JSON and buffers at most 10,000,000 bytes of response.
 * GetAll returns a list with at most one popup, built from a server reply that is a single JSON
 * string rather than an array of objects. Neither method throws: GetAll falls back to an empty
 * list and the statistic call falls back to false.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdPopup
{
    public class AdPopupApi : IAdPopUpApi
    {
        private HttpClient client;

        public AdPopupApi()
        {
            client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<Model.AdPopup>> GetAll(string url)
        {
            // Stays empty unless the request succeeds and the body parses, so callers see zero
            // items on failure.
            var lstpopup = new List<Model.AdPopup>();

            try
            {
                // Unlike the other paths in these classes, this one ends with a slash, giving url
                // + AdvertisingPopUps/.
                var uri = new Uri(url + "AdvertisingPopUps/");
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstpopup = new List<Model.AdPopup>();
                    Model.AdPopup popup = new Model.AdPopup();
                    var result = await response.Content.ReadAsStringAsync();
                    // The body is parsed as a JSON string, so a reply of "img/p1.png" sets
                    // ImagePath to img/p1.png. A body that is not a JSON string throws before the
                    // Add, and the catch returns the list still empty.
                    popup.ImagePath = Newtonsoft.Json.JsonConvert.DeserializeObject<string>(result);
                    // Only ImagePath is filled; every other property of the popup keeps its
                    // default value.
                    lstpopup.Add(popup);
                }
                return lstpopup;
            }
            catch (Exception)
            {
                return lstpopup;
            }
        }

        public async Task<bool> SendAdvertisingPopupStatistic(string url, string qrCode, StatAdvertising popup)
        {
            try
            {

                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(popup);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // Posts the serialized popup statistic to url +
                    // advertisingpopups/{qrCode}/statistic. The result is true only for a 2xx
                    // status, and any exception gives false.
                    var urlapi = "advertisingpopups/" + qrCode + "/statistic";
                    var uri = new Uri(url + urlapi);
                    var response = await client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        // Only GetAll and the statistics reach the network; the other IWebAPI members return fixed
        // values without any request, as AdFooterApi does.
        public Task<Model.AdPopup> Get(string url, int id)
        {
            return Task.FromResult<Model.AdPopup>(null);
        }

        public Task<int> Insert(string url, Model.AdPopup t)
        {
            return Task.FromResult(0);
        }

        public Task<bool> Update(string url, Model.AdPopup t)
        {
            return Task.FromResult(false);
        }

        public Task<bool> Delete(string url, int id)
        {
            return Task.FromResult(false);
        }
    }
}
