/*
 * Holds one recipe ingredient with its amount and store sector.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class ListRecipesIngredients
    {
        public string Ingredients { get; set; }
        public int Amount { get; set; }
        public string Sector { get; set; }
    }
}
