// Part of the store server's stand-in (see Program.cs): the store's data, the seed read from
// seed.json and what the app writes, and the routes that answer from them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Newtonsoft.Json.Linq;

namespace ScannPriceServer
{
    /// <summary>
    /// An invitation to a shared shopping list; Accepted stays null until the guest answers.
    /// </summary>
    public class Invitation
    {
        public int ID { get; set; }
        public int IDListShopping { get; set; }
        public int IDClient { get; set; }
        public int IDGuest { get; set; }
        public bool? Accepted { get; set; }
    }

    /// <summary>
    /// A push message the real server would send to a client about a shared list (Kind: invitation,
    /// accepted, declined, change, delete, exit); IDSharedList is the invitation's id.
    /// </summary>
    public class Notification
    {
        public string Kind { get; set; }
        public int IDClient { get; set; }
        public int IDListShopping { get; set; }
        public string ListName { get; set; }
        public int IDSharedList { get; set; }
    }

    /// <summary>
    /// A statistic the app posted: Kind is the route's first segment (products, users, recipes…).
    /// </summary>
    public class Statistic
    {
        public string Kind { get; set; }
        public string QrCode { get; set; }
        public string IDRecipe { get; set; }
        public object Data { get; set; }
    }

    /// <summary>
    /// The store: the seed (products, prices, ads, recipes, raffles, stores…) and, in memory, what
    /// the app writes. Routes are answered under a lock on this object.
    /// </summary>
    public class Store
    {
        private int _lastId = 1000;

        public Store()
        {
            using (var reader = new StreamReader(typeof(Store).Assembly.GetManifestResourceStream("seed.json")))
            {
                Seed = JObject.Parse(reader.ReadToEnd());
            }

            Clients = Seed["Clients"].ToObject<List<User>>();
            Lists = Seed["Lists"].ToObject<List<ListShopping>>();
            ListItems = Seed["ListItems"].ToObject<List<ListShoppingProduct>>();
            Points = Seed["Points"].ToObject<List<AccumulatedPoints>>();
            Coupons = Seed["Coupons"].ToObject<List<PromotionCoupon>>();
        }

        public JObject Seed { get; }
        public List<User> Clients { get; }
        public List<ListShopping> Lists { get; }
        public List<ListShoppingProduct> ListItems { get; }
        public List<Invitation> Invitations { get; } = new List<Invitation>();
        public List<Notification> Notifications { get; } = new List<Notification>();
        public List<CartProduct> Carts { get; } = new List<CartProduct>();
        public List<AccumulatedPoints> Points { get; }
        /// <summary>Per client, the last redemption goal whose popup was shown.</summary>
        public Dictionary<int, int> PopupGoals { get; } = new Dictionary<int, int>();
        public List<PromotionCoupon> Coupons { get; }
        public List<Avaliable> Evaluations { get; } = new List<Avaliable>();
        public List<QuestionAnswer> Answers { get; } = new List<QuestionAnswer>();
        public List<SendEmail> Emails { get; } = new List<SendEmail>();
        public List<Statistic> Statistics { get; } = new List<Statistic>();
        /// <summary>Logins counted per IDClient (0: no client stored on the device).</summary>
        public Dictionary<int, int> Logins { get; } = new Dictionary<int, int>();
        /// <summary>The ids sent by UserApi.Delete on logout: the app's local row ids, kept, not used.</summary>
        public List<int> Logouts { get; } = new List<int>();
        /// <summary>The status the app-version call answers with (500/503: the server is down).</summary>
        public int AppVersionStatus { get; set; } = 200;

        public int Count(string statisticKind) => Statistics.Count(s => s.Kind == statisticKind);

        private int Next() => ++_lastId;

        private JArray A(string name) => (JArray)Seed[name];

