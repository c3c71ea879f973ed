/*
 * Wraps the HTTP calls for advertising offers: GetAll fetches the offer list from a base url, and
 * SendAdvertisingOfferStatistic posts a usage record for a QR code. Both methods share one
 * HttpClient built in the constructor, which asks for JSON and caps buffered responses at
 * 10,000,000 bytes. Neither method throws: a non-2xx status or any exception gives an empty list
 * or false.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdOffer
{
    public class AdOfferApi : IAdOfferApi
    {
        /// <summary>
        /// Shared by every call on this instance, so the Accept header set in the constructor
        /// applies to each request.
        /// </summary>
        private readonly HttpClient _client;

        public AdOfferApi()
        {
            // A response body above 10,000,000 bytes makes the buffered read throw, which the
            // callers' catch blocks turn into their empty or false result.
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<Model.AdOffer>> GetAll(string url)
        {
            // Starts empty, so a non-success status or any exception returns an empty list rather
            // than null.
            var lstadoffer = new List<Model.AdOffer>();
            try
            {
                // For a base ending in api/, the request goes to api/ListAdvertisingOffers under
                // that base.
                var uri = new Uri(url + "ListAdvertisingOffers");
                var response = await _client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstadoffer = new List<Model.AdOffer>();
                    // The whole body is read as a string and must be a JSON array of offers;
                    // anything else throws and the catch returns the empty list.
                    lstadoffer = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Model.AdOffer>>(await response.Content.ReadAsStringAsync());
                }
                return lstadoffer;
            }
            catch (Exception)
            {
                return lstadoffer;
            }
        }

        public async Task<bool> SendAdvertisingOfferStatistic(string url, string qrCode, StatAdvertising offer)
        {
            try
            {

                // The statistic is the JSON body and qrCode goes only into the path, so qrCode ABC
                // posts to url + advertisingoffer/ABC/statistic.
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(offer);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    var urlapi = "advertisingoffer/" + qrCode + "/statistic";
                    var uri = new Uri(url + urlapi);
                    var response = await _client.PostAsync(uri, content);
                    // Only a 2xx status counts as sent; the response body is not read.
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
        public Task<Model.AdOffer> Get(string url, int id)
        {
            return Task.FromResult<Model.AdOffer>(null);
        }

        public Task<int> Insert(string url, Model.AdOffer t)
        {
            return Task.FromResult(0);
        }

        public Task<bool> Update(string url, Model.AdOffer t)
        {
            return Task.FromResult(false);
        }

        public Task<bool> Delete(string url, int id)
        {
            return Task.FromResult(false);
        }
    }
}
