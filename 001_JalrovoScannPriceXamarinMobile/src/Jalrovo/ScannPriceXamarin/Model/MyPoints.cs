/*
 * Awards loyalty points for a client action through a web API and, when points were added, shows
 * the updated balance in a popup and a success toast. GeneratePoints first requires reward
 * parameters, then the API's confirmation that this action may still accumulate points, then a
 * successful sum; failing any step ends it silently.
 */
using Plugin.Toasts;
using Rg.Plugins.Popup.Services;
using Jalrovo.ScannPriceXamarin.Mobile;
using Jalrovo.ScannPriceXamarin.Mobile.Resx;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Service;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class MyPoints
    {
        IMyPointsApi _myPointsApi;
        IToastNotificator _notificator;
        /// <summary>
        /// Both services come from Xamarin's DependencyService, so their implementations must be
        /// registered before construction.
        /// </summary>
        public MyPoints()
        {
            _myPointsApi = DependencyService.Get<IMyPointsApi>();
            _notificator = DependencyService.Get<IToastNotificator>();
        }
        public async Task GeneratePoints(string url, string Action, int IDClient)
        {
            // Any exception from the API calls or the popup ends up in the empty catch, so callers
            // cannot tell success from failure.
            try
            {
                var Parameters = await _myPointsApi.GetAllParametersRescuePoints(App.CurrentConfiguration.WebApiAddress);
                if (Parameters== null) {
                    return;
                }

                bool validateDate = await _myPointsApi.VerifyDayPointAccumulated( App.CurrentConfiguration.WebApiAddress, IDClient,Action);
                if (!validateDate) {
                    return;
                }

                bool sumPoints = await _myPointsApi.SumPoints(App.CurrentConfiguration.WebApiAddress, IDClient, Action);
                if (sumPoints){

                    List<AccumulatedPoints> points = await _myPointsApi.GetAllAccumulatedPoints(App.CurrentConfiguration.WebApiAddress, IDClient);
                    PointsBalance pointsBalance = await _myPointsApi.GetPointsBalance(App.CurrentConfiguration.WebApiAddress, IDClient);
                    if (points.Any()) {
                        // The toast shows QtdPontos of the last accumulated entry, not the balance
                        // fetched above.
                        int points_saldo = points.LastOrDefault().QtdPontos;
                        var str = string.Format(AppResources.congratulations_points, points_saldo);
                        // The popup is awaited before the toast appears.
                        await GeneratePopup(pointsBalance);
                        await _notificator.Notify(ToastNotificationType.Success, ":)", str, TimeSpan.FromSeconds(3));

                    }
                }
                
            }
            catch (Exception)
            {
            }
            
            
        }
        public async Task GeneratePopup(PointsBalance points)
        {
            // Uses the first locally stored user's IDClient, not the IDClient passed to
            // GeneratePoints.
            var user = App.DatabaseUser.GetItems().FirstOrDefault();
            
            string htmlText = await _myPointsApi.UpdatePointsBalancePopUp(App.CurrentConfiguration.WebApiAddress, user.IDClient, points.Saldo);
            // Only non-empty HTML opens the popup, sized to 80% of screen width and height.
            if (!string.IsNullOrEmpty(htmlText))
            {
                await PopupNavigation.PushAsync(new AdPopupPage(htmlText) { WidthRequest = App.ScreenWidth * 0.8, HeightRequest = App.ScreenHeight * 0.8 });
            }


        }

    }
}
