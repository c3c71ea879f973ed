/*
 * Client for the recipe detail endpoints: it fetches one recipe, links a recipe to a client or a
 * shopping list, and posts three kinds of recipe statistics. Each method appends a path to a base
 * url ending in a slash and uses the HttpClient made in the constructor. Errors never escape: they
 * become null for the recipe fetch and false for the posts.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.RecipeDetails
{
    public class RecipeDetailsApi : IRecipeDetailsApi
    {
        readonly HttpClient _client;

        public RecipeDetailsApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Fetches recipes/{IDReceita} as a single RecipeDetails. Null means a non-2xx status, an
        /// exception, or a body holding the JSON literal null.
        /// </summary>
        public async Task<Model.RecipeDetails> GetListRecipes(string url, int IDReceita)
        {
            Model.RecipeDetails result = null;
            try
            {
                string actionUrl = string.Format("recipes/{0}", IDReceita);
                var uri = new Uri(url + actionUrl);
                var response = await _client.GetAsync(uri);

                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                var responseTxt = await response.Content.ReadAsStringAsync();
                result = JsonConvert.DeserializeObject<Model.RecipeDetails>(responseTxt);

                return result;
            }
            catch (Exception)
            {               
                return result;
            }
        }

        /// <summary>
        /// Posts with no body to recipes/{IDCliente}/{IDReceita}, so client 4 and recipe 9 give
        /// "recipes/4/9"; only the status code decides the result.
        /// </summary>
        public async Task<bool> PostRecipes(string url, int IDCliente, int IDReceita)
        {
            try
            {
                string actionUrl = string.Format("recipes/{0}/{1}", IDCliente, IDReceita);
                var uri = new Uri(url + actionUrl);
                var response = await _client.PostAsync(uri,null);

                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like PostRecipes with a third segment for the list, as in "recipes/4/9/2"; a 2xx
        /// status is the only sign of success.
        /// </summary>
        public async Task<bool> PostRecipesListShopping(string url, int IDCliente, int IDReceita, int IDLista)
        {
            try
            {
                string actionUrl = string.Format("recipes/{0}/{1}/{2}", IDCliente, IDReceita, IDLista);
                var uri = new Uri(url + actionUrl);
                var response = await _client.PostAsync(uri, null);

                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Serializes the statistic with Newtonsoft and posts it as UTF-8 JSON to
        /// recipes/{qrCode}/statistic; the using block disposes the content once the post
        /// completes.
        /// </summary>
        public async Task<bool> SendRecipeStatistic(string url, string qrCode, StatRecipes recipe)
        {
            try
            {
                var json = JsonConvert.SerializeObject(recipe);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("recipes/{0}/statistic", qrCode);
                    var uri = new Uri(url + actionUrl);
                    var response = await _client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Works like SendRecipeStatistic but posts to recipesfacebook/{qrCode}/statistic.
        /// </summary>
        public async Task<bool> SendRecipeFacebookStatistic(string url, string qrCode, StatRecipes recipe)
        {
            try
            {
                var json = JsonConvert.SerializeObject(recipe);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("recipesfacebook/{0}/statistic", qrCode);
                    var uri = new Uri(url + actionUrl);
                    var response = await _client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Takes a product-level statistic and puts the recipe id into the path after the QR code:
        /// qrCode "q1" and recipe 5 give "recipesproduct/q1/5/statistic".
        /// </summary>
        public async Task<bool> SendRecipeProductStatistic(string url, string qrCode, StatRecipesListProduct recipe, int idRecipe)
        {
            try
            {
                var json = JsonConvert.SerializeObject(recipe);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("recipesproduct/{0}/{1}/statistic", qrCode, idRecipe);
                    var uri = new Uri(url + actionUrl);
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
