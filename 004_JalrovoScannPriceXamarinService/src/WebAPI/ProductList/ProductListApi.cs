/*
 * Fetches a sector's product lists and posts sector statistics keyed by a QR code. Both methods
 * use one per-instance HttpClient that asks for JSON, and both append fixed paths to the caller's
 * url, which must be absolute and end with '/'. Failures are caught: the fetch returns an empty
 * list and the post returns false.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList
{
    public class ProductListApi : IProductListApi
    {
        private readonly HttpClient _client;

        public ProductListApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<Model.ProductList>> GetProductLists(string url, int idSector)
        {
            var productLists = new List<Model.ProductList>();

            try
            {
                var uri = new Uri(url + string.Format("productlists/{0}", idSector));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    productLists = JsonConvert.DeserializeObject<List<Model.ProductList>>(await response.Content.ReadAsStringAsync());
                }

                return productLists;
            }
            catch (Exception)
            {
                return productLists;
            }
        }

        /// <summary>
        /// Serializes the sector statistic and posts it to "productlists/{qrCode}/statistic", with
        /// qrCode inserted unchanged. The result is true only for a success status. Serialization,
        /// URI or network errors return false.
        /// </summary>
        public async Task<bool> SendProductSectorStatistic(string url, string qrCode, StatListShopping listShoppingSector)
        {

            try
            {

                var json = JsonConvert.SerializeObject(listShoppingSector);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    string requestUri = "productlists/" + qrCode + "/statistic";
                    var uri = new Uri(url + requestUri);
                    var response = await _client.PostAsync(uri, stringContent);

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
