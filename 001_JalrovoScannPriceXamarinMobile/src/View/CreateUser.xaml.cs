/*
 * Code-behind for the user registration page. Each of the four constructors loads the XAML, sets
 * the page title, fetches the toast notificator and builds a CreateUserViewModel from whatever it
 * was given. It then fills the sex picker and binds that view model as the page's BindingContext.
 * When the page appears inside a MasterDetailPage, the drawer gesture is turned on. Pressing back
 * hides all toasts before the default handling runs.
 */
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.ViewModels;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    public partial class CreateUser : ContentPage
    {
        /// <summary>
        /// Toast service taken as the global DependencyService instance. OnBackButtonPressed calls
        /// HideAll on it, so every constructor has to set it.
        /// </summary>
        IToastNotificator _notificator;
        /// <summary>
        /// Built by whichever constructor runs and also used as the BindingContext, so XAML
        /// bindings resolve against it.
        /// </summary>
        CreateUserViewModel createViewModel;

        public CreateUser(ILoginManager ilm)
        {
            InitializeComponent();
            this.Title = AppResources.register_createuserpage;

            // Only the login manager goes to the view model here. Unlike the parameterless
            // constructor, no notificator is handed over.
            createViewModel = new CreateUserViewModel(ilm);

            _notificator = DependencyService.Get<IToastNotificator>(DependencyFetchTarget.GlobalInstance);

            sexPicker.Items.Add(AppResources.male_createuserpage);
            sexPicker.Items.Add(AppResources.female_createuserpage);
            // Picker order is fixed: male, female, then an empty entry as the third choice.
            sexPicker.Items.Add(string.Empty);

            this.BindingContext = createViewModel;
        }
        public CreateUser()
        {
            try
            {
                InitializeComponent();
                this.Title = AppResources.register_createuserpage;
                _notificator = DependencyService.Get<IToastNotificator>(DependencyFetchTarget.GlobalInstance);
                // The notificator is fetched on the line above because the view model receives it
                // here.
                createViewModel = new CreateUserViewModel(_notificator);

                sexPicker.Items.Add(AppResources.male_createuserpage);
                sexPicker.Items.Add(AppResources.female_createuserpage);
                sexPicker.Items.Add(string.Empty);

                this.BindingContext = createViewModel;
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace, so callers
                // see the failure unchanged.
                throw;
            }
        }

        public CreateUser(string login, string senha, bool fromFB)
        {
            try
            {
                InitializeComponent();
                this.Title = AppResources.register_createuserpage;
                _notificator = DependencyService.Get<IToastNotificator>(DependencyFetchTarget.GlobalInstance);
                // The login, senha and fromFB values are forwarded as they are to the view model.
                createViewModel = new CreateUserViewModel(login, senha, fromFB);

                sexPicker.Items.Add(AppResources.male_createuserpage);
                sexPicker.Items.Add(AppResources.female_createuserpage);
                sexPicker.Items.Add(string.Empty);

                this.BindingContext = createViewModel;
            }
            catch (Exception)
            {
                throw;
            }
        }

        public CreateUser(string login, string senha, bool fromFB,Model.User userFb)
        {
            try
            {
                InitializeComponent();
                this.Title = AppResources.register_createuserpage;
                _notificator = DependencyService.Get<IToastNotificator>(DependencyFetchTarget.GlobalInstance);
                // Same as the previous constructor, plus the User object passed through as userFb.
                createViewModel = new CreateUserViewModel(login, senha, fromFB, userFb);

                sexPicker.Items.Add(AppResources.male_createuserpage);
                sexPicker.Items.Add(AppResources.female_createuserpage);
                sexPicker.Items.Add(string.Empty);
                this.BindingContext = createViewModel;
            }
            catch (Exception)
            {
                throw;
            }
        }
        protected override void OnAppearing()
        {
            // Only applies when the app's main page is a MasterDetailPage; otherwise just the base
            // call runs.
            if (App.Current.MainPage is MasterDetailPage)
            {
                (App.Current.MainPage as MasterDetailPage).IsGestureEnabled = true;
                (App.Current.MainPage as MasterDetailPage).IsPresentedChanged += (s, e) =>
                {
                    // Whenever the drawer opens or closes, every input field is unfocused so that
                    // none keeps focus across the change.
                    txbName.Unfocus();
                    txbPhone.Unfocus();
                    birthDatePicker.Unfocus();
                    sexPicker.Unfocus();
                    txbCPF.Unfocus();
                    txbCep.Unfocus();
                    txbCity.Unfocus();
                    txbNeighborhood.Unfocus();
                    txbState.Unfocus();
                    txbStreet.Unfocus();
                    txbNumber.Unfocus();
                };
            }
            base.OnAppearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Toasts are cleared first; the base result then decides whether the back press is
            // handled.
            _notificator.HideAll();

            return base.OnBackButtonPressed();
        }
        private void SetBirthDatePickerTextColor()
        {
        }
    }
}
