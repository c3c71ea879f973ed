/*
 * Reads the price catalog and reports catalog usage over HTTP. GetAll fetches every catalog entry,
 * GroupList fetches the group names, and GetCatalogPriceByGroup and its Random variant fetch the
 * entries of one group. Three Send methods post statistics, differing only in their path prefix:
 * catalog, catalogproduct and catalogproductfacebook. One HttpClient per instance serves all
 * calls, requesting JSON and buffering at most 10,000,000 bytes; reads return an empty sequence
 * and sends return false on any non-2xx status or exception.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice
{
    public class CatalogPriceApi : ICatalogPriceApi
    {
        /// <summary>
        /// Set once in the constructor and used by every method, so every request carries the
        /// Accept: application/json header.
        /// </summary>
        private HttpClient client;

        public CatalogPriceApi()
        {
            client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<Model.CatalogPrice>> GetAll(string url)
        {
            // Empty fallback, returned when the status is not 2xx or when anything throws.
            var lstcatalogprice = new List<Model.CatalogPrice>();
            try
            {
                // The url argument must end with a slash, since paths are appended by plain string
                // concatenation.
                var uri = new Uri(url + "catalogprices");
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstcatalogprice = new List<Model.CatalogPrice>();
                    // The whole body is deserialized as a JSON array of CatalogPrice; a body of
                    // another shape throws and yields the empty fallback.
                    lstcatalogprice = Newtonsoft.Json.JsonConvert.DeserializeObject<List<Model.CatalogPrice>>(await response.Content.ReadAsStringAsync());
                }
                return lstcatalogprice;
            }
            catch (Exception)
            {
                return lstcatalogprice;
            }
        }

        /// <summary>
        /// Returns the entries of one group. groupName is inserted into the path as given, so group
        /// Drinks requests url + catalogprices/Drinks. A null or empty groupName leaves url +
        /// catalogprices/, which is GetAll's path plus a slash.
        /// </summary>
        public async Task<IEnumerable<Model.CatalogPrice>> GetCatalogPriceByGroup(string url, string groupName)
        {
            IEnumerable<Model.CatalogPrice> lstcatalogprice = new List<Model.CatalogPrice>();
            try
            {
                var uri = new Uri(url + string.Format("catalogprices/{0}", groupName));
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    // Deserialized straight to IEnumerable, which Json.NET fills with a List, so
                    // the returned type matches the fallback.
                    lstcatalogprice = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Model.CatalogPrice>>(await response.Content.ReadAsStringAsync());
                }
                return lstcatalogprice;
            }
            catch (Exception)
            {
                return lstcatalogprice;
            }
        }

        public async Task<IEnumerable<Model.CatalogPrice>> GetCatalogPriceByGroupRandom(string url, string groupName)
        {
            IEnumerable<Model.CatalogPrice> lstcatalogprice = new List<Model.CatalogPrice>();
            try
            {
                // Works like GetCatalogPriceByGroup but on catalogprices/random/{groupName}; the
                // server decides which entries come back and in what order.
                var uri = new Uri(url + string.Format("catalogprices/random/{0}", groupName));
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstcatalogprice = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<Model.CatalogPrice>>(await response.Content.ReadAsStringAsync());
                }
                return lstcatalogprice;
            }
            catch (Exception)
            {
                return lstcatalogprice;
            }
        }

        /// <summary>
        /// Lists the catalog group names from url + grouplists as a JSON array of strings; a reply
        /// of ["Drinks","Bakery"] yields two names.
        /// </summary>
        public async Task<IEnumerable<string>> GroupList(string url)
        {
            IEnumerable<string> lstgrouplist = new List<string>();
            try
            {
                var uri = new Uri(url + "grouplists");
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    // A reply that is not an array of strings throws, and the empty fallback list
                    // is returned.
                    lstgrouplist = Newtonsoft.Json.JsonConvert.DeserializeObject<IEnumerable<string>>(await response.Content.ReadAsStringAsync());
                }
                return lstgrouplist;
            }
            catch (Exception)
            {
                return lstgrouplist;
            }
        }

        public async Task<bool> SendCatalogPriceStatistic(string url, string qrCode, StatCatalogPrice catalogPrice)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(catalogPrice);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // Catalog-level statistic, posted to url + catalog/{qrCode}/statistic.
                    var urlapi = "catalog/" + qrCode + "/statistic";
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

        /// <summary>
        /// Sends the same StatCatalogPriceProduct payload as the Facebook variant below; only the
        /// catalogproduct/ path prefix differs.
        /// </summary>
        public async Task<bool> SendCatalogPriceProductStatistic(string url, string qrCode, StatCatalogPriceProduct catalogPriceProduct)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(catalogPriceProduct);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    var urlapi = "catalogproduct/" + qrCode + "/statistic";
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

        public async Task<bool> SendCatalogPriceProductFacebookStatistic(string url, string qrCode, StatCatalogPriceProduct catalogPriceProduct)
        {
            try
            {

                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(catalogPriceProduct);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // catalogproductfacebook/ is the only difference from
                    // SendCatalogPriceProductStatistic. The result is true only for a 2xx status,
                    // and false on any exception.
                    var urlapi = "catalogproductfacebook/" + qrCode + "/statistic";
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
        public Task<Model.CatalogPrice> Get(string url, int id)
        {
            return Task.FromResult<Model.CatalogPrice>(null);
        }

        public Task<int> Insert(string url, Model.CatalogPrice t)
        {
            return Task.FromResult(0);
        }

        public Task<bool> Update(string url, Model.CatalogPrice t)
        {
            return Task.FromResult(false);
        }

        public Task<bool> Delete(string url, int id)
        {
            return Task.FromResult(false);
        }
    }
}
