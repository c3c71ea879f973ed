/*
 * Client for the product endpoints: it looks a product up by barcode, lists similar products,
 * checks whether an image address answers, and posts search statistics. Most methods append a path
 * to a base url that ends in a slash, while HasImage takes a full address. All of them share the
 * one HttpClient made in the constructor. Every method swallows exceptions into a default result,
 * either a ProductResponse as far as it was filled or false, instead of throwing.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.Responses;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Product
{
    public class ProductApi : IProductApi
    {
        readonly HttpClient client;

        public ProductApi()
        {
            client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // The Accept header lists JPEG as well as JSON and is sent on every request from this
            // client, including the HEAD check in HasImage.
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("image/jpeg"));
        }

        public async Task<ProductResponse> GetProduct(string url, string barcode, string qrcode, string matrixdb)
        {
            ProductResponse result = new ProductResponse();
            try
            {
                // barcode, qrcode and matrixdb go into the path unescaped; "789", "abc" and "db1"
                // give "products/789/abc/db1", and an empty barcode yields "products//abc/db1".
                string actionUrl = string.Format("products/{0}/{1}/{2}", barcode, qrcode, matrixdb);
                var uri = new Uri(url + actionUrl);

                var response = await client.GetAsync(uri);
                // Success is set before the body is parsed, so it reflects only the status code.
                result.Success = response.IsSuccessStatusCode;
                if (response.IsSuccessStatusCode)
                {
                    var responseTxt = await response.Content.ReadAsStringAsync();
                    result.HttpStatusCode = HttpStatusCode.OK;
                    result.Result = JsonConvert.DeserializeObject<Model.Product>(responseTxt);
                }
                // The real status and reason phrase are copied on every path that reaches this
                // point, so failed lookups carry them too.
                result.HttpStatusCode = response.StatusCode;
                result.ErrorMessage = response.ReasonPhrase;
                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Fetches products related to one product and group; the list goes into CollectionResult,
        /// not Result.
        /// </summary>
        public async Task<ProductResponse> GetSimilar(string url, int productID, string qrcode, int groupProductId, string matrixdb)
        {
            ProductResponse result = new ProductResponse();
            try
            {
                var actionUrl = string.Format("products/Similar/{0}/{1}/{2}/{3}", productID, qrcode, groupProductId, matrixdb);
                var uri = new Uri(url + actionUrl);
                
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    var responseTxt = await response.Content.ReadAsStringAsync();
                    result.CollectionResult = JsonConvert.DeserializeObject<List<Model.Product>>(responseTxt);
                }

                // These are assigned only after parsing, so a parse exception leaves Success,
                // HttpStatusCode and ErrorMessage as a new ProductResponse has them.
                result.Success = response.IsSuccessStatusCode;
                result.HttpStatusCode = response.StatusCode;
                result.ErrorMessage = response.ReasonPhrase;

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Sends a HEAD request to the full address given, with no base url joined, so only headers
        /// come back. True means a 2xx status; any other status or any error gives false.
        /// </summary>
        public async Task<bool> HasImage(string url)
        {
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Head, url);
                HttpResponseMessage response = await client.SendAsync(request);
                if (response.IsSuccessStatusCode)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the search record as UTF-8 JSON to products/{qrCode}/statistic and reports only
        /// whether the status was 2xx; the response body is ignored.
        /// </summary>
        public async Task<bool> SendProductSearchStatistic(string url, string qrCode, StatPriceConsultation productSearch)
        {
            try
            {
                var json = JsonConvert.SerializeObject(productSearch);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("products/{0}/statistic", qrCode);
                    var uri = new Uri(url + actionUrl);
                    var response = await client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like SendProductSearchStatistic but posts to productsfacebook/{qrCode}/statistic.
        /// </summary>
        public async Task<bool> SendProductSearchFacebookStatistic(string url, string qrCode, StatPriceConsultation productSearch)
        {
            try
            {
                var json = JsonConvert.SerializeObject(productSearch);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("productsfacebook/{0}/statistic", qrCode);
                    var uri = new Uri(url + actionUrl);
                    var response = await client.PostAsync(uri, content);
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
