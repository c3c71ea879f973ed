/*
 * Wraps the server's shopping-list endpoints for a client. They fetch lists and their products,
 * change quantities and marks, and create, clear and delete lists or items. They also post item
 * statistics and make the shared-list invitation and notification calls. Each method appends a
 * fixed path to the caller's url, so url must be absolute and end with '/'. Ids travel in the
 * path, and most write calls also send a JSON body built from an anonymous object. Every call goes
 * through the single HttpClient made in the constructor, and no other state is shared, so calls
 * need no order. Every exception is caught: reads return an empty list, bool calls return false,
 * and the two response-returning calls return whatever they had filled in.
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
using Jalrovo.ScannPriceXamarin.Service.Responses;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping {
    public class ListShoppingApi : IListShoppingApi {
        /// <summary>
        /// Reused for every request of this instance. Responses over 10,000,000 bytes make the
        /// request throw, and each method catches that.
        /// </summary>
        private readonly HttpClient _client;

        public ListShoppingApi() {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }


        public async Task<IEnumerable<ListShoppingProduct>> GetAllListShoppingProducts(string url, int idClient, int idListShopping) {
            var products = new List<ListShoppingProduct>();

            try {
                var uri = new Uri(url + string.Format("listshoppings/{0}/{1}", idClient, idListShopping));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode) {
                    products = new List<ListShoppingProduct>();
                    products = JsonConvert.DeserializeObject<List<ListShoppingProduct>>(await response.Content.ReadAsStringAsync());
                }

                return products;
            }
            catch (Exception) {
                return products;
            }
        }
        /// <summary>
        /// The path carries every argument, and the body repeats client, product, quantity and mark
        /// but not the list id. The path's quantity is cast to int, which truncates toward zero,
        /// while the body keeps the decimal. markItem prints as "True" or "False" in the path.
        /// </summary>
        public async Task<bool> PutListShoppingChange(string url, int idClient, int idProduct, decimal quantity, bool markItem, int idListShopping) {
            try {
                var param = new { IDClient = idClient, IDProduto = idProduct, Quantidade = quantity, ItemAssinalado = markItem };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json")) {
                    // Example: 7, 12, 2.7m, true, 3 give "listshoppings/change/7/12/2/True/3". The
                    // string overload of PutAsync needs url to be absolute because the client has
                    // no BaseAddress set; otherwise it throws and false is returned.
                    var response = await _client.PutAsync(url + string.Format("listshoppings/change/{0}/{1}/{2}/{3}/{4}", idClient, idProduct, (int)quantity, markItem, idListShopping), stringContent);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Sends all values in the path and returns true only for a success status. For example 7,
        /// 12, 2.25m, 3 give "{url}listshoppings/7/12/2.25/3".
        /// </summary>
        public async Task<bool> PostListShoppings(string url, int idClient, int idProduct, decimal quantity, int idListShopping) {
            try {
                var param = new { IDClient = idClient, IDProduto = idProduct, Quantidade = quantity };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json")) {
                    // The decimal quantity keeps a '.' in the path whatever the culture, so 1.5
                    // is sent as "1.5".
                    var response = await _client.PostAsync(string.Format("{0}listshoppings/{1}/{2}/{3}/{4}", url, idClient, idProduct, quantity.ToString().Replace(',', '.'), idListShopping), null);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// True for a success status; idListShopping is not sent.
        /// </summary>
        public async Task<bool> PutListShoppingDeselectAll(string url, int idClient, int idListShopping) {
            // The body is just {"IDClient":7} for client 7, sent by PUT to
            // "listshoppings/deselectall".
            try {
                var param = new { IDClient = idClient };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json")) {
                    var response = await _client.PutAsync(url + "listshoppings/deselectall", stringContent);

                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Like deselect-all: true for a success status.
        /// </summary>
        public async Task<bool> PutListShoppingZeroAmounts(string url, int idClient, int idListShopping) {
            try {
                // Unlike deselect-all, the body names both the client and the list.
                var param = new { IDClient = idClient, IDListShopping = idListShopping };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await _client.PutAsync(url + "listshoppings/zeroamounts", stringContent);
                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Deletes the whole list; true for a success status.
        /// </summary>
        public async Task<bool> DeleteCartProduct(string url, int idClient, int idListShopping)
        {
            try
            {
                // The path is built by concatenation with a capitalised "ListShoppings" segment: 7
                // and 3 give "ListShoppings/7/3". No body is sent.
                var uri = new Uri(url + "ListShoppings/" + idClient + "/" + idListShopping);
                var response = await _client.DeleteAsync(uri);

                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes one product of the list; true for a success status.
        /// </summary>
        public async Task<bool> DeleteCartProduct(string url, int idClient, int idProduto, int idListShopping)
        {
            try
            {
                var uri = new Uri(url + string.Format("ListShoppings/{0}/{1}/{2}", idClient, idProduto, idListShopping));
                var response = await _client.DeleteAsync(uri);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// GETs "listshoppings/all/{idClient}". It returns the empty list on a non-success status
        /// or any exception, and null for a JSON null body.
        /// </summary>
        public async Task<List<Model.ListShopping>> GetAllListShoppings(string url, int idClient)
        {
            List<Model.ListShopping> listShoppings = new List<Model.ListShopping>();
            try
            {
                Uri uri = new Uri(url + string.Format("listshoppings/all/{0}", idClient));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    listShoppings = new List<Model.ListShopping>();
                    listShoppings =
                        JsonConvert.DeserializeObject<List<Model.ListShopping>>(
                            await response.Content.ReadAsStringAsync());
                }

                return listShoppings;
            }
            catch (Exception)
            {
                return listShoppings;
            }
        }

        /// <summary>
        /// Posts the serialized item to "productitemlists/{qrCode}/statistic". qrCode is inserted
        /// unchanged, so any '/' in it adds path segments.
        /// </summary>
        public async Task<bool> SendProductItemStatistic(string url, string qrCode, StatListShoppingItem listShoppingItem)
        {
            try
            {
                var json = JsonConvert.SerializeObject(listShoppingItem);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    string requestUri = "productitemlists/" + qrCode + "/statistic";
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

        /// <summary>
        /// Posts {"Nome", "IDClient"} to "listshoppings/newlist". Success mirrors the status code,
        /// and Result is read from the body only on success. If reading or parsing the body throws,
        /// the caught path returns the response with Success already true and Result unset.
        /// </summary>
        public async Task<ListShoppingResponse> CreateNewListShopping(string url, int idClient, string listName)
        {
            ListShoppingResponse retorno = new ListShoppingResponse();

            try
            {
                var param = new { Nome = listName, IDClient = idClient };
                var json = JsonConvert.SerializeObject(param);

                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await _client.PostAsync(url + "listshoppings/newlist", stringContent);

                    retorno.Success = response.IsSuccessStatusCode;

                    if (response.IsSuccessStatusCode)
                    {
                        var conteudo = await response.Content.ReadAsStringAsync();
                        retorno.HttpStatusCode = System.Net.HttpStatusCode.OK;
                        retorno.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.ListShopping>(conteudo);
                    }

                    // This overwrites the OK set above, so when no exception occurs the caller
                    // sees the server's real status. ErrorMessage takes the reason phrase even on
                    // success, e.g. "OK".
                    retorno.HttpStatusCode = response.StatusCode;
                    retorno.ErrorMessage = response.ReasonPhrase;

                    return retorno;
                }
            }
            catch (Exception)
            {
                return retorno;
            }
        }

        /// <summary>
        /// Follows the same response filling as CreateNewListShopping. The body adds the guest
        /// client id and IsMessageValidade false. The path is posted exactly as written, trailing
        /// slash included.
        /// </summary>
        public async Task<ListShoppingResponse> PostNewInvitation(string url, int idClient, int idGuestClient, int idListShopping)
        {
            ListShoppingResponse retorno = new ListShoppingResponse();

            try
            {
                var param = new { IDClient = idClient, IDClientConvidado = idGuestClient, IDListShopping = idListShopping, IsMessageValidade = false }; 

                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await _client.PostAsync(url + "listshoppings/sharedlist/newinviatation/", stringContent);

                    retorno.Success = response.IsSuccessStatusCode;

                    if (response.IsSuccessStatusCode)
                    {
                        var conteudo = await response.Content.ReadAsStringAsync();
                        retorno.HttpStatusCode = System.Net.HttpStatusCode.OK;
                        retorno.Result = Newtonsoft.Json.JsonConvert.DeserializeObject<Model.ListShopping>(conteudo);
                    }

                    retorno.HttpStatusCode = response.StatusCode;
                    retorno.ErrorMessage = response.ReasonPhrase;

                    return retorno;
                }

            }
            catch (Exception)
            {
                return retorno;
            }
        }

        public async Task<bool> PostAnswerSharedlist(string url, int idSharedList, bool isAccepted)
        {
            try
            {
                // The shared-list id goes out under the key IDNotificacacaoConvite and the accept
                // flag under Retorno; Newtonsoft keeps anonymous-type member names as written.
                var param = new { IDNotificacacaoConvite = idSharedList, Retorno = isAccepted, IsMessageValidade = false };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await _client.PostAsync(url + "listshoppings/sharedlist/inviatationanswer", stringContent);

                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        public async Task<bool> PostChangeSharedlist(string url, int IDClient)
        {
            try
            {
                // The key is serialized in lower case as "idClient", unlike the "IDClient" used by
                // the other calls.
                var param = new { idClient = IDClient, IsMessageValidade = false };

                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await _client.PostAsync(url + "listshoppings/sharedlist/notifychangelistshopping", stringContent);

                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a POST notification to "notifydeletelistshopping" carrying the list id and name.
        /// It issues no HTTP DELETE.
        /// </summary>
        public async Task<bool> DeleteSharedlist(string url, int idListShopping, string nameList) {
            try {
                var param = new { IDListShopping = idListShopping, NameList = nameList, IsMessageValidade = false };
                var json = JsonConvert.SerializeObject(param);

                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json")) {
                    var response = await _client.PostAsync(url + "listshoppings/sharedlist/notifydeletelistshopping", stringContent);

                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Like DeleteSharedlist, but it also names the leaving client and posts to
        /// "notifyexitlistshopping".
        /// </summary>
        public async Task<bool> ExitSharedList(string url, int idListShopping, int idClient, string nameList) {
            try {
                var param = new { IDListShopping = idListShopping, NameList = nameList, IDClient = idClient, IsMessageValidade = false };
                var json = JsonConvert.SerializeObject(param);
                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json")) {
                    var response = await _client.PostAsync(url + "listshoppings/sharedlist/notifyexitlistshopping", stringContent);

                    return response.IsSuccessStatusCode;
                }

            }
            catch (Exception) {
                return false;
            }
        }
    }
}
