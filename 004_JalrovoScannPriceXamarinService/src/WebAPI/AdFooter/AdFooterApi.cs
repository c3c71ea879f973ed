/*
 * Calls a REST service for advertising footers through one HttpClient, created per instance, that
 * sends a JSON Accept header. Only GetAll and SendAdvertisingFooterStatistic make requests; the
 * other IWebAPI members complete at once with fixed values. Both request methods build the URI by
 * appending a path directly to the caller's base url, so that url needs its trailing slash. Both
 * catch every exception and return an empty list or false instead.
 */
using Newtonsoft.Json;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.AdFooter
{
    public class AdFooterApi : IAdFooterApi
    {
        HttpClient client;
        public AdFooterApi()
        {
            client = new HttpClient();
            // Caps a buffered response body at 10,000,000 bytes; a larger body fails the request,
            // and GetAll turns that failure into an empty list.
            client.MaxResponseContentBufferSize = 10000000;
            // Clears Accept first, so JSON is the only media type sent.
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Completes immediately with false and does not contact the server.
        /// </summary>
        public Task<bool> Delete(string url, int id)
        {
            return Task.FromResult(false);
        }

        public Task<Model.AdFooter> Get(string url, int id)
        {
            return Task.FromResult<Model.AdFooter>(null);
        }

        /// <summary>
        /// Reads one footer object from url + "AdvertisingFooters" and wraps it in a list, so the
        /// result holds at most one element; a non-success status or any exception gives an empty
        /// list.
        /// </summary>
        public async Task<IEnumerable<Model.AdFooter>> GetAll(string url)
        {
            List<Model.AdFooter> list = new List<Model.AdFooter>();

            try
            {
                Model.AdFooter resource = null;
                Uri uri = new Uri(url + "AdvertisingFooters");

                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    list = new List<Model.AdFooter>();
                    resource = new Model.AdFooter();
                    // The body is read as a single object rather than an array, so it is
                    // deserialized as one AdFooter.
                    resource = JsonConvert.DeserializeObject<Model.AdFooter>(await response.Content.ReadAsStringAsync());
                    list.Add(resource);
                }
                return list;
            }
            catch (Exception)
            {
                return list;
            }
            
        }

        public Task<int> Insert(string url, Model.AdFooter t)
        {
            return Task.FromResult(0);
        }

        public Task<bool> Update(string url, Model.AdFooter t)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// Posts the footer as compact JSON to advertisingfooter/{qrCode}/statistic under the base
        /// url; for example, qrCode "ABC" targets url + "advertisingfooter/ABC/statistic". It
        /// returns whether the status was a success, and false on any exception.
        /// </summary>
        public async Task<bool> SendAdvertisingFooterStatistic(string url, string qrCode, Model.statisticmodel.StatAdvertising footer)
        {
            try
            {
                var json = JsonConvert.SerializeObject(footer, Newtonsoft.Json.Formatting.None);

                // The using block disposes the serialized body once the awaited post finishes.
                using (var content = new StringContent(json, System.Text.Encoding.UTF8, "application/json"))
                {

                    string urlComplement = "advertisingfooter/" + qrCode + "/statistic";
                    Uri URI = new Uri(url + urlComplement);

                    var response = await client.PostAsync(URI, content);

                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }

        }
    }
}
