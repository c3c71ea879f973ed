namespace Jalrovo.ScannPriceXamarin.Model.statisticmodel
{
    /// <summary>
    /// One recipe viewed or shared.
    /// </summary>
    public class StatRecipes : StatUser
    {
        public string NameRecipe { get; set; }
        public int IDRecipe { get; set; }
    }
}
