using System;
using System.Linq;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile
{
    /// <summary>
    /// Sends the device's push token with the stored user, when the server does not have it yet or
    /// the token was refreshed since. Failures are swallowed; the next start tries again.
    /// </summary>
    public static class NotificationTokenUpdater
    {
        public static async Task UpdatePushTokenAsync()
        {
            try
            {
                var token = App.NotificationToken.GetItems().FirstOrDefault();
                var user = App.DatabaseUser.GetItems().FirstOrDefault();
                if (token == null || user == null || (user.NotificationToken == token.Token && !token.IsToUpdate))
                {
                    return;
                }

                user.NotificationToken = token.Token;
                user.IsAndroid = token.IsAndroid;
                if (await DependencyService.Get<IUserApi>().Update(App.CurrentConfiguration.WebApiAddress, user))
                {
                    App.DatabaseUser.Update(user);
                    token.IsToUpdate = false;
                    App.NotificationToken.Update(token);
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
