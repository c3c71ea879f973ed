/*
 * Queries beacon rules and reports beacon statistics over HTTP. GetAdBeacon posts a list of beacon
 * rules together with an age and receives the matching rules back, GetAllRules downloads every
 * rule, and SendBeaconStatistic records a usage event for a QR code. All three share one
 * HttpClient that requests JSON and buffers up to 10,000,000 bytes, and each swallows exceptions,
 * answering with an empty list or false.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Beacon
{
    public class BeaconApi : IBeaconApi
    {
        private HttpClient _client;

        public BeaconApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<BeaconRules>> GetAdBeacon(string url, List<BeaconRules> uids, int age)
        {
            // Returned unchanged when the server fails or anything throws, so callers get an empty
            // sequence and never an exception.
            var lstbeaconrules = new List<BeaconRules>();
            try
            {
                 // The whole uids list becomes the request body; for age 30 it is posted to url +
                 // beacons/adbeacons/30/, trailing slash included.
                 var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(uids);
                 var content = new StringContent(serializavalue, Encoding.UTF8, "application/json");

                // The client has no BaseAddress, so url must be absolute here; a relative string
                // makes PostAsync throw, and the empty list is returned.
                var response = await _client.PostAsync(url + string.Format("beacons/adbeacons/{0}/", age), content);
                if (response.IsSuccessStatusCode)
                {
                    // The reply must be a JSON array of BeaconRules; anything else throws and is
                    // caught.
                    lstbeaconrules = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BeaconRules>>(await response.Content.ReadAsStringAsync());
                }
                return lstbeaconrules;
            }
            catch (Exception)
            {
                return lstbeaconrules;
            }
        }

        public async Task<IEnumerable<BeaconRules>> GetAllRules(string url)
        {
            var lstbeaconrules = new List<BeaconRules>();
            try
            {
                // Fetches every rule from url + beacons, with no filtering by age or beacon.
                Uri uri = new Uri(url + "beacons");
                var response = await _client.GetAsync(uri);
                if (response.IsSuccessStatusCode)
                {
                    lstbeaconrules = new List<BeaconRules>();
                    lstbeaconrules = Newtonsoft.Json.JsonConvert.DeserializeObject<List<BeaconRules>>(await response.Content.ReadAsStringAsync());
                }
                return lstbeaconrules;
            }
            catch (Exception)
            {
                return lstbeaconrules;
            }
        }

        public async Task<bool> SendBeaconStatistic(string url, string qrCode, StatBeacon beaconstat)
        {
            try
            {
                var serializavalue = Newtonsoft.Json.JsonConvert.SerializeObject(beaconstat);
                using (var content = new StringContent(serializavalue, Encoding.UTF8, "application/json"))
                {                    
                    // qrCode is placed in the path, giving url + beacon/{qrCode}/statistic, and
                    // the serialized StatBeacon is the body.
                    var urlapi ="beacon/" + qrCode + "/statistic";                    
                    var uri = new Uri(url+urlapi);
                    var response = await _client.PostAsync(uri,content);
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
