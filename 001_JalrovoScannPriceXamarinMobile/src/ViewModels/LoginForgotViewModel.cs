/*
 * Backs the password recovery page, which opens with the email typed on the login page. The
 * constructor picks the button and label text depending on whether that email is empty.
 * SendEmailCommand either goes back, or asks the web API for the stored password and, if one
 * exists, asks the API to email it to that address. Only ButtonText and LabelText raise change
 * notifications, and only when their value actually changes.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Jalrovo.ScannPriceXamarin.Mobile.Annotations;
using Plugin.Toasts;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels
{
    public class LoginForgotViewModel : INotifyPropertyChanged
    {
        private string _buttonText;
        private string _email;
        private string _labelText;
        private readonly LoginForgot _page;
        private readonly IUserApi _userApi;
        private readonly IToastNotificator _notificator;

        public string ButtonText
        {
            get { return _buttonText; }
            set
            {
                if (value == _buttonText)
                {
                    return;
                }

                _buttonText = value;
                OnPropertyChanged();
            }
        }

        public string LabelText
        {
            get { return _labelText; }
            set
            {
                if (value == _labelText)
                {
                    return;
                }

                _labelText = value;
                OnPropertyChanged();
            }
        }

        public string Email
        {
            get { return _email; }
            // Setting Email raises no change notification, so a bound page is not told when it
            // changes here.
            set { _email = value; }
        }

        public LoginForgotViewModel(string email, LoginForgot page)
        {
            _userApi = DependencyService.Get<IUserApi>();
            _notificator = DependencyService.Get<IToastNotificator>();

            _page = page;
            Email = email;

            // With no email the button only leads back, because SendEmail needs an address.
            if (string.IsNullOrEmpty(Email))
            {
                ButtonText = AppResources.back;
                LabelText = AppResources.put_your_email;
            }
            else
            {
                ButtonText = AppResources.send;
                LabelText = AppResources.password_resend;
            }
        }

        public ICommand SendEmailCommand
        {
            get { return new Command(SendEmail); }
        }

        private async void SendEmail(object obj)
        {
            // This matches the constructor's empty-email case. The page is popped first, and the
            // info toast is started without being awaited.
            if (string.IsNullOrEmpty(Email))
            {
                await _page.Navigation.PopAsync();
                _notificator.Notify(ToastNotificationType.Info, "ScannPrice", "Insira seu email.",
                    TimeSpan.FromSeconds(2));
                return;
            }

            var password = await _userApi.GetPassword(App.CurrentConfiguration.WebApiAddress, Email);

            // The password counts as missing both when it is null and when it is the literal text
            // "null".
            if (password == null || password == "null")
            {
                await _notificator.Notify(ToastNotificationType.Info, "ScannPrice",
                    "Não encontramos uma senha cadastrada para este e-mail, informe sua senha e confirme.",
                    TimeSpan.FromSeconds(2));
                await _page.Navigation.PopAsync();
                return;
            }

            // The recovered password is placed into the localized message body through the
            // resource's format placeholder.
            var emailSend = new Model.SendEmail
            {
                email = Email,
                message = string.Format(AppResources.your_password_recovery, password),
                subject = AppResources.recover_password
            };

            bool success = await _userApi.SendEmail(App.CurrentConfiguration.WebApiAddress, emailSend);

            // On failure the error toast is shown and the page stays open, so the user can send
            // again. Only a successful send pops the page.
            if (!success)
            {
                await _notificator.Notify(ToastNotificationType.Error, ":(",
                    AppResources.an_error_has_occurred_trylater, TimeSpan.FromSeconds(3));
            }
            else
            {
                await _notificator.Notify(ToastNotificationType.Success, ":)", AppResources.sent,
                    TimeSpan.FromSeconds(3));
                await _page.Navigation.PopAsync();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        [NotifyPropertyChangedInvocator]
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
