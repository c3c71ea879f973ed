/*
 * Reads a client's point total from the server's ERP points endpoint with one POST. It returns 0
 * when the call fails.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.PointsERP
{
	public class PointsERPApi : IPointsERPApi
    {
        private readonly HttpClient _client;

        public PointsERPApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Posts {"CPFCNPJ": CPF} to "pointserp/{IDClient}" and parses the body as a JSON number,
        /// e.g. "120.5" gives 120.5m. A non-success status, a bad URI, an unparsable body or a
        /// network error all return 0, so a zero result does not tell failure from an empty
        /// balance.
        /// </summary>
        public async Task<decimal> GetPointsERP(string url, int IDClient, string CPF)
        {
            decimal points = 0.0m;
            try
            {

                var uri = new Uri(url + string.Format("pointserp/{0}", IDClient));

                var requestBody = JsonConvert.SerializeObject(new Model.PointsERP { CPFCNPJ = CPF });
                using (var stringContent = new StringContent(requestBody, Encoding.UTF8, "application/json"))
                {

                    HttpResponseMessage response = await _client.PostAsync(uri, stringContent);


                    if (response.IsSuccessStatusCode)
                    {
                        points = JsonConvert.DeserializeObject<decimal>(await response.Content.ReadAsStringAsync());
                    }
                }

                return points;
            }
            catch (Exception)
            {
                return points;
            }
        }
    }
}
