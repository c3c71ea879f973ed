/*
 * Tests recipes from the Receitas menu: a recipe's details with its video player source, and its
 * ingredients added to a list. The ingredients go through the AddItensRecipe popup when the user
 * has several lists, or straight to the list otherwise. Other tests cover sharing through
 * CrossShare and recipes the server drops while in use. Test data is set up by editing the store
 * under its lock: lists go into Store.Lists and extra recipes into the JSON array
 * Store.Seed["Recipes"]. Extra recipes are removed again in a finally block or later in the same
 * test. A line count taken at the start lets checks read only the alerts and toasts each test
 * caused.
 */
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json.Linq;
using Octane.Xam.VideoPlayer;
using Plugin.Share;
using Rg.Plugins.Popup.Services;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Recipes: the list, a recipe's details with its video, its ingredients into a shopping
    /// list, and sharing it.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class RecipeTests
    {
        private readonly AppFixture _app;

        public RecipeTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ARecipesDetailsShowItsVideoItsIngredientsGoToTheChosenListAndItIsShared()
        {
            var user = _app.SignIn();
            _app.AtHome();
            // Two lists, so the add button must ask which one through the popup.
            var lists = new[] { NewList(user.IDClient, "Semana"), NewList(user.IDClient, "Festa") };
            var start = Phone.Lines.Count;

            var page = OpenRecipe(1);
            var screen = _app.ScreenText();
            Assert.Contains("Arroz com Feijão", screen);
            // Ingredients show one per line, each led by "* ".
            Assert.Contains("* Arroz\n* Feijão\n* Cebola", screen);
            var player = page.FindByName<VideoPlayer>("VideoPlayer");
            Assert.True(Phone.Run(() => player.IsVisible));
            Assert.Equal("https://www.youtube.com/watch?v=ScannPrice01", Phone.Run(() => ((UriVideoSource)player.Source).Uri.ToString()));

            // With several lists the popup asks which one; confirming with none picked is refused.
            Ui.Tap("Adicionar itens à lista de compras");
            var popup = Phone.Run(() => PopupNavigation.PopupStack.OfType<AddItensRecipe>().Single());
            Ui.Tap("Confirmar");
            // Confirming with no list picked shows this alert and keeps the popup open.
            Assert.Contains("alert: ScannPrice - Escolha uma lista de compras. [Ok]", Phone.Lines.Skip(start));
            // Index 1 picks lists[1], as the store check below confirms.
            Phone.Run(() => popup.FindByName<Picker>("pickerList").SelectedIndex = 1);
            Ui.Tap("Confirmar");
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            Assert.Contains("toast (Success): ScannPrice - Itens adicionados à lista de compras!", Phone.Lines.Skip(start));
            lock (_app.Store)
            {
                // Recipe 1's ingredients land as products 1, 2 and 6 on the chosen list and
                // nothing on the other.
                Assert.Equal(new[] { 1, 2, 6 }, _app.Store.ListItems.Where(i => i.IDListShopping == lists[1]).Select(i => i.IDProductList).OrderBy(i => i));
                Assert.DoesNotContain(_app.Store.ListItems, i => i.IDListShopping == lists[0]);
            }

            // A video is shared by its link; a recipe without one by its image, with its source.
            var share = (Share)CrossShare.Current;
            ShareCommand(page);
            // With a video, both the URL and the message are the video's link.
            Assert.Equal(("https://www.youtube.com/watch?v=ScannPrice01", "https://www.youtube.com/watch?v=ScannPrice01"), (share.Url, share.Message));
            Ui.Back();
            page = OpenRecipe(2);
            // Recipe 2 has no video, so the player is hidden and the share uses its image and
            // source.
            Assert.False(Phone.Run(() => page.FindByName<VideoPlayer>("VideoPlayer").IsVisible));
            ShareCommand(page);
            Assert.Equal(("http://portal.shop.example/ImagensReceitas/salada-de-tomate.jpg", "Fonte: Cozinha da Loja"), (share.Url, share.Message));
            Assert.Empty(Phone.Crashes);

            // A short link plays the same video.
            JToken shortLink;
            lock (_app.Store)
            {
                // A copy of the first seeded recipe under id 98, differing only in its short link.
                shortLink = _app.Store.Seed["Recipes"][0].DeepClone();
                shortLink["IDRecipe"] = 98;
                shortLink["URL"] = "https://youtu.be/ScannPrice01";
                ((JArray)_app.Store.Seed["Recipes"]).Add(shortLink);
            }
            try
            {
                player = OpenRecipe(98).FindByName<VideoPlayer>("VideoPlayer");
                // The short link plays as the full watch URL.
                Assert.Equal("https://www.youtube.com/watch?v=ScannPrice01", Phone.Run(() => ((UriVideoSource)player.Source).Uri.ToString()));
            }
            finally
            {
                // Removed in finally, so no other test sees recipe 98.
                Remove(shortLink);
            }
        }

        [Fact]
        public void WithoutAListOrWithOneTheIngredientsGoStraightToIt()
        {
            var user = _app.SignIn();
            _app.AtHome();

            // No list: the server makes one; then, with that one list, it gets them again.
            OpenRecipe(2);
            // The first tap has the server make a list, since the user has none; the second adds
            // to that single list; neither shows the popup.
            Ui.Tap("Adicionar itens à lista de compras");
            Ui.Tap("Adicionar itens à lista de compras");
            Assert.Empty(Phone.Run(() => PopupNavigation.PopupStack.ToList()));
            lock (_app.Store)
            {
                var list = _app.Store.Lists.Single(l => l.IDClient == user.IDClient);
                // Afterwards the one list holds product 5 with amount 6 and product 6 with amount
                // 2.
                Assert.Equal(new[] { (5, 6), (6, 2) }, _app.Store.ListItems.Where(i => i.IDListShopping == list.IDListShopping).Select(i => (i.IDProductList, i.Amount)).OrderBy(i => i));
            }

            // Without a user on the phone there is no list: the error, and the app goes on.
            _app.SignOut();
            var start = AppFixture.LineCount;
            Ui.Tap("Adicionar itens à lista de compras");
            // With no user there is no list, so an error toast shows and the app does not crash.
            Assert.Contains("toast (Error): :( - Ocorreu um erro. Por favor, tente mais tarde.", AppFixture.LinesSince(start));
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void ARecipeTheServerNoLongerHasGivesItsToastAndGoesBack()
        {
            _app.SignIn();
            _app.AtHome();
            var start = Phone.Lines.Count;
            JToken recipe;
            lock (_app.Store)
            {
                // A copy of the second seeded recipe under id 99, so it can be removed without
                // touching the seed's own recipes.
                recipe = _app.Store.Seed["Recipes"][1].DeepClone();
                recipe["IDRecipe"] = 99;
                ((JArray)_app.Store.Seed["Recipes"]).Add(recipe);
            }

            // Gone while its details are open, then gone before they open.
            OpenRecipe(99);
            // Gone while open: the add tap finds it missing, shows the info toast and goes back to
            // the recipe list.
            Remove(recipe);
            Ui.Tap("Adicionar itens à lista de compras");
            Ui.WaitForPage<Recipe>();
            lock (_app.Store)
            {
                ((JArray)_app.Store.Seed["Recipes"]).Add(recipe);
            }
            // Put back before the menu opens, so its row is listed, then removed before the row is
            // tapped.
            Ui.OpenMenu("Receitas");
            Remove(recipe);
            Ui.TapRow(r => ((Recipes)r).IDRecipe == 99);
            Ui.WaitForPage<Recipe>();
            // Each way shows the same toast exactly once, two in all.
            Assert.Equal(2, Phone.Lines.Skip(start).Count(l => l == "toast (Info): :( - Esta receita não está mais disponível."));
        }

        private static void ShareCommand(RecipeDetail page)
        {
            // No button of the page is bound to the share command: it is run as a button would.
            Phone.Run(() => ((RecipeDetailViewModel)page.BindingContext).PostShareCommand.Execute(null));
            Phone.WaitIdle(AppFixture.Timeout);
        }

        private void Remove(JToken recipe)
        {
            lock (_app.Store)
            {
                // Removes the token from the seed's recipe array it was added to.
                recipe.Remove();
            }
        }

        private int NewList(int client, string name)
        {
            lock (_app.Store)
            {
                // Ids 1000 above the highest existing one keep new lists from clashing with seeded
                // lists.
                var id = _app.Store.Lists.Max(l => l.IDListShopping) + 1000;
                _app.Store.Lists.Add(new ScannPriceXamarin.Model.ListShopping { IDClient = client, IDListShopping = id, ListName = name });
                return id;
            }
        }

        private static RecipeDetail OpenRecipe(int id)
        {
            Ui.OpenMenu("Receitas");
            Ui.WaitForPage<Recipe>();
            Ui.TapRow(r => ((Recipes)r).IDRecipe == id);
            // Returns the details page so tests can find its named views.
            return Ui.WaitForPage<RecipeDetail>();
        }
    }
}
