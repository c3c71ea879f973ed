/*
 * Builds the app's master-detail shell, with a menu page as master and a navigation page as
 * detail, and swaps the detail page when a menu item is selected. Selecting an item runs
 * NavigateTo, which first asks ValidateNavigation whether the target may open, based on the stored
 * user record and the "Qrcode" application property. It then reuses the cached Promotions or
 * ListShopping page, or builds any other target by reflection. The menu page is shared through
 * Application.Current.Properties under "menuPage", and the last target type is kept under
 * "CurrentPage".
 */
using System;
using System.Linq;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Pages
{
    public class RootPage : MasterDetailPage
    {
        #region Property

        MenuPage _menuPage;

        /// <summary>
        /// Cached on first selection and reused afterwards, so this page keeps its state when the
        /// user switches away and back.
        /// </summary>
        Page _promotionsPage;

        Page _listShoppingPage;

        public MenuPage MenuPage
        {
            get { return _menuPage; }
            set { _menuPage = value; }
        }
        #endregion

        #region Constructor

        public RootPage()
        {
            this.MenuPage = new MenuPage();

            // An item that is not a MenuItem arrives as null, and NavigateTo ignores it.
            MenuPage.Menu.ItemSelected += (sender, e) => NavigateTo(e.SelectedItem as MenuItem);
            Master = MenuPage;
            Application.Current.Properties["menuPage"] = this.MenuPage;
            Detail = new NavigationPage(new Mobile.View.Promotions()) { BarBackgroundColor = Color.FromHex(Constants.BarBackgroundColor) };
        }

        /// <summary>
        /// Same setup as the parameterless constructor, but the given page is the first detail
        /// instead of Promotions.
        /// </summary>
        public RootPage(Page page)
        {
            this.MenuPage = new MenuPage();

            MenuPage.Menu.ItemSelected += (sender, e) => NavigateTo(e.SelectedItem as MenuItem);
            Master = MenuPage;
            Application.Current.Properties["menuPage"] = this.MenuPage;
            Detail = new NavigationPage(page) { BarBackgroundColor = Color.FromHex(Constants.BarBackgroundColor) };
        }

        #endregion

        /// <summary>
        /// Async void so the event handler can await dialogs; because no caller can observe a
        /// failure, exceptions are caught here and shown as an alert.
        /// </summary>
        public async void NavigateTo(MenuItem menu)
        {
            try
            {
                // Also reached when clearing SelectedItem below raises ItemSelected again with a
                // null item, which stops that second call from navigating.
                if (menu == null)
                {
                    return;
                }

                if (!await ValidateNavigation(menu.TargetType))
                {
                    // Clearing the selection lets the same item be chosen again, since reselecting
                    // an already selected item raises no ItemSelected event.
                    MenuPage.Menu.SelectedItem = null;
                    IsPresented = false;
                    return;
                }

                Page displayPage;

                if (menu.TargetType == typeof(Mobile.View.Promotions))
                {
                    _promotionsPage = _promotionsPage ?? (Page)Activator.CreateInstance(menu.TargetType);
                    displayPage = _promotionsPage;
                }
                else if (menu.TargetType == typeof(Mobile.View.ListShopping))
                {
                    _listShoppingPage = _listShoppingPage ?? (Page)Activator.CreateInstance(menu.TargetType);
                    displayPage = _listShoppingPage;
                }
                else
                {
                    // Other targets get a fresh instance on every selection. A type without a
                    // public parameterless constructor throws here, and the exception ends up in
                    // the alert below.
                    displayPage = (Page)Activator.CreateInstance(menu.TargetType);

                }

                Application.Current.Properties["CurrentPage"] = menu.TargetType;
                Detail = new NavigationPage(displayPage) { BarBackgroundColor = Color.FromHex(Constants.BarBackgroundColor) };

                MenuPage.Menu.SelectedItem = null;

                this.IsPresented = false;
            }
            catch (Exception ex)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("ERRO", "Erro " + ex.Message, "OK");
            }
        }

        /// <summary>
        /// Returns false to block navigation. Each check applies only to the listed target types,
        /// and Cart passes through both the user check and the in-store check. When the user
        /// accepts a prompt, the registration page is opened with the target type, and navigation
        /// is still refused.
        /// </summary>
        private async System.Threading.Tasks.Task<bool> ValidateNavigation(Type targetType)
        {
            if (targetType == typeof(Mobile.View.PointsERP))
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (string.IsNullOrEmpty(user?.CPF))
                {
                    if (await App.ShowQuestion("CPF não cadastrado", "Para poder identifica-lo precisamos que o CPF seja informado no cadastro. Deseja fazer isso agora?", "Sim", "Não"))
                    {
                        App.Current.ShowUserRegistrationPage(targetType);
                        return false;
                    }
                    return false;
                }
            }

            if (targetType == typeof(Mobile.View.PromotionRaffle))
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (string.IsNullOrEmpty(user?.Email) || string.IsNullOrEmpty(user?.Senha) || string.IsNullOrEmpty(user?.CellPhone))
                {
                    if (await App.ShowQuestion("Informações não encontradas", "Para participar das promoções precisamos de seus dados para contato e dados entrega no caso de ser sorteado. Deseja fazer isso agora?", "Sim", "Não"))
                    {
                        App.Current.ShowUserRegistrationPage(targetType);
                        return false;
                    }
                    return false;
                }
            }

            if (targetType == typeof(Mobile.View.Cart) || targetType == typeof(Mobile.View.SelectShoppingListPage))
            {
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (user == null)
                {
                    if (await App.ShowQuestion("Usuário não Cadastrado", "Para utilizar esse recurso é necessário se cadastrar. Cadastrar-se agora?", "Sim", "Não"))
                    {
                        App.Current.ShowUserRegistrationPage(targetType);
                        return false;
                    }
                    return false;
                }
            }

            if (targetType == typeof(Mobile.View.SearchProduct) || targetType == typeof(Mobile.View.Cart) || targetType == typeof(Mobile.View.StarControl))
            {
                // Skipped when the configuration ignores SSID validation. Otherwise a non-empty
                // "Qrcode" value is required.
                if (!App.CurrentConfiguration.IgnoreSSIDValidation && string.IsNullOrEmpty(Application.Current.Properties["Qrcode"].ToString()))
                {
                    await DisplayAlert(Resx.AppResources.apptitle_message, "Funcionalidade disponível apenas dentro do Supermercado.", "Ok");

                    // If a page was remembered before a registration redirect, the marker is
                    // cleared and the main page is shown instead of leaving the user on the
                    // registration flow.
                    if (Application.Current.Properties.ContainsKey("selectedPageBeforeUserRegistration") && Application.Current.Properties["selectedPageBeforeUserRegistration"] != null)
                    {
                        Application.Current.Properties["selectedPageBeforeUserRegistration"] = null;

                        App.Current.ShowMainPage();
                    }


                    return false;
                }
            }

            return true;
        }
    }
}
