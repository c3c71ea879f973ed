/*
 * Manages a customer's shopping cart on the server and checks whether a product image exists.
 * GetCarts lists cart items, PostCarts adds an item, PutCartsChange updates one, and the two
 * DeleteCartProduct overloads target either one product or the client-level path. HasImage probes
 * an image URL with a HEAD request, and SendCartProductStatistic records usage. Prices and
 * quantities travel as path segments, with commas turned into dots so the server sees '.' as the
 * decimal separator whatever the device culture. Every method catches all exceptions and answers
 * with an empty list or false.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart
{
    public class CartApi : ICartApi
    {
        private readonly HttpClient _client;

        public CartApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
            // JPEG is also accepted because HasImage probes image URLs with this same client.
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("image/jpeg"));
        }

        public async Task<IEnumerable<CartProduct>> GetCarts(string url, int idCliente)
        {
            var lstcarts = new List<CartProduct>();
            try
            {
                // For idCliente 7 the request goes to url + Carts/7.
                Uri uri = new Uri(string.Format("{0}Carts/{1}", url, idCliente));
                var response = await _client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstcarts = new List<CartProduct>();
                    // Replaced by the server's JSON array of cart products; an unparsable body
                    // throws, and the empty list is returned instead.
                    lstcarts = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CartProduct>>(await response.Content.ReadAsStringAsync());
                }
                return lstcarts;
            }
            catch (Exception)
            {
                return lstcarts;
            }
        }

        public async Task<bool> PostCarts(string url, int IDCliente, int IDProduto, decimal Quantidade, decimal ValorUnitario, decimal? saveAmount)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(new { IDCliente = IDCliente, IDProduto = IDProduto, Quantidade = Quantidade });
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // decimal.ToString follows the current culture, so under a comma-decimal
                    // culture 12,50 becomes "12.50" after the Replace; in a culture that already
                    // uses '.', the text is unchanged.
                    var valueValorUnitario = ValorUnitario.ToString().Replace(',', '.');
                    // A null saveAmount is sent as 0, so the last path segment is never empty.
                    var valueSaveCheck = (saveAmount ?? 0).ToString().Replace(',', '.');
                    // Quantidade is normalized the same way, so 1,5 is sent as "1.5".
                    var valueQuantidade = Quantidade.ToString().Replace(',', '.');
                    // Example: client 7, product 42, quantity 1.5, price 12.50 and no saving give
                    // url + Carts/7/42/1.5/12.50/0/.
                    var response = await _client.PostAsync(string.Format("{0}Carts/{1}/{2}/{3}/{4}/{5}/", url, IDCliente, IDProduto, valueQuantidade, valueValorUnitario, valueSaveCheck), null);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> PutCartsChange(string url, int IDCliente, int IDProduto, decimal Quantidade, decimal ValorUnitario, decimal? saveAmount)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(new { IDCliente = IDCliente });
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {

                    // Uses the same culture normalization as PostCarts, so 9,99 is sent as 9.99.
                    var valueValorUnitario = ValorUnitario.ToString().Replace(',', '.');

                    // Quantidade keeps its fraction, with a '.' as for PostCarts. The JSON body
                    // carries only IDCliente.
                    var response = await _client.PutAsync(url + string.Format("Carts/Change/{0}/{1}/{2}/{3}/", IDCliente, IDProduto, Quantidade.ToString().Replace(',', '.'), valueValorUnitario), content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> DeleteCartProduct(string url, int IDCliente, int IDProduto)
        {
            try
            {
                // Removes one product at url + Carts/{IDCliente}/{IDProduto}; the result is true
                // only for a 2xx status.
                Uri uri = new Uri(url + string.Format("Carts/{0}/{1}", IDCliente, IDProduto));
                var response = await _client.DeleteAsync(uri);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// This overload drops the product id and sends DELETE to the client-level path url +
        /// Carts/{IDCliente}, rather than to a single product.
        /// </summary>
        public async Task<bool> DeleteCartProduct(string url, int IDCliente)
        {
            try
            {
                Uri uri = new Uri(url + string.Format("Carts/{0}", IDCliente));
                var response = await _client.DeleteAsync(uri);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Here url is the complete image address, not a base to extend. A HEAD request fetches
        /// only headers, so no image bytes are downloaded. A malformed url makes the Uri
        /// constructor throw, which yields false.
        /// </summary>
        public async Task<bool> HasImage(string url)
        {
            try
            {
                var requestMsg = new HttpRequestMessage()
                {
                    Method = HttpMethod.Head,
                    RequestUri = new Uri(url)
                };
                var result = await _client.SendAsync(requestMsg);
                if (result.IsSuccessStatusCode)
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

        public async Task<bool> SendCartProductStatistic(string url, string qrCode, StatCartProduct cartProduct)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(cartProduct);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // Posts the serialized cart statistic to url + carts/{qrCode}/statistic.
                    var urlapi = "carts/" + qrCode + "/statistic";
                    var uri = new Uri(url + urlapi);
                    var response = await _client.PostAsync(uri, content);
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
