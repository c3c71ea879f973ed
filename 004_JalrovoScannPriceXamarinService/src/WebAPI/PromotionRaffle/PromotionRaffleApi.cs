/*
 * Client for the promotion raffle endpoints: it lists raffled promotions and active coupons,
 * checks QR codes and promotion status, counts and generates coupons, and fetches a promotion or
 * its winner. Every method appends a path to a base url that must end in a slash and issues a GET
 * on the one HttpClient made in the constructor. On a non-2xx status or any exception it returns a
 * preset default: an empty list, false, 0 or null.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.PromotionRaffle
{
    public class PromotionRaffleApi : IPromotionRaffleApi
    {

        private HttpClient _client;

        public PromotionRaffleApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Returns the client's raffled promotions. A body holding the JSON literal null makes
        /// Newtonsoft return null, so a 2xx response can still give a null list instead of an empty
        /// one.
        /// </summary>
        public async Task<IEnumerable<Model.PromotionRaffle>> GetAllRaffledPromotions(string url, int IDClient)
        {
            List<Model.PromotionRaffle> result = new List<Model.PromotionRaffle>();


            try
            {
                var actionUrl = "promotionraffled/" + IDClient;
                var uri = new Uri(url + actionUrl);

                var response = await _client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    result = new List<Model.PromotionRaffle>();
                    var responseTxt = await response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<List<Model.PromotionRaffle>>(responseTxt);
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        public async Task<IEnumerable<PromotionCoupon>> GetActiveCoupons(string url, int IDClient,int IDPromocao)
        {
            List<PromotionCoupon> result = new List<PromotionCoupon>();

            try
            {
                // The path is promotionraffled/couponsactive/{IDClient}/{IDPromocao}; client 7 and
                // promotion 3 give "promotionraffled/couponsactive/7/3".
                var actionUrl = string.Format("promotionraffled/couponsactive/{0}/{1}", IDClient, IDPromocao);
                var uri = new Uri(url + actionUrl);

                var response = await _client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    result = new List<PromotionCoupon>();
                    var responseTxt = await response.Content.ReadAsStringAsync();
                    result = JsonConvert.DeserializeObject<List<PromotionCoupon>>(responseTxt);
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Returns true only when the service answers 2xx with a body that Convert.ToBoolean reads
        /// as true, such as "true" or "True". A body with the word wrapped in JSON quotes fails to
        /// parse, lands in the catch and gives false.
        /// </summary>
        public async Task<bool> SecurityQrCode(string url, string qrCode)
        {
            var result = false;
            try
            {
                var urlParam = url + "promotionraffledexist/" + qrCode;

                var uri = new Uri(urlParam);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = Convert.ToBoolean(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Handles the boolean the same way as SecurityQrCode, against
        /// promotionraffledstatus/{qrCode}.
        /// </summary>
        public async Task<bool> SecurityPromotionStatus(string url, string qrCode)
        {
            var result = false;
            try
            {
                var urlParam = url + "promotionraffledstatus/" + qrCode;

                var uri = new Uri(urlParam);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = Convert.ToBoolean(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// The body is parsed with Convert.ToInt32 in the current culture: "12" gives 12, while an
        /// empty or non-numeric body throws and the catch returns 0, the same value as a failed
        /// request.
        /// </summary>
        public async Task<int> GetMaxCoupoms(string url, string qrCode)
        {
            int result = 0;

            try
            {
                var url_string = url + "promotioncoupomcount/" + qrCode;
                var uri = new Uri(url_string );

                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = Convert.ToInt32(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }
        }

        /// <summary>
        /// Returns the promotion for a client and coupon id, or null on a non-2xx status, an
        /// exception or a body holding the JSON literal null.
        /// </summary>
        public async Task<Model.PromotionRaffle> GetPromotion(string url, int IDClient, int idCoupom)
        {

            Model.PromotionRaffle result = null;

            try
            {
                var url_param = (url + string.Format("getpromotion/{0}/{1}", IDClient, idCoupom));

                var uri = new Uri(url_param);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<Model.PromotionRaffle>(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }

        }

        /// <summary>
        /// Returns the winning record for a promotion as a PromotionRaffle, or null when the
        /// request fails or the body is the JSON literal null.
        /// </summary>
        public async Task<Model.PromotionRaffle> GetPromotionWinner(string url,  int IDPromocao)
        {

            Model.PromotionRaffle result = null;

            try
            {
                var url_param = (url + string.Format("getpromotionwinner/{0}", IDPromocao));

                var uri = new Uri(url_param);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<Model.PromotionRaffle>(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }

        }

        /// <summary>
        /// Checks a QR code against a client through promotioncoupomsecurity/{qrCode}/{IDClient},
        /// parsing true or false the same way as SecurityQrCode.
        /// </summary>
        public async Task<bool> SecurityQrCodeCoupomClient(string url, string qrCode, int IDClient)
        {

            var result = false;

            try
            {
                var url_string = url + string.Format("promotioncoupomsecurity/{0}/{1}", qrCode, IDClient);

                var uri = new Uri(url_string);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = Convert.ToBoolean(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }

        }

        /// <summary>
        /// Asks the service for a new coupon with a GET and returns the integer in the body. A
        /// failed call and an unparsable answer both give 0, so neither can be told apart from a
        /// coupon numbered 0.
        /// </summary>
        public async Task<int> GenerateCoupom(string url, string qrCode, int IDClient)
        {
            var result = 0;

            try
            {
                var url_string = url + string.Format("promotioncoupom/{0}/{1}", qrCode, IDClient);

                var uri = new Uri(url_string);
                var response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = Convert.ToInt32(await response.Content.ReadAsStringAsync());

                }

                return result;
            }
            catch (Exception)
            {
                return result;
            }

        }

    }
}
