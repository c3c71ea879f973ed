using System;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Product;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.RecipeDetails;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Xunit;

namespace Jalrovo.ScannPriceXamarin.Tests.Server
{
    /// <summary>
    /// The store server's replacement, through the app's own clients: the rules its routes share
    /// and the error answers the app reacts to.
    /// </summary>
    [Collection(ServerCollection.Name)]
    public class ServerRoutesTests
    {
        private const string StoreQr = "Store01_00000000000000";
        private const string Rice = "7891234500018";
        private readonly ServerFixture _server;

        public ServerRoutesTests(ServerFixture server)
        {
            _server = server;
        }

        private string Url => _server.BaseAddress;

        private async Task<int> NewClient(string password = "segredo")
        {
            return await new UserApi().Insert(Url, new User { Name = "Cliente", Email = Guid.NewGuid().ToString("N") + "@example.com", Senha = password });
        }

        [Fact]
        public async Task AnE_mailRegistersOnceAndLoginNeedsItsPassword()
        {
            var api = new UserApi();
            var email = Guid.NewGuid().ToString("N") + "@example.com";

            Assert.False(await api.VerifyEmail(Url, new User { Email = email }));
            var id = await api.Insert(Url, new User { Name = "Rita", Email = email, Senha = "abc123" });
            Assert.True(id > 0);
            Assert.True(await api.VerifyEmail(Url, new User { Email = email.ToUpperInvariant() }));
            Assert.Equal(-1, await api.Insert(Url, new User { Name = "Outra", Email = email, Senha = "x" }));

            Assert.Null(await api.LoadUser(Url, email, "errada"));
            var user = await api.LoadUser(Url, email, "abc123");
            Assert.Equal(id, user.IDClient);
            Assert.Equal(0, user.ID);
            Assert.Equal("abc123", await api.GetPassword(Url, email));
            Assert.Null(await api.GetPassword(Url, "x" + email));
        }

        [Fact]
        public async Task AListNameIsUniquePerClientAndOnlyAKnownGuestIsInvitedOnce()
        {
            var api = new ListShoppingApi();
            int owner = await NewClient(), guest = await NewClient();

            var created = await api.CreateNewListShopping(Url, owner, "Feira");
            Assert.True(created.Success);
            var again = await api.CreateNewListShopping(Url, owner, "feira");
            Assert.False(again.Success);
            Assert.Equal(HttpStatusCode.Conflict, again.HttpStatusCode);
            Assert.True((await api.CreateNewListShopping(Url, guest, "Feira")).Success);

            var list = created.Result.IDListShopping;
            Assert.Equal(HttpStatusCode.NotFound, (await api.PostNewInviatation(Url, owner, 999999, list)).HttpStatusCode);
            Assert.True((await api.PostNewInviatation(Url, owner, guest, list)).Success);
            Assert.Equal(HttpStatusCode.Conflict, (await api.PostNewInviatation(Url, owner, guest, list)).HttpStatusCode);

            // The guest answers the push message's IDSharedList; the list is then shared both ways.
            var invitation = _server.Store.Notifications.Last(n => n.Kind == "invitation" && n.IDClient == guest).IDSharedList;
            Assert.True(await api.PostAnswerSharedlist(Url, invitation, true));
            Assert.Contains(await api.GetAllListShoppings(Url, guest), l => l.IDListShopping == list && l.IDClient == owner);
            Assert.True(await api.PostListShoppings(Url, guest, 4, 2, list));
            Assert.True(await api.PostListShoppings(Url, owner, 4, 1, list));
            Assert.Equal(3, (await api.GetAllListShoppingProducts(Url, owner, list)).Single().Amount);
        }

