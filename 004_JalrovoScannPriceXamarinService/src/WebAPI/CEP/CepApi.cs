/*
 * Looks up an address for a postal code (CEP) with one JSON GET per call. The request goes to
 * BaseAddress followed by the code and "/json/". Any failure yields an empty Model.CEP instead of
 * an exception.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP
{
    public class CepApi : ICepApi
    {
        private readonly HttpClient _client;

        /// <summary>
        /// Where GetAddress asks for addresses: the public ViaCEP service unless set to another
        /// one, e.g. the store server's replacement on this machine.
        /// </summary>
        public static string BaseAddress { get; set; } = "https://viacep.com.br/ws/";

        public CepApi()
        {
            // Each instance owns its client and asks for JSON. A response body over 10,000,000
            // bytes makes the request throw, and GetAddress catches that.
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _client.DefaultRequestHeaders.TryAddWithoutValidation("Content-Type", "application/json; charset=utf-8");

        }

        public async Task<Model.CEP> GetAddress(string cep)
        {
            var address = new Model.CEP();
            try
            {
                string requestUri = string.Format("{0}{1}/json/", BaseAddress, cep);

                var uri = new Uri(requestUri);

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    address = JsonConvert.DeserializeObject<Model.CEP>(await response.Content.ReadAsStringAsync());
                }

                return address;
            }
            catch (Exception)
            {
                return address;
            }
        }
    }
}
