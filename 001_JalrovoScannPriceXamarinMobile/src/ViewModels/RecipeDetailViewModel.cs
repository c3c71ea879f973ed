/*
 * Drives a recipe detail page. LoadAsync fetches the details for the Recipes item given to the
 * constructor, fills the bound properties, chooses between video and image, and sends a view
 * statistic. Commands share the recipe, post it to Facebook, and add it to a shopping list, with a
 * list-choice popup when the user has more than one list. PostFacebook and AddItens re-fetch the
 * recipe first and pop the page when the server returns null. Statistics are tagged with the
 * stored QR code or "NoQRCode". LoadAsync should run first, because it sets IDRecipe and _recipe,
 * which the posts and statistics read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.RecipeDetails;
using Plugin.Share;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Octane.Xam.VideoPlayer;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using ListShopping = Jalrovo.ScannPriceXamarin.Model.ListShopping;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class RecipeDetailViewModel : INotifyPropertyChanged
    {
        private readonly string _urlServerImages = "http://images.example/ImagensReceitas/"; 

        /// <summary>
        /// The list item the page opened with: its IDRecipe is used for every server lookup, and
        /// its Image is what is displayed and shared.
        /// </summary>
        private readonly Recipes _recipes;
        /// <summary>
        /// Statistic objects are rebuilt before each send and kept in fields only between being
        /// built and being sent.
        /// </summary>
        private StatRecipes _statRecipe;
        private StatRecipesListProduct _statRecipeProduct;
        private StatListShopping _statListShopping;
        private readonly RecipeDetail _pageRecipeDetails;
        /// <summary>
        /// _recipe and _idRecipe are filled by LoadAsync and copied into statistics, so before
        /// LoadAsync they are null and 0.
        /// </summary>
        private string _recipe;
        private int _idRecipe;
        private object _source;
        private string _ingredients;
        private string _preparation;
        private string _yield;
        private IEnumerable<string> _listRecipesIngredients;
        private readonly IRecipeDetailsApi _recipeDetailsApi;
        private readonly IProductListApi _productListApi;
        private readonly IListShoppingApi _listShoppingApi;
        private string _image;
        /// <summary>
        /// AddItensLists writes this field directly, which skips the List setter and its change
        /// event.
        /// </summary>
        private List<ListShopping> _list;
        private IMessageService _message;
        private IToastNotificator _notificator;
        private INavigationService _navigation;
        private string _itensToAddToCart;
        private bool _isToShowVideo;
        private string _url;
        private VideoSource _youtubeSource;
        private bool _isToShowImage;

        public event PropertyChangedEventHandler PropertyChanged;

        public string ItensToAddToCart
        {
            get { return _itensToAddToCart; }
            set
            {
                if (value == _itensToAddToCart) return;
                _itensToAddToCart = value;
                OnPropertyChanged(nameof(ItensToAddToCart));
            }
        }

        public string Recipe
        {
            get { return _recipe; }
            set
            {
                if (value == _recipe) return;
                _recipe = value;
                OnPropertyChanged(nameof(Recipe));
            }
        }

        public List<ListShopping> List
        {
            get { return _list; }
            set
            {
                if (Equals(value, _list)) return;
                _list = value;
                OnPropertyChanged(nameof(List));
            }
        }

        /// <summary>
        /// Raises no change event. LoadAsync sets it and AddItens posts it to the server, so it is
        /// 0 until LoadAsync has run.
        /// </summary>
        public int IDRecipe
        {
            get { return _idRecipe; }
            set
            {
                _idRecipe = value;
            }
        }

        public object Source
        {
            get { return _source; }
            set
            {
                if (Equals(value, _source)) return;
                _source = value;
                OnPropertyChanged(nameof(Source));
            }
        }

        public string Ingredients
        {
            get { return _ingredients; }
            set
            {
                if (value == _ingredients) return;
                _ingredients = value;
                OnPropertyChanged(nameof(Ingredients));
            }
        }

        public string Preparation
        {
            get { return _preparation; }
            set
            {
                if (value == _preparation) return;
                _preparation = value;
                OnPropertyChanged(nameof(Preparation));
            }
        }

        public string Yield
        {
            get { return _yield; }
            set
            {
                if (value == _yield) return;
                _yield = value;
                OnPropertyChanged(nameof(Yield));
            }
        }

        public IEnumerable<string> ListRecipesIngredients
        {
            get { return _listRecipesIngredients; }
            set
            {
                if (Equals(value, _listRecipesIngredients)) return;
                _listRecipesIngredients = value;
                OnPropertyChanged(nameof(ListRecipesIngredients));
            }
        }

        public string Image
        {
            get { return _image; }
            set
            {
                if (value == _image) return;
                _image = value;
                OnPropertyChanged(nameof(Image));
            }
        }

        public string URL
        {
            get { return _url; }
            set
            {
                if (value == _url) return;
                _url = value;
                OnPropertyChanged(nameof(URL));
            }
        }

        public bool IsToShowVideo
        {
            get { return _isToShowVideo; }
            set
            {
                if (value == _isToShowVideo) return;
                _isToShowVideo = value;
                OnPropertyChanged(nameof(IsToShowVideo));
            }
        }

        public bool IsToShowImage
        {
            get { return _isToShowImage; }
            set
            {
                if (value == _isToShowImage) return;
                _isToShowImage = value;
                OnPropertyChanged(nameof(IsToShowImage));
            }
        }

        public VideoSource YoutubeSource
        {
            get { return _youtubeSource; }
            set
            {
                // Compares references through object casts, so no overloaded == on VideoSource is
                // used and any new instance counts as a change.
                if ((object)value == (object)_youtubeSource) return;
                _youtubeSource = value;
                OnPropertyChanged(nameof(YoutubeSource));
            }
        }

        /// <summary>
        /// The page is kept so that PostFacebook, AddItens and LoadAsync can pop it when the recipe
        /// no longer exists. The notificator is passed in, while the other services are resolved
        /// through DependencyService.
        /// </summary>
        public RecipeDetailViewModel(Recipes recipes, IToastNotificator notificator, RecipeDetail page)
        {
            _recipes = recipes;

            _listShoppingApi = DependencyService.Get<IListShoppingApi>();
            _recipeDetailsApi = DependencyService.Get<IRecipeDetailsApi>();
            _productListApi = DependencyService.Get<IProductListApi>();
            _message = DependencyService.Get<IMessageService>();
            _navigation =  DependencyService.Get<INavigationService>();
            _notificator = notificator;
            _pageRecipeDetails = page;
        }

        /// <summary>
        /// Like every command property here, each read builds a new Command around the method.
        /// </summary>
        public ICommand AddItensCommand => new Command(AddItens);

        public ICommand PostShareCommand => new Command(PostShare);

        private async void PostShare(object obj)
        {
            try
            {
                // A URL containing youtube in any letter case is shared as the link itself.
                // Otherwise the recipe's image link is shared, with a message built from Source.
                if (!string.IsNullOrEmpty(URL) && URL.ToLower().Contains("youtube"))
                {
                    await CrossShare.Current.ShareLink(URL, URL, "ScannPrice");
                    return;
                }

                await CrossShare.Current.ShareLink(_recipes.Image, string.Format("Fonte: {0}", Source), "ScannPrice");
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3), null);
            }
        }

        public ICommand PostFacebookCommand => new Command(PostFacebook);

        private async void PostFacebook(object obj)
        {
            try
            {
                // Re-fetches the recipe to confirm it still exists; a null result means it is
                // gone, so the page is closed instead of posting.
                var recipeExist = await _recipeDetailsApi.GetListRecipes(App.CurrentConfiguration.WebApiAddress, _recipes.IDRecipe);

                if (recipeExist == null)
                {
                    await _notificator.Notify(ToastNotificationType.Info, ":(", AppResources.delete_recipe, TimeSpan.FromSeconds(3), null);
                    await _pageRecipeDetails.Navigation.PopAsync();

                    return;
                }

                var postFacebook = await DependencyService.Get<IFacebookPost>().PostToWall(Image, "Ótimas ofertas todo dia!", Recipe, URL, string.Format("Fonte: {0}", Source));

                // A failed post only shows an error toast; execution continues and still sends the
                // statistic and awards points below.
                if (!postFacebook)
                {
                    await _notificator.Notify(ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3), null);
                }

                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    // Age is birth year minus current year, made positive: a user born 30 years
                    // before the current year gives -30, then 30. Month and day are ignored.
                    int ageUser = user.BirthDate.Year - DateTime.Now.Year;
                    if (ageUser < 0)
                        ageUser = Math.Abs(ageUser);
                    _statRecipe = new StatRecipes()
                    {
                        IDUser = user.IDClient,
                        AgeUser = ageUser,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameRecipe = _recipe,
                        IDRecipe = _idRecipe
                    };
                }
                else
                {
                    // Without a stored user the statistic is anonymous: ID and age are 0 and
                    // gender is null.
                    _statRecipe = new StatRecipes()
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now,
                        NameRecipe = _recipe,
                        IDRecipe = _idRecipe
                    };
                }

                // A "Qrcode" never stored in the application properties counts as an empty code.
                var qrCode = App.StoredQrcode;
                if (string.IsNullOrEmpty(qrCode))
                    qrCode = "NoQRCode";

                await _recipeDetailsApi.SendRecipeFacebookStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statRecipe);

                // Points are awarded only when a user is stored.
                if (user != null)
                {
                    var actionParametersList = new ActionParametersList();
                    var points = new Model.MyPoints();

                    // Takes the sixth entry of actionList; ElementAt throws when there are fewer
                    // than six, which ends in the catch below.
                    var action = actionParametersList.actionList.ElementAt(5);
                    await points.GeneratePoints(App.CurrentConfiguration.WebApiAddress, action, user.IDClient);
                }
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3), null);
            }
        }

        public ICommand AddItensListsCommand => new Command(AddItensLists);

        private async void AddItensLists(object obj)
        {
            try
            {
                // First() throws when no user is stored, and a failed list request can give null;
                // both end in the error toast.
                var user =  App.DatabaseUser.GetItems().First();
                // The result goes to the field rather than the List property, so no change event
                // is raised.
                _list = await _listShoppingApi.GetAllListShoppings(App.CurrentConfiguration.WebApiAddress, user.IDClient);

                // With two or more lists, the popup receives the lists and this view model. With
                // zero or one list, AddItens runs directly with the command parameter, and a null
                // parameter selects PostRecipes.
                if (List.Count() > 1)
                {
                    await PopupNavigation.PushAsync(new AddItensRecipe(List, this));
                    return;
                }
                AddItens(obj);
            }
            catch (Exception)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(", "Ocorreu um erro. Por favor, tente mais tarde.", TimeSpan.FromSeconds(3), null);
            }
        }

        /// <summary>
        /// obj must be null or a boxed int. Null posts the recipe without a list ID, and an int
        /// posts it to that list; anything else throws on the cast.
        /// </summary>
        public async void AddItens(object obj)
        {
            // Same existence check as PostFacebook: a null result shows the deleted-recipe toast
            // and pops the page.
            var recipeExist = await _recipeDetailsApi.GetListRecipes(App.CurrentConfiguration.WebApiAddress, _recipes.IDRecipe);

            if (recipeExist == null)
            {
                await _notificator.Notify(ToastNotificationType.Info, ":(", AppResources.delete_recipe, TimeSpan.FromSeconds(3), null);
                await _pageRecipeDetails.Navigation.PopAsync();

                return;
            }

            var response = false;

            if (obj != null)
            {
                var idlist = (int) obj;
                // Both posts take the first stored user's client ID and the IDRecipe set by
                // LoadAsync; First throws when no user is stored.
                response = await _recipeDetailsApi.PostRecipesListShopping(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().First().IDClient, IDRecipe, idlist);
            }
            else
            {
                response = await _recipeDetailsApi.PostRecipes(App.CurrentConfiguration.WebApiAddress, App.DatabaseUser.GetItems().First().IDClient, IDRecipe);
            }

            // A false response ends the method with no message.
            if (response)
            {
                await _notificator.Notify(ToastNotificationType.Success, "ScannPrice", "Adicionado a lista de compras!", TimeSpan.FromSeconds(2));
                
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user != null)
                {
                    int ageUser = user.BirthDate.Year - DateTime.Now.Year;
                    if (ageUser < 0)
                        ageUser = Math.Abs(ageUser);
                    _statRecipeProduct = new StatRecipesListProduct()
                    {
                        IDUser = user.IDClient,
                        AgeUser = ageUser,
                        Gender = user.Sex,
                        Date = DateTime.Now,
                        Hour = DateTime.Now

                    };
                }
                else
                {
                    _statRecipeProduct = new StatRecipesListProduct()
                    {
                        IDUser = 0,
                        AgeUser = 0,
                        Gender = null,
                        Date = DateTime.Now,
                        Hour = DateTime.Now
                    };
                }

                // As in PostFacebook, a missing "Qrcode" key counts as an empty code.
                var qrCode = App.StoredQrcode;
                if (string.IsNullOrEmpty(qrCode))
                    qrCode = "NoQRCode";

                await _recipeDetailsApi.SendRecipeProductStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statRecipeProduct, _idRecipe);

                await _notificator.Notify(ToastNotificationType.Success, AppResources.apptitle_message, AppResources.added_to_listshopping, TimeSpan.FromSeconds(2));
                // Fetches the details again to get each ingredient's sector and amount, which feed
                // the per-sector statistics.
                var recipeDetails = await _recipeDetailsApi.GetListRecipes(App.CurrentConfiguration.WebApiAddress, _idRecipe);

                if (recipeDetails != null && recipeDetails.ListRecipesIngredients != null)
                {
                    foreach (var item in recipeDetails.ListRecipesIngredients)
                    {
                        if (user != null)
                        {
                            int ageUser = user.BirthDate.Year - DateTime.Now.Year;
                            if (ageUser < 0)
                                ageUser = Math.Abs(ageUser);
                            _statListShopping = new StatListShopping()
                            {
                                IDUser = user.IDClient,
                                AgeUser = ageUser,
                                Gender = user.Sex,
                                Date = DateTime.Now,
                                Hour = DateTime.Now,
                                NameSector = item.Sector
                            };
                        }
                        else
                        {
                            _statListShopping = new StatListShopping()
                            {
                                IDUser = 0,
                                AgeUser = 0,
                                Gender = null,
                                Date = DateTime.Now,
                                Hour = DateTime.Now,
                                NameSector = item.Sector
                            };
                        }

                        // One statistic is sent per unit of Amount, each awaited in turn: an
                        // ingredient with Amount 3 sends three identical requests, and Amount 0
                        // sends none.
                        for (var i = 0; i < item.Amount; i++)
                        {
                            await _productListApi.SendProductSectorStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statListShopping);
                        }
                    }
                }

            }
        }

        public async Task LoadAsync()
        {
            // A null result means the recipe is gone: an info toast is shown and the page is
            // popped, leaving every property unset.
            RecipeDetails recipeDetails = await _recipeDetailsApi.GetListRecipes(App.CurrentConfiguration.WebApiAddress, _recipes.IDRecipe);

            if (recipeDetails == null)
            {
                await _notificator.Notify(ToastNotificationType.Info, ":(", AppResources.delete_recipe, TimeSpan.FromSeconds(3), null);
                await _pageRecipeDetails.Navigation.PopAsync();

                return;
            }


            // Recipe and IDRecipe are set before the statistic below, which reads their backing
            // fields.
            Recipe = recipeDetails.Recipe;
            IDRecipe = recipeDetails.IDRecipe;
            Source =  recipeDetails.Source;
            Ingredients = recipeDetails.Ingredients;
            Preparation = recipeDetails.Preparation;
            Yield = recipeDetails.Yield;

            // Exactly one of video and image is shown: a non-empty URL selects the video,
            // otherwise the image.
            IsToShowVideo = !string.IsNullOrEmpty(recipeDetails.URL);
            IsToShowImage = !IsToShowVideo;

            URL = recipeDetails.URL;
            // Null when URL is empty, so the player has no source in the image case.
            YoutubeSource = GetYoutubeSource(URL);
            var ingredientsSb = new StringBuilder();

            // Each ingredient becomes one bulleted line: ingredients Salt and Egg give "* Salt\n*
            // Egg\n", with the trailing newline kept.
            foreach (var itensIngredients in recipeDetails.ListRecipesIngredients)
            {
                ingredientsSb.Append("* " + itensIngredients.Ingredients + "\n");
            }
            ItensToAddToCart = ingredientsSb.ToString();
            // The image comes from the Recipes item passed in, not from the fetched details.
            Image = _recipes.Image;

            // Built like PostFacebook's statistic: user data with a positive year-difference age
            // when a user is stored, and anonymous zeros otherwise.
            var user = App.DatabaseUser.GetItems().FirstOrDefault();

            if (user != null)
            {
                int ageUser = user.BirthDate.Year - DateTime.Now.Year;
                if (ageUser < 0)
                    ageUser = Math.Abs(ageUser);
                _statRecipe = new StatRecipes()
                {
                    IDUser = user.IDClient,
                    AgeUser = ageUser,
                    Gender = user.Sex,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameRecipe = _recipe,
                    IDRecipe = _idRecipe
                };
            }
            else
            {
                _statRecipe = new StatRecipes()
                {
                    IDUser = 0,
                    AgeUser = 0,
                    Gender = null,
                    Date = DateTime.Now,
                    Hour = DateTime.Now,
                    NameRecipe = _recipe,
                    IDRecipe = _idRecipe
                };
            }

            var qrCode = App.StoredQrcode;
            if (string.IsNullOrEmpty(qrCode))
                qrCode = "NoQRCode";

            // Each successful LoadAsync call sends one recipe statistic.
            await _recipeDetailsApi.SendRecipeStatistic(App.CurrentConfiguration.WebApiAddress, qrCode, _statRecipe);
        }

        /// <summary>
        /// Takes everything after "watch?v=", matched case-insensitively; when the marker is
        /// missing, as in a short link "https://youtu.be/ID", the id is the URL's last segment.
        /// </summary>
        private VideoSource GetYoutubeSource(string url)
        {
            if (string.IsNullOrEmpty(url))
                return null;

            // A URL ending in watch?v=abc123&t=5 yields abc123&t=5, since everything after the
            // marker is kept. With neither a slash nor the marker, LastIndexOf gives -1 and the
            // whole URL is used.
            var t = "watch?v=";
            var x = url.IndexOf(t, StringComparison.OrdinalIgnoreCase);
            return (x < 0 ? url.Substring(url.LastIndexOf('/') + 1) : url.Substring(x + t.Length)).Convert();
        }

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // Setters skip equal values before calling this, so the event fires only for actual
            // changes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
