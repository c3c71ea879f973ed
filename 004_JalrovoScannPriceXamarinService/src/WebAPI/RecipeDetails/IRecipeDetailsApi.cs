/*
 * Declares recipe detail calls: loading one recipe by id, posting a recipe for a client or into a
 * shopping list, and sending recipe, recipe product and Facebook statistics per QR code.
 * GetListRecipes here returns a single RecipeDetails.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.RecipeDetails
{
    public interface IRecipeDetailsApi 
    {
        Task<Model.RecipeDetails> GetListRecipes(string url, int IDReceita);
        Task<bool> PostRecipes(string url, int IDCliente, int IDReceita);
        Task<bool> PostRecipesListShopping(string url, int IDCliente, int IDReceita, int IDLista);
        Task<bool> SendRecipeStatistic(string url, string qrCode, Model.statisticmodel.StatRecipes recipe);
        Task<bool> SendRecipeProductStatistic(string url, string qrCode, Model.statisticmodel.StatRecipesListProduct recipe, int idRecipe);
        Task<bool> SendRecipeFacebookStatistic(string url, string qrCode, Model.statisticmodel.StatRecipes recipe);
    }
}
