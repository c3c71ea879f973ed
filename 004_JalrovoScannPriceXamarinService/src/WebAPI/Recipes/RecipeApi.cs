/*
 * Fetches the full recipe list from the recipes endpoint of a base url, using one HttpClient made
 * in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Recipes
{
    public class RecipeApi : IRecipeApi
    {
        readonly HttpClient _client;

        public RecipeApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<Model.Recipes>> GetListRecipes(string url)
        {
            // Starts as an empty list, so a failed request or an exception returns empty, not
            // null; a 2xx body holding the JSON literal null still replaces it with null.
            IEnumerable<Model.Recipes> result = new List<Model.Recipes>();
            try
            {
                var uri = new Uri(url + "recipes");
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    var responseTxt = await response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<List<Model.Recipes>>(responseTxt);
                }

                return result;
            }
            catch (Exception)
            {               
                return result;
            }
        }
    }
}
