namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One recipe's ingredients added to a shopping list; the recipe goes in the route.
    /// </summary>
    public class StatRecipesListProduct : StatUser
    {
    }
}
