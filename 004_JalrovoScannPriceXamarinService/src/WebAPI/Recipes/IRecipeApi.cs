/*
 * Declares one call that fetches a recipe sequence from the base url.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Recipes
{
    public interface IRecipeApi
    {

        Task<IEnumerable<Model.Recipes>> GetListRecipes(string url);
    }
}
