/*
 * Calls the server's loyalty-points endpoints for a client. They check and add daily points, read
 * accumulated points, balance and rescue parameters, subtract points and update a balance pop-up
 * status. Each method appends a fixed path to the caller's url, which must be absolute and end
 * with '/'. All calls share the one HttpClient made in the constructor and catch every exception.
 * Bool calls then return false, single objects and lists return null, and the pop-up call returns
 * an empty string. Callers must therefore null-check the object and list results.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net.Http.Headers;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints
{
    public class MyPointsApi :  IMyPointsApi
    {
        /// <summary>
        /// Per-instance client asking for JSON. Bodies over 10,000,000 bytes make the request
        /// throw, and each method catches that.
        /// </summary>
        private readonly HttpClient _client;

        public MyPointsApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// GETs "mypoints/verifyday/{IDClient}/{Acao}" with Acao inserted unchanged. A false result
        /// means either the server said false or the call failed.
        /// </summary>
        public async Task<bool> VerifyDayPointAccumulated(string url, int IDClient, string Acao)
        {
            bool retorno = false;
            try
            {
                var requestUri = string.Format("mypoints/verifyday/{0}/{1}", IDClient, Acao);

                var uri = new Uri(url + requestUri);

                var response = await _client.GetAsync(uri);

                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }

                // Convert.ToBoolean accepts only "true" or "false" text, in any case. A quoted
                // JSON string such as "\"true\"" or any other body throws, and the catch returns
                // false.
                retorno = Convert.ToBoolean(await response.Content.ReadAsStringAsync());
                return retorno;
            }
            catch (Exception)
            {
                return retorno;
            }
        }

        /// <summary>
        /// Adds points through a GET to "mypoints/sumpoints/{IDClient}/{Acao}". The result depends
        /// only on the status code, and the body is read but ignored.
        /// </summary>
        public async Task<bool> SumPoints(string url, int IDClient, string Acao)
        {
            bool retorno = false;
            try
            {
                var requestUri = string.Format("mypoints/sumpoints/{0}/{1}", IDClient, Acao);

                var uri = new Uri(url + requestUri);

                var response =  await _client.GetAsync(uri);

                if (!response.IsSuccessStatusCode)
                {
                    return false;
                }
                
                await response.Content.ReadAsStringAsync();
                return true;

            }
            catch (Exception)
            {
                return retorno;
            }
        }

        /// <summary>
        /// GETs "accumulatedpoints/{IDClient}". It returns null rather than an empty object when
        /// the status is not a success or anything throws.
        /// </summary>
        public async Task<AccumulatedPoints> GetAccumulatedPoints(string url, int IDClient)
        {
            AccumulatedPoints accumulatedPoints = null;
            try
            {
                var uri = new Uri(url + string.Format("accumulatedpoints/{0}", IDClient));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    accumulatedPoints = new AccumulatedPoints();
                    accumulatedPoints =
                        JsonConvert.DeserializeObject<AccumulatedPoints>(
                            await response.Content.ReadAsStringAsync());
                }

                return accumulatedPoints;
            }
            catch (Exception)
            {
                return accumulatedPoints;
            }
        }

        /// <summary>
        /// Same pattern for "pointsbalance/{IDClient}": null on any failure.
        /// </summary>
        public async Task<PointsBalance> GetPointsBalance(string url, int IDClient)
        {
            PointsBalance pointsBalance = null;
            try
            {
                var uri = new Uri(url + string.Format("pointsbalance/{0}", IDClient));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    pointsBalance = new PointsBalance();
                    pointsBalance =
                        JsonConvert.DeserializeObject<PointsBalance>(
                            await response.Content.ReadAsStringAsync());
                }

                return pointsBalance;
            }
            catch (Exception)
            {
                return pointsBalance;
            }
        }

        /// <summary>
        /// Takes no client id, so the path is just url + "getallparametersrescue". It returns null
        /// on failure, not an empty list.
        /// </summary>
        public async Task<List<ParametersRecuePoints>> GetAllParametersRescuePoints(string url)
        {
            List<ParametersRecuePoints> parametersRescuePoints = null;
            try
            {
                var uri = new Uri(url + "getallparametersrescue");

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    parametersRescuePoints = new List<ParametersRecuePoints>();
                    parametersRescuePoints =
                        JsonConvert.DeserializeObject<List<ParametersRecuePoints>>(
                            await response.Content.ReadAsStringAsync());
                }

                return parametersRescuePoints;
            }
            catch (Exception)
            {
                return parametersRescuePoints;
            }
        }

        /// <summary>
        /// GETs "allaccumulatedpoints/{IDClient}". It returns null on failure, and an empty list
        /// only if the server sends [].
        /// </summary>
        public async Task<List<AccumulatedPoints>> GetAllAccumulatedPoints(string url, int IDClient)
        {
            List<AccumulatedPoints> allAccumulatedPoints = null;
            try
            {
                var uri = new Uri(url + string.Format("allaccumulatedpoints/{0}", IDClient));

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    allAccumulatedPoints = new List<AccumulatedPoints>();
                    allAccumulatedPoints =
                        JsonConvert.DeserializeObject<List<AccumulatedPoints>>(
                            await response.Content.ReadAsStringAsync());
                }

                return allAccumulatedPoints;
            }
            catch (Exception)
            {
                return allAccumulatedPoints;
            }
        }


        /// <summary>
        /// Packs the arguments into Parameters and posts them as JSON to "mypoints/subpoints". The
        /// result is true only for a success status.
        /// </summary>
        public async Task<bool> SubPoints(string url, int IDClient, int IDPontosParametrosResgate, int Sub, DateTime DateDischarge)
        {
            bool retorno = false;

            try
            {

                var param = new Parameters {IDClient = IDClient, IDPontosParametrosResgate = IDPontosParametrosResgate, Sub = Sub, DateDischarge = DateDischarge};

                const string requestUri = "mypoints/subpoints";

                var json = JsonConvert.SerializeObject(param);

                using (var stringContent = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    var uri = new Uri(url + requestUri);

                    var response = await _client.PostAsync(uri, stringContent);

                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }

                    return true;
                }

            }
            catch (Exception)
            {
                return retorno;
            }
        }

        /// <summary>
        /// GETs "pointsbalanceupdatepopupstatus/{IDClient}/{Valor}". The body must be a JSON string
        /// literal: "\"done\"" yields done. A bare word throws and yields the empty string, as does
        /// a non-success status; a JSON null body yields null.
        /// </summary>
        public async Task<string> UpdatePointsBalancePopUp(string url, int IDClient, int Valor)
        {
            var status = string.Empty;
            try
            {
                string requestUri = string.Format("pointsbalanceupdatepopupstatus/{0}/{1}", IDClient, Valor);

                var uri = new Uri(url + requestUri);

                var response = await _client.GetAsync(uri);

                if (!response.IsSuccessStatusCode)
                {
                    return status;
                }

                var retorno = await response.Content.ReadAsStringAsync();

                status = JsonConvert.DeserializeObject<string>(retorno);

                return status;

            }
            catch (Exception)
            {
                return status;
            }
        }
    }

    /// <summary>
    /// Request body for SubPoints. Newtonsoft writes these property names as the JSON keys and, by
    /// default, writes DateDischarge in ISO 8601 form.
    /// </summary>
    public class Parameters
    {
        public int IDClient { get; set; }
        public int IDPontosParametrosResgate { get; set; }
        public int Sub { get; set; }
        public DateTime DateDischarge { get; set; }
    }
}
