/*
 * Loads the recipe list from the web API at the configured address and exposes it as an observable
 * collection for binding. LoadAsync replaces the whole collection instead of editing it, and the
 * setter raises a change event only when a different instance is assigned, so each load rebinds
 * the list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Recipes;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class RecipeViewModel : INotifyPropertyChanged
    {
        private IMessageService _message;
        private readonly IRecipeApi _recipeApi;
        private ObservableCollection<Recipes> _recipesCollection;

        public event PropertyChangedEventHandler PropertyChanged;

        public RecipeViewModel()
        {
            _message = DependencyService.Get<IMessageService>();
            _recipeApi = DependencyService.Get<IRecipeApi>();

        }

        public async Task LoadAsync()
        {   
            var recipes = await _recipeApi.GetListRecipes(App.CurrentConfiguration.WebApiAddress);
            // The API result is copied into a new collection on each call; a null result makes the
            // ObservableCollection constructor throw ArgumentNullException.
            RecipesCollection = new ObservableCollection<Recipes>(recipes);
        }

        public ObservableCollection<Recipes> RecipesCollection
        {
            get { return _recipesCollection; }
            set
            {
                if (Equals(value, _recipesCollection)) return;
                _recipesCollection = value;
                OnPropertyChanged("RecipesCollection");
            }
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