        [Fact]
        public async Task AProductIsNotFoundByAnUnknownBarcodeAndRefusedOutsideAStore()
        {
            var api = new ProductApi();

            var found = await api.GetProduct(Url, Rice, StoreQr, "Store01");
            Assert.True(found.Success);
            Assert.Equal(Rice, found.Result.Barcod);
            Assert.Equal(HttpStatusCode.NotFound, (await api.GetProduct(Url, "7890000000000", StoreQr, "Store01")).HttpStatusCode);
            // No store QR code (no store Wi-Fi) leaves an empty segment: products/{barcode}//Store01.
            Assert.Equal(HttpStatusCode.Forbidden, (await api.GetProduct(Url, Rice, "", "Store01")).HttpStatusCode);

            var similar = await api.GetSimilar(Url, found.Result.IDProduct, StoreQr, found.Result.Group, "Store01");
            Assert.NotEmpty(similar.CollectionResult);
            Assert.All(similar.CollectionResult, p => Assert.True(p.Group == found.Result.Group && p.IDProduct != found.Result.IDProduct));
        }

        [Fact]
        public async Task PathsMatchWhateverTheirCaseEncodingOrTrailingSlashAndLiteralsWin()
        {
            var catalog = new CatalogPriceApi();
            var offers = (await catalog.GetCatalogPriceByGroup(Url, "OFERTAS DO DIA")).ToList();
            Assert.True(offers.Count > 3);
            Assert.All(offers, o => Assert.Equal("OFERTAS DO DIA", o.CatalogSetor));
            var sample = (await catalog.GetCatalogPriceByGroupRandom(Url, "OFERTAS DO DIA")).ToList();
            Assert.Equal(3, sample.Count);
            Assert.All(sample, o => Assert.Contains(offers, x => x.IDCatalog == o.IDCatalog));

            // recipes/{qrCode}/statistic, not recipes/{client}/{recipe}.
            var count = _server.Store.Count("recipes");
            Assert.True(await new RecipeDetailsApi().SendRecipeStatistic(Url, StoreQr, new StatRecipes { IDRecipe = 1, NameRecipe = "Arroz com Feijão" }));
            Assert.Equal(count + 1, _server.Store.Count("recipes"));

            var users = new UserApi();
            Assert.Equal("Store01_00000000000001", await users.GetQRCodeBySSID(Url, "ScannPrice-Loja02"));
            Assert.Equal("", await users.GetQRCodeBySSID(Url, "Outra rede"));

            CepApi.BaseAddress = _server.Server.CepAddress;
            Assert.Equal("Praça da Sé", (await new CepApi().GetAddress("01001000")).logradouro);
            Assert.Null((await new CepApi().GetAddress("99999999")).uf);
        }

        [Fact]
        public async Task PointsAreEarnedOnceADayPerActionAndARedemptionLeavesTheBalanceSent()
        {
            var api = new MyPointsApi();
            var client = await NewClient();
            foreach (var action in new ActionParametersList().actionList)
            {
                // true means the action may still earn points today (S-12).
                Assert.True(await api.VerifyDayPointAccumulated(Url, client, action));
                Assert.True(await api.SumPoints(Url, client, action));
                Assert.False(await api.VerifyDayPointAccumulated(Url, client, action));
            }

            Assert.False(await api.SumPoints(Url, client, "Uso do aplicativo"));
            var balance = (await api.GetPointsBalance(Url, client)).Saldo;
            Assert.Equal(balance, (await api.GetAllAccumulatedPoints(Url, client)).Last().Saldo);

            // Sub is the balance left after the redemption (S-11): the caller sends Saldo - PontosAcumulados.
            var reward = (await api.GetAllParametersRescuePoints(Url)).OrderBy(r => r.PontosAcumulados).First();
            Assert.True(await api.SubPoints(Url, client, reward.IDPontosParametrosResgate, balance - reward.PontosAcumulados, DateTime.Now));
            Assert.Equal(balance - reward.PontosAcumulados, (await api.GetPointsBalance(Url, client)).Saldo);
            Assert.False(await api.SubPoints(Url, client, reward.IDPontosParametrosResgate, balance - 2 * reward.PontosAcumulados, DateTime.Now));
        }
    }
}