        private JToken Find(string name, string key, object value) => A(name).FirstOrDefault(j => string.Equals((string)j[key], Convert.ToString(value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase));

        private static bool Active(JToken j, string from, string to) => !((DateTime?)j[from] > DateTime.Now) && !((DateTime?)j[to] < DateTime.Now);

        private static int I(string s) => int.TryParse(s, out var i) ? i : throw new HttpError(400);

        private static decimal D(string s) => decimal.TryParse(s.Replace(',', '.'), NumberStyles.Number, CultureInfo.InvariantCulture, out var d) ? d : throw new HttpError(400);

        private static T Need<T>(T value, int code = 404) where T : class => value ?? throw new HttpError(code);

        private static void Check(bool ok, int code)
        {
            if (!ok)
            {
                throw new HttpError(code);
            }
        }

        private User Client(int id) => Need(Clients.FirstOrDefault(c => c.IDClient == id));

        private int Id(string id) => Client(I(id)).IDClient;

        private CartProduct CartItem(string[] a) => Id(a[0]) is var client ? Need(Carts.FirstOrDefault(c => c.IDCart == client && c.IDProduct == I(a[1]))) : null;

        private User ByEmail(string email) => string.IsNullOrWhiteSpace(email) ? null : Clients.FirstOrDefault(c => string.Equals(c.Email?.Trim(), email.Trim(), StringComparison.OrdinalIgnoreCase));

        private JToken StoreByQr(string qrCode, string matrix) => A("Stores").FirstOrDefault(s => (string)s["QRCode"] == qrCode && string.Equals((string)s["Matrix"], matrix, StringComparison.OrdinalIgnoreCase));

        private bool Member(ListShopping list, int client) => list.IDClient == client || Invitations.Any(i => i.IDListShopping == list.IDListShopping && i.IDGuest == client && i.Accepted == true);

        private ListShopping ListFor(int client, string id)
        {
            var list = Need(Lists.FirstOrDefault(l => l.IDListShopping == I(id)));
            Check(Member(list, Client(client).IDClient), 403);
            return list;
        }

        private ListShopping NewList(int client, string name, bool personal)
        {
            var list = new ListShopping { IDClient = client, IDListShopping = Next(), ListName = name, IsPersonal = personal };
            Lists.Add(list);
            return list;
        }

        private ListShoppingProduct Item(ListShopping list, int idProductList) => ListItems.FirstOrDefault(i => i.IDListShopping == list.IDListShopping && i.IDProductList == idProductList);

        private ListShoppingProduct AddItem(ListShopping list, int idProductList, int amount)
        {
            var product = Need(Find("ProductLists", "IDProductList", idProductList));
            var item = Item(list, idProductList);
            if (item == null)
            {
                item = new ListShoppingProduct { IDListShopping = list.IDListShopping, IDListShoppingProduct = Next(), IDProductList = idProductList, Product = (string)product["Description"], IDSector = (int)product["IDSector"], Sector = (string)Find("ListSectors", "IDSector", product["IDSector"])?["Sector"] };
                ListItems.Add(item);
            }

            item.Amount += amount;
            return item;
        }

        private int ForOwnItems(int client, Action<ListShoppingProduct> change, int? list = null)
        {
            var items = ListItems.Where(i => Lists.Any(l => l.IDListShopping == i.IDListShopping && l.IDClient == client && l.IDListShopping == (list ?? i.IDListShopping))).ToList();
            items.ForEach(change);
            return items.Count;
        }

        private void Notify(string kind, int client, int list, string name, int invitation = 0) => Notifications.Add(new Notification { Kind = kind, IDClient = client, IDListShopping = list, ListName = name, IDSharedList = invitation });

        private int Balance(int client) => Points.Where(p => p.IDCliente == client).Sum(p => p.EntradaSaida == "S" ? -p.QtdPontos : p.QtdPontos);

        private AccumulatedPoints Move(int client, string kind, string action, int points, JToken rescue)
        {
            var move = new AccumulatedPoints { IDPontosAcumulados = Next(), IDCliente = client, DataEouS = DateTime.Now, EntradaSaida = kind, Acao = action, QtdPontos = points, Saldo = Balance(client) + (kind == "S" ? -points : points), ResgateRef = (string)rescue?["ResgateRef"], ResgateValor = kind == "S" ? (decimal?)rescue["ResgateValor"] : null };
            Points.Add(move);
            return move;
        }

        private IEnumerable<JToken> Rescues() => A("RescueParameters").Where(p => (bool)p["IsEnabled"]);

        private bool EarnedToday(int client, string action) => Points.Any(p => p.IDCliente == client && p.EntradaSaida == "E" && p.Acao == action && p.DataEouS.Date == DateTime.Today);

        private IEnumerable<JToken> Catalog(string sector) => A("CatalogPrices").Where(c => Active(c, "StartDate", "OfferShelfValid") && (sector == null || string.Equals((string)c["CatalogSetor"], sector, StringComparison.OrdinalIgnoreCase)));

        private JObject Raffle(JToken raffle, int client, PromotionCoupon coupon = null)
        {
            var result = (JObject)raffle.DeepClone();
            var active = Active(raffle, "DataInicio", "DataFim");
            result["Status"] = active ? "Ativo" : "Concluído";
            result["IsActive"] = active;
            result["IsRaffled"] = (int)raffle["CupomSorteado"] > 0;
            result["CountCoupomsUser"] = Coupons.Count(c => c.IDPromocao == (int)raffle["IDPromocao"] && c.IDCliente == client);
            result["Cupom"] = coupon?.Cupom.ToString();
            return result;
        }

        /// <summary>The client may get a coupon now: the raffle is running and today's coupons are under MaxCuponsDia.</summary>
        private bool MayGetCoupon(JToken raffle, int client) => raffle != null && Active(raffle, "DataInicio", "DataFim") && Clients.Any(c => c.IDClient == client)
            && Coupons.Count(c => c.IDPromocao == (int)raffle["IDPromocao"] && c.IDCliente == client && c.DataCupom.Date == DateTime.Today) < (int)raffle["MaxCuponsDia"];

        private object Stat(string kind, string qrCode, string recipe, object data)
        {
            Statistics.Add(new Statistic { Kind = kind, QrCode = qrCode, IDRecipe = recipe, Data = data });
            return Count(kind);
        }

        /// <summary>
        /// Registers every route: a verb, a path under /api/ (or one starting with "/") where {} is
        /// a segment taken as an argument, and what answers it.
        /// </summary>
        public void Routes(Action<string, string, Func<string[], JObject, object>> on)
        {
            void On(string verb, string path, Func<string[], JObject, object> handle) => on(verb, path.StartsWith("/") ? path.Substring(1) : "api/" + path, handle);

            // The store, its version, its ads.
            On("GET", "lastappversioninfo/{}", (a, b) =>
            {
                Need(Find("Stores", "Matrix", a[0]));
                Check(AppVersionStatus == 200, AppVersionStatus);
                return Seed["AppVersion"];
            });
            On("GET", "evaluations/companyname/{}", (a, b) => new JObject { ["NomeFantasia"] = Need(Find("Stores", "QRCode", a[0]))["NomeFantasia"] });
            On("GET", "users/verifyqrcode/{}/{}", (a, b) => StoreByQr(a[0], a[1]) != null);
            On("GET", "users/verifyssid/{}/{}", (a, b) => Find("Stores", "QRCode", a[0])?["SSIDs"].Any(s => (string)s == a[1]) == true);
            // An SSID no store has gives an empty array.
            On("GET", "users/returnqrcodebyssid/{}", (a, b) => A("Stores").Where(s => s["SSIDs"].Any(x => (string)x == a[0])).Select(s => new JObject { ["QRCode"] = s["QRCode"] }).ToList());
            On("GET", "advertisingfooters", (a, b) => Need(A("AdFooters").FirstOrDefault(f => Active(f, "StartDate", "EndDate"))));
            On("GET", "listadvertisingoffers", (a, b) => A("AdOffers").Where(o => Active(o, "StartDate", "EndDate")).ToList());
            On("GET", "advertisingpopups", (a, b) => (string)Need(A("AdPopups").FirstOrDefault(p => Active(p, "StartDate", "EndDate")))["ImagePath"]);
            On("GET", "beacons", (a, b) => A("BeaconRules"));
            On("POST", "beacons/adbeacons/{}", (a, b) => A("BeaconRules").Where(r => b["Items"].Any(x => (string)x["IDBeacon"] == (string)r["IDBeacon"]) && Active(r, "DataInicio", "DataFim")
                && I(a[0]) >= (int)r["FaixaEtariaInicial"] && I(a[0]) <= (int)r["FaixaEtariaFinal"]).ToList());
            On("GET", "/ws/{}/json", (a, b) => a[0].Length == 8 && a[0].All(char.IsDigit) ? Find("Addresses", "cep", a[0]) ?? new JObject { ["erro"] = true } : throw new HttpError(400));
            // YouTube's video thumbnails (img.youtube.com/vi/{id}/{file}), for the video push: a blank picture.
            On("GET", "/vi/{}/{}", (a, b) => new Reply("image/png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=")));

            // Statistics: stored, and answered with how many of that kind there are.
            var kinds = new Dictionary<string, Type>
            {
                ["advertisingfooter"] = typeof(StatAdvertising), ["advertisingoffer"] = typeof(StatAdvertising), ["advertisingpopups"] = typeof(StatAdvertising),
                ["evaluations"] = typeof(StatEvaluation), ["beacon"] = typeof(StatBeacon), ["carts"] = typeof(StatCartProduct), ["catalog"] = typeof(StatCatalogPrice),
                ["catalogproduct"] = typeof(StatCatalogPriceProduct), ["catalogproductfacebook"] = typeof(StatCatalogPriceProduct), ["productitemlists"] = typeof(StatListShoppingItem),
                ["productlists"] = typeof(StatListShopping), ["products"] = typeof(StatPriceConsultation), ["productsfacebook"] = typeof(StatPriceConsultation),
                ["recipes"] = typeof(StatRecipes), ["recipesfacebook"] = typeof(StatRecipes), ["users"] = typeof(StatLogin),
            };
            foreach (var kind in kinds)
            {
                On("POST", kind.Key + "/{}/statistic", (a, b) => Stat(kind.Key, a[0], null, b.ToObject(kind.Value)));
            }

            On("POST", "recipesproduct/{}/{}/statistic", (a, b) => Stat("recipesproduct", a[0], a[1], b.ToObject<StatRecipesListProduct>()));

            // Products and prices.
            On("GET", "products/{}/{}/{}", (a, b) =>
            {
                Check(StoreByQr(a[1], a[2]) != null, 403);
                return Need(Find("Products", "Barcod", a[0]));
            });
            On("GET", "products/similar/{}/{}/{}/{}", (a, b) =>
            {
                Check(StoreByQr(a[1], a[3]) != null, 403);
                return A("Products").Where(p => (int)p["Group"] == I(a[2]) && (int)p["IDProduct"] != I(a[0])).ToList();
            });
            On("GET", "catalogprices", (a, b) => Catalog(null).ToList());
            On("GET", "catalogprices/{}", (a, b) => Catalog(a[0]).ToList());
            On("GET", "catalogprices/random/{}", (a, b) => Catalog(a[0]).OrderBy(c => Guid.NewGuid()).Take(3).ToList());
            On("GET", "grouplists", (a, b) => Catalog(null).Select(c => (string)c["CatalogSetor"]).Distinct().ToList());
            On("GET", "listsector", (a, b) => A("ListSectors"));
            On("GET", "productlists/{}", (a, b) => A("ProductLists").Where(p => (int)p["IDSector"] == I(a[0])).ToList());

            // Clients.
            On("GET", "clients/{}", (a, b) => Client(I(a[0])));
            On("POST", "clients", (a, b) =>
            {
                var user = b.ToObject<User>();
                var old = ByEmail(user.Email);
                Check(!string.IsNullOrWhiteSpace(user.Email), 400);
                // An e-mail already registered is refused, except from a Facebook sign-up, which
                // takes over that client (CreateUserViewModel inserts it without VerifyEmail).
                Check(old == null || user.FacebookID != 0, 409);
                user.ID = 0;
                user.IDClient = old?.IDClient ?? Next();
                user.Senha = user.Senha ?? old?.Senha;
                Clients.Remove(old);
                Clients.Add(user);
                return user;
            });
            On("PUT", "clients/{}", (a, b) =>
            {
                var old = Client(I(a[0]));
                var user = b.ToObject<User>();
                Check((ByEmail(user.Email) ?? old) == old, 409);
                user.ID = 0;
                user.IDClient = old.IDClient;
                Clients[Clients.IndexOf(old)] = user;
                return user;
            });
            // Any answer in 2xx means the e-mail is already registered.
            On("POST", "clients/verifyemail", (a, b) => Need(ByEmail((string)b["Email"])) != null);
            On("POST", "clients/loadclient", (a, b) =>
            {
                var user = Need(ByEmail((string)b["Email"]));
                Check(user.Senha != null && user.Senha == (string)b["Senha"], 403);
                return user;
            });
            On("POST", "clients/password", (a, b) => new Reply(200, "text/plain", Need(ByEmail((string)b["Email"])).Senha ?? "null"));
            On("POST", "clients/sendemail", (a, b) =>
            {
                var email = b.ToObject<SendEmail>();
                Emails.Add(email);
                return !string.IsNullOrWhiteSpace(email.email);
            });
            On("DELETE", "users/{}", (a, b) =>
            {
                Logouts.Add(I(a[0]));
                return true;
            });
            On("GET", "clients/sumlogin/{}", (a, b) =>
            {
                var id = I(a[0]) == 0 ? 0 : Id(a[0]);
                Logins[id] = Logins.TryGetValue(id, out var n) ? n + 1 : 1;
                return Logins[id];
            });
            On("GET", "clients/verifyevaluation/{}", (a, b) =>
            {
                var id = Id(a[0]);
                return Evaluations.Any(e => e.IDUser == id) ? "" : (string)Seed["EvaluationPopup"];
            });
            On("POST", "evaluations", (a, b) =>
            {
                var evaluation = b.ToObject<Avaliable>();
                evaluation.IDEvaluation = Next();
                Evaluations.Add(evaluation);
                return evaluation;
            });
            On("POST", "question/answer", (a, b) =>
            {
                var answer = b.ToObject<QuestionAnswer>();
                Check(answer.RespostaAouB == "A" || answer.RespostaAouB == "B", 400);
                answer.IDPesquisasRespostas = Next();
                Answers.Add(answer);
                return true;
            });

            // Carts: one per client, IDCart = IDClient; products by Product.IDProduct.
            On("GET", "carts/{}", (a, b) => Id(a[0]) is var client ? Carts.Where(c => c.IDCart == client).ToList() : null);
            On("POST", "carts/{}/{}/{}/{}/{}", (a, b) =>
            {
                var client = Id(a[0]);
                var product = Need(Find("Products", "IDProduct", I(a[1])));
                var amount = (int)D(a[2]);
                Check(amount > 0, 400);
                var item = Carts.FirstOrDefault(c => c.IDCart == client && c.IDProduct == I(a[1]));
                if (item == null)
                {
                    item = new CartProduct { IDCartProduct = Next(), IDCart = client, IDProduct = I(a[1]), Barcod = (string)product["Barcod"], Product = (string)product["ProductName"], NetWeight = (decimal)product["NetWeight"] };
                    Carts.Add(item);
                }

                item.Amount += amount;
                item.ValueUnitary = D(a[3]);
                item.SaveMoneyKG = D(a[4]);
                return item;
            });
            On("PUT", "carts/change/{}/{}/{}/{}", (a, b) =>
            {
                var item = CartItem(a);
                Check(I(a[2]) > 0, 400);
                item.Amount = I(a[2]);
                item.ValueUnitary = D(a[3]);
                return item;
            });
            On("DELETE", "carts/{}/{}", (a, b) =>
            {
                var item = CartItem(a);
                Carts.Remove(item);
                return item;
            });
            On("DELETE", "carts/{}", (a, b) => Id(a[0]) is var client ? Carts.RemoveAll(c => c.IDCart == client) : 0);

            // Shopping lists: items by ProductList.IDProductList; the owner and the guests who
            // accepted an invitation share a list.
            On("GET", "listshoppings/all/{}", (a, b) => Id(a[0]) is var client ? Lists.Where(l => Member(l, client)).ToList() : null);
            On("GET", "listshoppings/{}/{}", (a, b) =>
            {
                var list = ListFor(I(a[0]), a[1]);
                return ListItems.Where(i => i.IDListShopping == list.IDListShopping).ToList();
            });
            On("POST", "listshoppings/newlist", (a, b) =>
            {
                var client = Id((string)b["IDClient"]);
                var name = ((string)b["Nome"])?.Trim();
                Check(!string.IsNullOrEmpty(name), 400);
                Check(!Lists.Any(l => l.IDClient == client && string.Equals(l.ListName, name, StringComparison.OrdinalIgnoreCase)), 409);
                return NewList(client, name, false);
            });
            On("POST", "listshoppings/{}/{}/{}/{}", (a, b) => AddItem(ListFor(I(a[0]), a[3]), I(a[1]), (int)D(a[2])));
            On("PUT", "listshoppings/change/{}/{}/{}/{}/{}", (a, b) =>
            {
                var item = Need(Item(ListFor(I(a[0]), a[4]), I(a[1])));
                item.Amount = I(a[2]);
                item.MarkBuy = bool.Parse(a[3]);
                return item;
            });
            // Deselect-all sends no list id: every list the client owns is changed.
            On("PUT", "listshoppings/deselectall", (a, b) => ForOwnItems(Id((string)b["IDClient"]), i => i.MarkBuy = false));
            On("PUT", "listshoppings/zeroamounts", (a, b) => ForOwnItems(Id((string)b["IDClient"]), i => i.Amount = 0, (int?)b["IDListShopping"]));
            On("DELETE", "listshoppings/{}/{}", (a, b) =>
            {
                var list = ListFor(I(a[0]), a[1]);
                Check(list.IDClient == I(a[0]), 403);
                Lists.Remove(list);
                ListItems.RemoveAll(i => i.IDListShopping == list.IDListShopping);
                return list;
            });
            On("DELETE", "listshoppings/{}/{}/{}", (a, b) =>
            {
                var item = Need(Item(ListFor(I(a[0]), a[2]), I(a[1])));
                ListItems.Remove(item);
                return item;
            });
            On("POST", "listshoppings/sharedlist/newinviatation", (a, b) =>
            {
                var list = Need(Lists.FirstOrDefault(l => l.IDListShopping == (int)b["IDListShopping"]));
                Check(list.IDClient == (int)b["IDClient"] && list.IsPersonal != true, 403);
                var guest = Id((string)b["IDClientConvidado"]);
                Check(guest != list.IDClient && !Invitations.Any(i => i.IDListShopping == list.IDListShopping && i.IDGuest == guest && i.Accepted != false), 409);
                var invitation = new Invitation { ID = Next(), IDListShopping = list.IDListShopping, IDClient = list.IDClient, IDGuest = guest };
                Invitations.Add(invitation);
                Notify("invitation", guest, list.IDListShopping, list.ListName, invitation.ID);
                return list;
            });
            On("POST", "listshoppings/sharedlist/inviatationanswer", (a, b) =>
            {
                var invitation = Need(Invitations.FirstOrDefault(i => i.ID == (int)b["IDNotificacacaoConvite"]));
                var list = Need(Lists.FirstOrDefault(l => l.IDListShopping == invitation.IDListShopping));
                Check(invitation.Accepted == null, 409);
                invitation.Accepted = (bool)b["Retorno"];
                Notify(invitation.Accepted == true ? "accepted" : "declined", invitation.IDClient, list.IDListShopping, list.ListName, invitation.ID);
                return invitation;
            });
            On("POST", "listshoppings/sharedlist/notifychangelistshopping", (a, b) =>
            {
                var client = Id((string)b["idClient"]);
                foreach (var list in Lists.Where(l => Member(l, client)).ToList())
                {
                    foreach (var other in Invitations.Where(i => i.IDListShopping == list.IDListShopping && i.Accepted == true).Select(i => i.IDGuest).Append(list.IDClient).Where(m => m != client).ToList())
                    {
                        Notify("change", other, list.IDListShopping, list.ListName);
                    }
                }

                return true;
            });
            On("POST", "listshoppings/sharedlist/notifydeletelistshopping", (a, b) =>
            {
                var id = (int)b["IDListShopping"];
                foreach (var invitation in Invitations.Where(i => i.IDListShopping == id && i.Accepted == true).ToList())
                {
                    Notify("delete", invitation.IDGuest, id, (string)b["NameList"]);
                }

                return Invitations.RemoveAll(i => i.IDListShopping == id);
            });
            On("POST", "listshoppings/sharedlist/notifyexitlistshopping", (a, b) =>
            {
                var invitation = Need(Invitations.FirstOrDefault(i => i.IDListShopping == (int)b["IDListShopping"] && i.IDGuest == (int)b["IDClient"] && i.Accepted == true));
                Invitations.Remove(invitation);
                Notify("exit", invitation.IDClient, invitation.IDListShopping, (string)b["NameList"]);
                return true;
            });

            // Recipes; adding one puts its ingredients on a list (without a list id: the client's
            // first list, or a new personal one).
            On("GET", "recipes", (a, b) => A("Recipes"));
            On("GET", "recipes/{}", (a, b) => Need(Find("Recipes", "IDRecipe", I(a[0]))));
            Func<string, ListShopping, object> addRecipe = (id, list) => Need(Find("Recipes", "IDRecipe", I(id)))["ListRecipesIngredients"].Select(i => AddItem(list, (int)i["IDProductList"], (int)i["Amount"])).ToList();
            On("POST", "recipes/{}/{}", (a, b) =>
            {
                var client = Id(a[0]);
                Need(Find("Recipes", "IDRecipe", I(a[1])));
                return addRecipe(a[1], Lists.FirstOrDefault(l => l.IDClient == client) ?? NewList(client, "Minha lista", true));
            });
            On("POST", "recipes/{}/{}/{}", (a, b) => addRecipe(a[1], ListFor(I(a[0]), a[2])));

            // Points. verifyday answers true while the action can still earn points today;
            // subpoints gets the balance left after the redemption.
            On("GET", "getallparametersrescue", (a, b) => Rescues().ToList());
            On("GET", "mypoints/verifyday/{}/{}", (a, b) => Seed["PointsRules"][a[1]] != null && !EarnedToday(Id(a[0]), a[1]));
            On("GET", "mypoints/sumpoints/{}/{}", (a, b) =>
            {
                var client = Id(a[0]);
                var points = (int?)Seed["PointsRules"][a[1]] ?? throw new HttpError(404);
                Check(!EarnedToday(client, a[1]), 409);
                return Move(client, "E", a[1], points, Rescues().FirstOrDefault());
            });
            On("GET", "accumulatedpoints/{}", (a, b) => Need(Points.LastOrDefault(p => p.IDCliente == Id(a[0]))));
            On("GET", "allaccumulatedpoints/{}", (a, b) => Id(a[0]) is var client ? Points.Where(p => p.IDCliente == client).ToList() : null);
            On("GET", "pointsbalance/{}", (a, b) =>
            {
                var client = Id(a[0]);
                var shown = PopupGoals.TryGetValue(client, out var goal);
                return new PointsBalance { IDPontosSaldos = client, IDCliente = client, Saldo = Balance(client), UltimaMetaResgatePopUp = shown ? goal : (int?)null, StatusUltimaMetaResgatePopUp = shown };
            });
            On("POST", "mypoints/subpoints", (a, b) =>
            {
                var client = Id((string)b["IDClient"]);
                var rescue = Need(Rescues().FirstOrDefault(r => (int)r["IDPontosParametrosResgate"] == (int)b["IDPontosParametrosResgate"]));
                int left = (int)b["Sub"], balance = Balance(client);
                Check(left >= 0 && balance - left >= (int)rescue["PontosAcumulados"], 409);
                var move = Move(client, "S", "Resgate", balance - left, rescue);
                move.DataResgate = (DateTime)b["DateDischarge"];
                return move;
            });
            // Answers a goal's popup image once, when the balance first reaches it.
            On("GET", "pointsbalanceupdatepopupstatus/{}/{}", (a, b) =>
            {
                var client = Id(a[0]);
                var goal = Rescues().Where(r => (int)r["PontosAcumulados"] <= I(a[1])).OrderBy(r => (int)r["PontosAcumulados"]).LastOrDefault();
                var reached = goal == null ? 0 : (int)goal["PontosAcumulados"];
                var newGoal = reached > (PopupGoals.TryGetValue(client, out var last) ? last : 0);
                PopupGoals[client] = reached;
                return newGoal ? (string)goal["ImagemPopup"] : "";
            });
            On("POST", "pointserp/{}", (a, b) =>
            {
                Client(I(a[0]));
                return (decimal?)Find("PointsERP", "CPFCNPJ", new string(((string)b["CPFCNPJ"] ?? "").Where(char.IsDigit).ToArray()))?["Points"] ?? 0m;
            });

            // Raffles.
            On("GET", "promotionraffled/{}", (a, b) => Id(a[0]) is var client ? A("Raffles").Select(r => Raffle(r, client)).ToList() : null);
            On("GET", "promotionraffled/couponsactive/{}/{}", (a, b) => Id(a[0]) is var client ? Coupons.Where(c => c.IDCliente == client && c.IDPromocao == I(a[1])).ToList() : null);
            On("GET", "promotionraffledexist/{}", (a, b) => Find("Raffles", "QRCode", a[0]) != null);
            On("GET", "promotionraffledstatus/{}", (a, b) => Find("Raffles", "QRCode", a[0]) is JToken r && Active(r, "DataInicio", "DataFim"));
            On("GET", "promotioncoupomcount/{}", (a, b) => (int)Need(Find("Raffles", "QRCode", a[0]))["MaxCuponsDia"]);
            On("GET", "promotioncoupomsecurity/{}/{}", (a, b) => MayGetCoupon(Find("Raffles", "QRCode", a[0]), I(a[1])));
            On("GET", "promotioncoupom/{}/{}", (a, b) =>
            {
                var raffle = Need(Find("Raffles", "QRCode", a[0]));
                Check(MayGetCoupon(raffle, I(a[1])), 409);
                var id = (int)raffle["IDPromocao"];
                var coupon = new PromotionCoupon { IDPromocaoCupom = Next(), IDPromocao = id, DataCupom = DateTime.Now, IDCliente = I(a[1]), Cupom = Coupons.Where(c => c.IDPromocao == id).Select(c => c.Cupom).DefaultIfEmpty().Max() + 1 };
                Coupons.Add(coupon);
                return coupon.IDPromocaoCupom;
            });
            On("GET", "getpromotion/{}/{}", (a, b) =>
            {
                var coupon = Need(Coupons.FirstOrDefault(c => c.IDPromocaoCupom == I(a[1]) && c.IDCliente == Id(a[0])));
                return Raffle(Find("Raffles", "IDPromocao", coupon.IDPromocao), coupon.IDCliente, coupon);
            });
            On("GET", "getpromotionwinner/{}", (a, b) => Raffle(Need(A("Raffles").FirstOrDefault(r => (int)r["IDPromocao"] == I(a[0]) && (int)r["CupomSorteado"] > 0)), 0));
        }
    }
}
