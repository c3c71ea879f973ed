/*
 * Tests the raffle pages: a QR scan gives a coupon, bad, closed or over-limit codes give alerts,
 * and the active and winner pages show their details. A scan sets Phone.ScannedCode and taps "Ler
 * o código". Scan returns how many phone lines existed before the tap, so WaitForAlert looks only
 * at lines written after it.
 */
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.PromotionRaffle;
using StandIn;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// The raffles: the client scans a raffle's QR code for a coupon, sees his coupons of an active
    /// raffle and the winner of a closed one.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class RaffleTests
    {
        /// <summary>
        /// QR codes of raffles in the server's data: the first still running, the second ended with
        /// a drawn winner.
        /// </summary>
        private const string Active = "PROMO-CESTA-2099", Closed = "PROMO-BIKE-2024";

        private readonly AppFixture _app;

        public RaffleTests(AppFixture app)
        {
            _app = app;
        }

        [Fact]
        public void ScanningARafflesCodeGivesACouponTheServerHoldsAndTheActivePageLists()
        {
            var user = _app.SignIn();
            OpenRaffles();

            Scan(Active);
            Ui.WaitForPage<PromotionRaffleCoupom>();
            // The scan made exactly one coupon for this user, in promotion 1.
            var coupon = _app.Store.Coupons.Single(c => c.IDCliente == user.IDClient);
            Assert.Equal(1, coupon.IDPromocao);
            var screen = _app.WaitForText("CUPOM N° " + coupon.Cupom);
            Assert.Contains("Promoção Cesta Premiada", screen);
            Assert.Contains("Sorteio dia 05/01/2100", screen);

            // Back returns to the raffle list, where the active raffle's row opens the page
            // listing the user's coupons with their dates.
            Ui.Back();
            Ui.WaitForPage<Mobile.View.PromotionRaffle>();
            Ui.TapRow(item => ((ScannPriceXamarin.Model.PromotionRaffle)item).QRCode == Active);
            Ui.WaitForPage<PromotionRaffleActive>();
            screen = _app.WaitForText("CUPOM N° " + coupon.Cupom);
            Assert.Contains(coupon.DataCupom.ToString("dd/MM/yyyy"), screen);
            Assert.Empty(Phone.Crashes);
        }

        [Fact]
        public void AWrongCodeOrAClosedRaffleGivesNoCouponAndTheClosedListShowsTheWinner()
        {
            var user = _app.SignIn();
            OpenRaffles();

            // Each bad code shows its own alert and adds no coupon for the user.
            WaitForAlert(Scan("PROMO-NAO-EXISTE"), "QR Code inválido. Verifique o código e tente novamente.");
            WaitForAlert(Scan(Closed), "Esta promoção já foi encerrada.");
            Assert.DoesNotContain(_app.Store.Coupons, c => c.IDCliente == user.IDClient);

            // "Concluídas" switches the list to ended raffles, where the closed raffle's row opens
            // its winner page.
            Ui.Tap("Concluídas");
            Ui.TapRow(item => ((ScannPriceXamarin.Model.PromotionRaffle)item).QRCode == Closed);
            Ui.WaitForPage<PromotionRaffleWinner>();
            var screen = _app.WaitForText("Maria Silva");
            Assert.Contains("CUPOM N° 2", screen);
            Assert.Contains("Sorteado dia 01/07/2024", screen);
        }

        [Fact]
        public void TheDaysLimitOfCouponsIsKept()
        {
            var user = _app.SignIn();
            var api = new PromotionRaffleApi();
            // Two coupons made through the API reach the limit of 2 per day before the app scans.
            for (var i = 0; i < 2; i++)
            {
                Assert.True(api.GenerateCoupom(_app.Server.BaseAddress, Active, user.IDClient).Result > 0);
            }
            OpenRaffles();

            WaitForAlert(Scan(Active), "Você já atingiu o limite de 2 cupons por dia nesta promoção.");
            // The refused scan adds no third coupon, and the raffle list stays on top.
            Assert.Equal(2, _app.Store.Coupons.Count(c => c.IDCliente == user.IDClient));
            Assert.IsType<Mobile.View.PromotionRaffle>(Ui.Top);
        }

        private static void OpenRaffles()
        {
            Ui.OpenMenu("Sorteios");
            Ui.WaitForPage<Mobile.View.PromotionRaffle>();
        }

        /// <summary>The camera reads the code after the user taps "Ler o código"; gives how many lines the screen had shown before.</summary>
        private static int Scan(string code)
        {
            // Set before the tap, so the scan reads this code.
            Phone.ScannedCode = code;
            int seen;
            lock (Phone.Lines)
            {
                // Counted under the same lock WaitForAlert reads the lines with.
                seen = Phone.Lines.Count;
            }
            Ui.Tap("Ler o código");
            return seen;
        }

        /// <summary>Waits until the screen shows, after the first lines, an alert with the message.</summary>
        private static void WaitForAlert(int seen, string message)
        {
            Assert.True(Phone.WaitUntil(() =>
            {
                lock (Phone.Lines)
                {
                    // Only lines after seen count, so an earlier alert with the same message
                    // cannot end the wait.
                    return Phone.Lines.Skip(seen).Any(line => line.StartsWith("alert:") && line.Contains(message));
                }
            }, AppFixture.Timeout), "no alert: " + message);
        }
    }
}
