using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.View
{
    /// <summary>
    /// Shown after logout: log in, or swipe to register.
    /// </summary>
    public class LoginModalPage : CarouselPage
    {
        public LoginModalPage(ILoginManager ilm)
        {
            Title = Resx.AppResources.login;
            Children.Add(new LoginPage(ilm));
            Children.Add(new CreateUser(ilm));
        }
    }
}
