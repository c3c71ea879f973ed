using System;
using System.Globalization;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using StandIn;
using Xamarin.Forms;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.App
{
    /// <summary>
    /// Rating the store, in the store: stars for six groups, comments, "found everything?", sent
    /// to the server.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class StoreRatingTests
    {
        /// <summary>
        /// The prompt of the second comment box, which the page shows only while the "found
        /// everything?" switch is off.
        /// </summary>
        private const string WhatWasMissing = "Conte-nos quais produtos não encontrou";

        private readonly AppFixture _app;

        public StoreRatingTests(AppFixture app)
        {
            _app = app;
        }

        /// <summary>
        /// Taps one star per group and checks the stored scores. Stars are numbered from 1, five
        /// per group, so star 8 is the third of stars 6 to 10 and gives the second group a 3. The
        /// date must come back as 18h, not 06.
        /// </summary>
        [Fact]
        public void RatingTheStoreSendsTheScoresAndTheCommentDatedOnTheTwentyFourHourClock()
        {
            var user = _app.SignIn();
            _app.AtHome(true);
            // Saved so finally can put the process back in its original zone, or in the machine's
            // if TZ was unset (null).
            var zone = Environment.GetEnvironmentVariable("TZ");
            // Where it is 18h now, which a 12-hour clock would give as 06 (Etc/GMT+N is N hours behind UTC).
            SetZone("Etc/GMT" + ((DateTime.UtcNow.Hour + 18) % 24 - 12).ToString("+0;-0;+0"));
            try
            {
                var page = OpenRating();
                Assert.Contains("Supermercado Exemplo Centro", _app.ScreenText());
                Assert.DoesNotContain(WhatWasMissing, _app.ScreenText());
                foreach (var star in new[] { 2, 8, 14, 20, 22, 29 })
                {
                    Ui.Tap(Star(page, star));
                }
                Write(page, 0, "Atendimento muito bom");
                Ui.Tap("Confirmar");
                Ui.WaitForPage<Promotions>();

                var evaluation = _app.Store.Evaluations.Single(e => e.IDUser == user.IDClient);
                Assert.Equal(new[] { 2, 3, 4, 5, 2, 4 }, new[] { evaluation.Atendimento_Caixa, evaluation.Atendimento_Padaria, evaluation.Atendimento_Acougue, evaluation.LimpezaOrganizacao, evaluation.EstruturaLoja, evaluation.AvaliacaoGeral });
                Assert.Equal("Atendimento muito bom", evaluation.Observacao);
                Assert.True(evaluation.EncontrouTudoProcurava);
                Assert.Null(evaluation.TextoEncontrouTudoProcurava);
                // HH only matches a 24-hour hour. A value written as 06 would parse 12 hours off
                // and fail the one-minute range below.
                var date = DateTime.ParseExact(evaluation.Date, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                Assert.InRange(DateTime.Now - date, TimeSpan.Zero, TimeSpan.FromMinutes(1));
                lock (Phone.Lines)
                {
                    Assert.Contains("toast (Success): ScannPrice - Obrigado pela sua avaliação!", Phone.Lines);
                }
            }
            finally
            {
                SetZone(zone);
            }
        }

        [Fact]
        public void SayingNotEverythingWasFoundOpensTheBoxForWhatWasMissingAndSendsItEvenWithNoUser()
        {
            // With no one signed in, the evaluation is stored under user 0.
            _app.SignOut();
            _app.AtHome(true);
            var page = OpenRating();

            // Switching it on hides nothing but makes the second editor appear, so Write's box 1
            // reaches it.
            Phone.Run(() => Ui.Views(page).OfType<Switch>().Single().IsToggled = true);
            Assert.Contains(WhatWasMissing, _app.ScreenText());
            Write(page, 1, "Fermento biológico");
            Ui.Tap("Confirmar");
            Ui.WaitForPage<Promotions>();

            var evaluation = _app.Store.Evaluations.Single(e => e.IDUser == 0);
            Assert.False(evaluation.EncontrouTudoProcurava);
            Assert.Equal("Fermento biológico", evaluation.TextoEncontrouTudoProcurava);
        }

        private static StarControl OpenRating()
        {
            Ui.OpenMenu("Avaliar a loja");
            var page = Ui.WaitForPage<StarControl>();
            Assert.Equal("Avaliar a loja", Screen.Title);
            return page;
        }

        /// <summary>The n-th of the thirty stars (five per group).</summary>
        private static Image Star(StarControl page, int n) => Phone.Run(() => Ui.Views(page).OfType<Image>()
            .Single(i => i.GestureRecognizers.OfType<TapGestureRecognizer>().Any(t => (string)t.CommandParameter == n.ToString())));

        /// <summary>Types into the n-th comment box on the screen.</summary>
        private static void Write(StarControl page, int box, string text)
        {
            // Box is the index among the visible editors in walk order: 0 is the comment, 1 the
            // missing-products box.
            Phone.Run(() => Ui.Views(page).OfType<Editor>().ElementAt(box).Text = text);
        }

        /// <summary>Puts this process (the phone and the server) in a time zone; null for the machine's.</summary>
        private static void SetZone(string zone)
        {
            Environment.SetEnvironmentVariable("TZ", zone);
            // Needed so the new TZ takes effect in DateTime.Now in this process without a restart.
            TimeZoneInfo.ClearCachedData();
        }
    }
}
