/*
 * Talks to the evaluations endpoints. GetNameStore looks up a store's display name for a QR code,
 * SetAvaliable posts a customer evaluation, and SendAvaliableStatistic posts a usage record. All
 * three use the same JSON-accepting HttpClient created in the constructor and catch every
 * exception, reporting failure as null, -1 or false respectively.
 */
using Newtonsoft.Json.Linq;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Avaliable
{
    public class AvaliableApi : IAvaliableApi
    {


        private HttpClient client;

        public AvaliableApi()
        {
            client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }
        public async Task<string> GetNameStore(string url, string qrCode)
        {
            // Stays null when the status is not 2xx, when the field is absent, or when anything
            // throws.
            string name = null;
            try
            {
                // For qrCode Q1 the path is evaluations/companyname/Q1, which is appended to url.
                var cam = string.Format("evaluations/companyname/{0}", qrCode);

                var uri = new Uri(url + cam);
                var response = await client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    // The body must be a JSON object; an array or a plain string makes
                    // JObject.Parse throw, and the method returns null.
                    var result = JObject.Parse(await response.Content.ReadAsStringAsync());
                    // Only the NomeFantasia property is read, and a missing property converts to
                    // null.
                    name = (string)result["NomeFantasia"];
                }

                return name;
            }
            catch (Exception)
            {
                return name;
            }

        }

        /// <summary>
        /// Returns the evaluation's IDUser converted to int when the POST succeeds. It returns -1
        /// on a non-2xx status or on any exception, including a failed conversion of IDUser.
        /// </summary>
        public async Task<int> SetAvaliable(string url, Model.Avaliable avaliable)
        {
            try
            {
               var serializavalue= Newtonsoft.Json.JsonConvert.SerializeObject(avaliable);
               using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
               {
                   var uri = new Uri(url + "evaluations");
                   var response = await client.PostAsync(uri, content);
                   if (!response.IsSuccessStatusCode)
                   {
                       return -1;
                   }
                   return System.Convert.ToInt32(avaliable.IDUser);
               }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        public async Task<bool> SendAvaliableStatistic(string url, string qrCode, StatEvaluation evaluation)
        {
            try 
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(evaluation);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {
                    // Posts the serialized evaluation statistic to url +
                    // evaluations/{qrCode}/statistic; the result is true only for a 2xx status.
                    var urlapi = "evaluations/" + qrCode + "/statistic";
                    var uri = new Uri(url + urlapi);
                    var response = await client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
