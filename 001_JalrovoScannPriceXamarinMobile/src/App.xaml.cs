/*
 * Sets up the application: it registers the web API services with DependencyService, loads or
 * creates the stored configuration, and chooses which root page to show. The constructor has to
 * fetch the Wi-Fi manager first, then run Startup, which publishes the instance through Current,
 * and only then assign MainPage through Current. Lazily created local databases hold the user,
 * notification tokens, beacon rules, list invitations and configuration. App.Properties carries
 * flags such as IsLoggedIn, IsRegistered, Qrcode and firtRegistrationAction between the login,
 * registration and navigation methods. Connectivity changes push or pop a modal no-connection
 * page, and lifecycle and connectivity events are rebroadcast through MessagingCenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Avaliable;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListSectors;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Product;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Recipes;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.RecipeDetails;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdOffer;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdPopup;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.AdFooter;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Beacon;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.PromotionRaffle;

using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Question;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.PointsERP;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.Helper;
using Jalrovo.ScannPriceXamarin.Mobile.Pages;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services;
using Jalrovo.ScannPriceXamarin.Mobile.View.Services;
using Jalrovo.ScannPriceXamarin.Mobile.DB;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.AppVersion;
using MenuItem = Jalrovo.ScannPriceXamarin.Mobile.Pages.MenuItem;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]

namespace Jalrovo.ScannPriceXamarin.Mobile
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : ILoginManager
    {
        /// <summary>
        /// Message keys sent through MessagingCenter by OnStart, OnSleep and OnResume, with the App
        /// instance as sender, so subscribers can react to lifecycle changes.
        /// </summary>
        public const string MessageOnStart = "OnStart";
        public const string MessageOnSleep = "OnSleep";
        public const string MessageOnResume = "OnResume";

        /// <summary>
        /// Web API address written into the default configuration that LoadConfiguration creates
        /// when no configuration row is stored yet.
        /// </summary>
        public const string urlApi = "http://store01.example/api/";

        /// <summary>
        /// The host (and port) whose answer tells that the network is back; the store's unless set
        /// to another one, e.g. the store server's replacement on this machine.
        /// </summary>
        public static Uri ReachableHost { get; set; } = new Uri("http://www.store01.example/");

        

        // Interface auxiliar para obter o valor da SSID atual do aparelho
        private static IWifiManager _wifiManager;

        // Página sem conexão
        private static NoConnectionPage _noConnectionPage;

        // Interface auxiliar para obter api dos beacons
        private static IBeaconApi _beaconApi;

        // Interface auxiliar para obter autorização do usuario
        IUserApi _userApi;

        public static int ScreenWidth;
        public static int ScreenHeight;
        private static Configuration _currentConfiguration;

        // Usuario cadastrado no aparelho.
        private static ScannPriceDataBase<User> _databaseUser;
        

        /// <summary>
        /// Each database accessor below builds its instance on first read and returns the same
        /// instance after that, so all callers share one object per table type.
        /// </summary>
        public static ScannPriceDataBase<User> DatabaseUser
        {
            get
            {
                if (_databaseUser == null)
                {
                    _databaseUser = new ScannPriceDataBase<User>();
                }

                return _databaseUser;
            }
        }

        private static ScannPriceDataBase<NotificationToken> _notificationToken;

        public static ScannPriceDataBase<NotificationToken> NotificationToken
        {
            get
            {
                if (_notificationToken == null)
                {
                    _notificationToken = new ScannPriceDataBase<NotificationToken>();
                }

                return _notificationToken;
            }
        }

        // Banco de Beacons
        private static ScannPriceDataBase<BeaconRules> databaseBeaconRules;

        public static ScannPriceDataBase<BeaconRules> DatabaseBeaconRules
        {
            get
            {
                if (databaseBeaconRules == null)
                {
                    databaseBeaconRules = new ScannPriceDataBase<BeaconRules>();
                }

                return databaseBeaconRules;
            }
        }
        
        // Armazenar o id das listas compartilhadas que ja receberam a notificaçâo
        private static ScannPriceDataBase<SharedListInvitation> _sharedListInvitation;

        public static ScannPriceDataBase<SharedListInvitation> SharedListInvitation
        {
            get
            {
                if (_sharedListInvitation == null)
                {
                    _sharedListInvitation = new ScannPriceDataBase<SharedListInvitation>();
                }

                return _sharedListInvitation;
            }
        }

        // Configurações do gestor.
        private static ScannPriceDataBase<Configuration> _dataBaseConfigurations;

        public static ScannPriceDataBase<Configuration> DataBaseConfigurations
        {
            get
            {
                if (_dataBaseConfigurations == null)
                {
                    _dataBaseConfigurations = new ScannPriceDataBase<Configuration>();
                }

                return _dataBaseConfigurations;
            }
        }

        private static ScannPriceDataBase<PermissionsRequest> _dataBaseConfigurationsPermission;

        public static ScannPriceDataBase<PermissionsRequest> DataBaseConfigurationsPermissions
        {
            get
            {
                if (_dataBaseConfigurationsPermission == null)
                {
                    _dataBaseConfigurationsPermission = new ScannPriceDataBase<PermissionsRequest>();
                }

                return _dataBaseConfigurationsPermission;
            }
        }

        /// <summary>
        /// Configuração de rede e API abs serem utilizadas
        /// </summary>
        public static Configuration CurrentConfiguration
        {
            get
            {
                // LoadConfiguration fills _currentConfiguration, so the stored configuration is
                // read once and kept in memory for later reads.
                if (_currentConfiguration == null)
                {
                    LoadConfiguration();
                }

                return _currentConfiguration;
            }
        }

        /// <summary>
        /// Pega a SSID atual
        /// </summary>
        public static string CurrentSSID
        {
            // Depends on _wifiManager, which the constructor assigns before Startup runs; reading
            // this earlier would dereference a null field.
            get { return _wifiManager.GetSSIDName(); }
        }

        /// <summary>
        /// The store's QR code the app has stored, or empty when none was ever stored.
        /// </summary>
        public static string StoredQrcode
        {
            get { return Current.Properties.ContainsKey("Qrcode") ? Current.Properties["Qrcode"].ToString() : string.Empty; }
        }
        // Atributos

        public static App Current;
        public static IToastNotificator Notificator;

        /// <summary>
        /// Entries in args are copied into Properties before anything else runs, so a passed key
        /// replaces any persisted value with the same key.
        /// </summary>
        public App(Dictionary<string, string> args = null)
        {
            InitializeComponent();

            if (args != null)
            {
                foreach (KeyValuePair<string, string> element in args)
                {
                    Properties[element.Key] = element.Value;
                }
            }

            DependencyService.Register<IMessageService, MessageService>();
            DependencyService.Register<INavigationService, NavigationService>();

            DependencyService.Register<IUserApi, UserApi>();

            DependencyService.Register<IAdPopUpApi, AdPopupApi>();
            DependencyService.Register<IAdFooterApi, AdFooterApi>();
            DependencyService.Register<IAdOfferApi, AdOfferApi>();
            DependencyService.Register<ICatalogPriceApi, CatalogPriceApi>();
            DependencyService.Register<IProductApi, ProductApi>();
            DependencyService.Register<IListShoppingApi, ListShoppingApi>();
            DependencyService.Register<IListSectorApi, ListSectorApi>();
            DependencyService.Register<IProductListApi, ProductListApi>();
            DependencyService.Register<ICartApi, CartApi>();
            DependencyService.Register<IAvaliableApi, AvaliableApi>();
            DependencyService.Register<IRecipeApi, RecipeApi>();
            DependencyService.Register<IRecipeDetailsApi, RecipeDetailsApi>();
            DependencyService.Register<IBeaconApi, BeaconApi>();
            DependencyService.Register<IAppVersionApi, AppVersionApi>();
            DependencyService.Register<IPromotionRaffleApi, PromotionRaffleApi>();

            DependencyService.Register<IMyPointsApi, MyPointsApi>();
            DependencyService.Register<IQuestionApi, QuestionApi>();
            DependencyService.Register<ICepApi, CepApi>();
            DependencyService.Register<IPointsERPApi, PointsERPApi>();

            // Esta iniciando a aplicacao
            if (Xamarin.Forms.Device.OS != TargetPlatform.WinPhone)
                DependencyService.Get<ILocalize>().SetLocale(); // set the Locale for each platform

            // Must be assigned before Startup, because SumLogins reads CurrentSSID synchronously
            // before its first await.
            _wifiManager = DependencyService.Get<IWifiManager>();
            Notificator = DependencyService.Get<IToastNotificator>();

            // Inicia uma instancia da classe the ScannPrice
            
            Startup();



            // Reading CurrentConfiguration here triggers LoadConfiguration on first use, so the
            // default configuration is stored if none exists.
            _wifiManager.ConnectToTarget(CurrentConfiguration);
            
            MainPage = new RootPage();

            // After Startup, Current refers to this instance, so this assignment sets the same
            // page again.
            Current.MainPage = MainPage;

            CrossConnectivity.Current.ConnectivityChanged += Current_ConnectivityChanged;

            // The event only fires on a change, so when the app starts offline a synthetic event
            // is raised to show the no-connection page right away.
            if (!CrossConnectivity.Current.IsConnected)
            {
                ConnectivityChangedEventArgs connectivity = new ConnectivityChangedEventArgs();
                connectivity.IsConnected = CrossConnectivity.Current.IsConnected;

                Current_ConnectivityChanged(null, connectivity);
            }
        }

        private void Startup()
        {
            // Current has to be set first, because every later step and the static helpers read
            // Properties and MainPage through it.
            Current = this;

            // Configuração inicial do aplicativo
            if (DatabaseUser.GetItems().Any())
            {
                Current.Properties["IsRegistered"] = true;
            }
            else
            {
                Current.Properties["IsRegistered"] = false;
            }

            // Configuraçães específicas da aplicação (login)
            Properties["IsLoggedIn"] = false;

            // When QR validation is ignored, the default QR code is stored at once; otherwise
            // Qrcode stays unset until the connectivity handler fetches one by SSID.
            if (CurrentConfiguration.IgnoreQrcodeValidation)
            {
                Current.Properties["Qrcode"] = CurrentConfiguration.DefaultQrcode;
            }

            Current.Properties["BluetoothEnableByScannPrice"] = false;

            // Beacon rules are downloaded in the background, so startup does not wait on the
            // network; failures are absorbed inside SaveBeaconRules.
            Task.Run(async () =>
            {
                await SaveBeaconRules();
            });

            // Points are generated only for a user already stored on the device, using the first
            // entry of the action list, on a background task that is not awaited.
            User storedUser =  DatabaseUser.GetItems().FirstOrDefault();
            if(storedUser != null)
            {
                ActionParametersList actionList = new ActionParametersList();
                Model.MyPoints myPoints = new Model.MyPoints();
                string action = actionList.actionList.ElementAt(0);
                Task.Run(async () =>
                {
                    await myPoints.GeneratePoints(CurrentConfiguration.WebApiAddress, action, storedUser.IDClient);
                });
            }

            // Somatoria de logins
            SumLogins();

            // Atualiza o token de notificação do dispositivo, para o caso de ter havido algum problema na gravação do token.
            UpdatePushTokenAsync();
        }

        private async Task UpdatePushTokenAsync()
        {
            await NotificationTokenUpdater.UpdatePushTokenAsync();
        }

        public void ShowMainPage()
        {
            if ((bool)Properties["IsLoggedIn"])
            {
                // Falls back to Promotions when no page was saved before registration or when the
                // saved value is null.
                var selectedPageBeforeUserRegistration = Current.Properties.ContainsKey("selectedPageBeforeUserRegistration") && Current.Properties["selectedPageBeforeUserRegistration"] != null
                                                                    ? (Type)Current.Properties["selectedPageBeforeUserRegistration"]
                                                                    : typeof(Promotions);

                if (MainPage is RootPage page)
                {
                    // The menu's ItemsSource has to be a List<MenuItem> for this cast to succeed.
                    List<MenuItem> menuItems = (List<MenuItem>)page.MenuPage.Menu.ItemsSource;
                    if (menuItems.Any())
                    {
                        // Se for a primeira vez que entrou no app, mantem a tela de home.
                        // Se for a primeira vez que entrou no app (acabou de se registrar, precisa mostrar a tela que estava selecionada antes do registro do usuario)
                        bool firstRegistrationAction = false;
                        // When the key is missing, the flag is created as true, so a first login
                        // with no saved state counts as the first registration action.
                        if (Current.Properties.ContainsKey("firtRegistrationAction") && Current.Properties["firtRegistrationAction"] != null)
                        {
                            firstRegistrationAction = Convert.ToBoolean(Current.Properties["firtRegistrationAction"].ToString());
                        }
                        else
                        {
                            Current.Properties["firtRegistrationAction"] = true;
                            firstRegistrationAction = Convert.ToBoolean(Current.Properties["firtRegistrationAction"].ToString());
                        }

                        // Example: after ShowUserRegistrationPage(typeof(Recipes)), the flag is
                        // true and a matching menu item exists, so the flag is cleared and that
                        // page opens once; on the next call the flag is false and Promotions
                        // opens.
                        var menuItem = menuItems.FirstOrDefault(x => x.TargetType == selectedPageBeforeUserRegistration);
                        if (menuItem != null)
                        {
                            if (firstRegistrationAction)
                            {
                                Current.Properties["firtRegistrationAction"] = false;
                                // Vai para a tela de promocoes (ou qq outra que estava selecionada antes de ser chamada a tela de login).
                                page.NavigateTo(menuItem);
                                return;
                            }
                        }

                        // Reached when there is no matching menu item or the flag is false; the
                        // flag is cleared and navigation goes to Promotions.
                        Current.Properties["firtRegistrationAction"] = false;
                        var item = menuItems.FirstOrDefault(x => x.TargetType == typeof(Promotions));
                        page.NavigateTo(item);
                    }
                }
            }
            else
            {
                // When not logged in, the root page is rebuilt instead of navigating.
                MainPage = new RootPage();
            }
        }

        /// <summary>
        /// Counts a login on the server only when a QR code is found. With no stored user,
        /// idCliente stays 0 and that value is sent. The QR code is the configured default when
        /// validation is ignored; otherwise it is looked up from the current SSID.
        /// </summary>
        async void SumLogins()
        {
            var user = DatabaseUser.GetItems().FirstOrDefault();
            int idCliente = 0;
            if(user != null)
            {
                idCliente = user.IDClient;
            }

            var ssid = CurrentSSID;
            _userApi = DependencyService.Get<IUserApi>();
            var qrcode = CurrentConfiguration.DefaultQrcode;
            if (!CurrentConfiguration.IgnoreQrcodeValidation)
            {
                qrcode = await _userApi.GetQRCodeBySSID(CurrentConfiguration.WebApiAddress, ssid);
            }
            
            if (!String.IsNullOrEmpty(qrcode))
            {
                await _userApi.SumLogin(CurrentConfiguration.WebApiAddress, idCliente);
            }
        }

        /// <summary>
        /// Saves the page to return to and sets firtRegistrationAction to true, so ShowMainPage
        /// opens that page once after the user logs in.
        /// </summary>
        public void ShowUserRegistrationPage(Type selectedPageBeforeUserRegistration = null)
        {
            Current.Properties["selectedPageBeforeUserRegistration"] = selectedPageBeforeUserRegistration;
            Current.Properties["firtRegistrationAction"] = true;
            MainPage = new RootPage(new LoginBase());

            
        }

        public static Action HideLoginView
        {
            get
            {
                // Each read returns a new Action. The action pops the top modal page of the
                // current main page and does not wait for the pop to finish.
                return new Action(() =>
                {
                    Current.MainPage.Navigation.PopModalAsync();
                });
            }
        }

        public void Logout()
        {
            Properties["IsLoggedIn"] = false;
            Properties["IsRegistered"] = false;

            // The user is read before DeleteAll so that its ID is still available for the
            // server-side delete.
            var storedUser = DatabaseUser.GetItems().FirstOrDefault();

            DeleteAll();
            if (storedUser != null)
            {
                // The server delete is not awaited; the login page is shown right away.
                DependencyService.Get<IUserApi>().Delete(CurrentConfiguration.WebApiAddress, storedUser.ID);
            }

            MainPage = new NavigationPage(new LoginModalPage(this))
            {
                BarBackgroundColor = Color.FromHex(Constants.BarBackgroundColor)
            };
        }

        public static void ShowToast(ToastNotificationType toastNotificationType, string title, string message, int? seconds = null)
        {
            try
            {
                // Example: seconds = null gives a three-second toast and seconds = 5 gives five
                // seconds. Any exception from the notificator stays here and never reaches the
                // caller.
                Notificator.Notify(toastNotificationType, title, message, (seconds == null) ? TimeSpan.FromSeconds(3) : TimeSpan.FromSeconds((int)seconds), null, true);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Shows a question dialog on the main page
        /// </summary>
        /// <param name="title">Dialog title</param>
        /// <param name="message">Text to show</param>
        /// <param name="accept">Text of the accept button</param>
        /// <param name="cancel">Text of the cancel button</param>
        /// <returns>True when the user accepts</returns>
        public async static Task<bool> ShowQuestion(string title, string message, string accept, string cancel)
        {
            return await Application.Current.MainPage.DisplayAlert(
                        title: title,
                        message: message,
                        accept: accept,
                        cancel: cancel);
        }

        /// <summary>
        /// Carrega a configuração da API a ser utilizada.
        /// </summary>
        public static void LoadConfiguration()
        {
            var settings = DataBaseConfigurations.GetItems();
            // The cast avoids enumerating the query a second time when GetItems already returns an
            // array.
            Configuration[] storeSettings = settings as Configuration[] ?? settings.ToArray();

            // First run: a default configuration is saved and used. On later runs, the first
            // stored row is used and any other rows are ignored.
            if (!storeSettings.Any())
            {
                Configuration configuration = new Configuration
                {
                    DataBaseMatrix = "Store01",
                    Encription = EncryptionSSID.WPA,
                    PasswordSSID = "",
                    TargetSSID = "Store Guests",
                    WebApiAddress = urlApi,
                    IgnoreSSIDValidation = false,
                    IgnoreQrcodeValidation = false,
                    DefaultQrcode = "Store01_00000000000000"
                };
                
                DataBaseConfigurations.SaveItem(configuration);
                _currentConfiguration = configuration;

            }

            // storeSettings was captured before the save above, so this branch only runs when rows
            // already existed.
            if (storeSettings.Any())
            {
                _currentConfiguration = storeSettings.First();
            }
        }

        private void DeleteAll()
        {
            var storedUsers = DatabaseUser.GetItems();

            foreach (var storedUser in storedUsers)
            {
                // Deletes every stored user row by ID, so IsRegistered stays false until a new
                // user is saved.
                DatabaseUser.DeleteItem(storedUser.ID);
            }

            Properties["IsLoggedIn"] = false;
        }

        // Chamado toda vez que houver uma alteracao na conexao com a internet.
        public async void Current_ConnectivityChanged(object sender, ConnectivityChangedEventArgs args)
        {
            // Connected: a reachability check with a 5000 ms timeout runs against ReachableHost.
            // If the host does not answer, nothing changes and the no-connection page stays up.
            if (args.IsConnected)
            {
                if (await CrossConnectivity.Current.IsRemoteReachable(ReachableHost.Host, ReachableHost.Port, 5000))
                {
                    // Work happens only if this handler showed the no-connection page earlier. The
                    // QR code is fetched again because the device may now be on a different
                    // network.
                    if (_noConnectionPage != null)
                    {
                        try
                        {
                            _userApi = DependencyService.Get<IUserApi>();
                            var ssid = CurrentSSID;
                            var qrcode = CurrentConfiguration.DefaultQrcode;
                            if (!CurrentConfiguration.IgnoreQrcodeValidation)
                            {
                                qrcode = await _userApi.GetQRCodeBySSID(CurrentConfiguration.WebApiAddress, ssid);
                            }

                            // Stored even when empty, so StoredQrcode then returns an empty
                            // string.
                            Properties["Qrcode"] = qrcode;

                            await Current.MainPage.Navigation.PopModalAsync();
                            // An empty QR code stores the App type as the page to return to. No
                            // menu item targets that type, so a logged-in ShowMainPage opens
                            // Promotions, and a logged-out one rebuilds the root page.
                            if (String.IsNullOrEmpty(qrcode))
                            {
                                Current.Properties["selectedPageBeforeUserRegistration"] = this.GetType();
                                ShowMainPage();
                            }
                        }
                        catch (Exception ex)
                        {
                            
                        }
                    }

                    // Cleared only after the host answers, so a later reachable event can still
                    // pop the page if this one failed.
                    _noConnectionPage = null;
                }
            }
            else
            {
                // Disconnected: the page is remembered so the reconnect branch knows to pop it
                // from the current main page's modal stack.
                _noConnectionPage = new NoConnectionPage();

                try
                {
                    await Current.MainPage.Navigation.PushModalAsync(_noConnectionPage);
                }
                catch (Exception ex)
                {
                }
            }

            // Chamo o objeto login, já que ele também esta subscrito do evento
            MessagingCenter.Send(this, "ConnectivityChanged", args.IsConnected);
        }

        // Salva as regras de beacons na base de dados para uso posterior.
        private async Task SaveBeaconRules()
        {
            try
            {
                // Carrega as regras e as salva no banco de dados
                _beaconApi = DependencyService.Get<IBeaconApi>();

                // If this call throws, control jumps to the outer catch before DeleteAll runs, so
                // the previously stored rules are kept.
                var rules = await _beaconApi.GetAllRules(CurrentConfiguration.WebApiAddress);

                IEnumerable<BeaconRules> beaconRules = rules as BeaconRules[] ?? rules.ToArray();

                // Stored rules are cleared before saving, so an empty rule list from the server
                // leaves the table empty.
                DatabaseBeaconRules.DeleteAll();

                if (beaconRules.Any())
                {
                    try
                    {
                        DatabaseBeaconRules.SaveAll(beaconRules);
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }
            catch (Exception ex)
            {
                
            }
        }

        protected override void OnStart()
        {
            // Set on each start so that pages reading CanShowPopup can show their popup again in
            // the new session.
            Application.Current.Properties["CanShowPopup"] = true;

            // Handle when your app starts
            MessagingCenter.Send(this, MessageOnStart);
        }

        /// <summary>
        /// Subscribers registered for MessageOnSleep get this instance as sender and no payload.
        /// </summary>
        protected override void OnSleep()
        {
            // Handle when your app sleeps
            MessagingCenter.Send(this, MessageOnSleep);
        }

        /// <summary>
        /// Subscribers registered for MessageOnResume get this instance as sender and no payload.
        /// </summary>
        protected override void OnResume()
        {
            // Handle when your app resumes
            MessagingCenter.Send(this, MessageOnResume);
        }
    }
}
