/*
 * Client for the user account endpoints: it deletes, fetches, logs in, recovers a password, sends
 * email, registers and updates users, checks QR codes, SSIDs and email, records logins and reads
 * an evaluation answer. Each method appends a path to a base url and uses the one HttpClient made
 * in the constructor. Most swallow exceptions into a default (false, null, -1 or a blank User).
 * GetQRCodeBySSID, SumLogin and VerifyEvaluation rethrow, so their callers must handle network and
 * parse errors.
 */
using Jalrovo.ScannPriceXamarin.Service.WebAPI.User;
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using System.Text;
using Newtonsoft.Json.Linq;
using System.Net.Http.Headers;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.User
{
    public class UserApi : IUserApi, IWebAPI<Model.User>
    {
        HttpClient client;
        public UserApi()
        {
            client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            client.DefaultRequestHeaders.Accept.Clear();
            client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        /// <summary>
        /// Sends DELETE to Users/{id}; true means a 2xx status, and false means any other status or
        /// an exception.
        /// </summary>
        public async Task<bool> Delete(string url, int id)
        {
            try
            {
                var uri = new Uri(url + "Users/" + id);
                var response = await client.DeleteAsync(uri);
                return response.IsSuccessStatusCode;
            }
            catch (Exception)
            {

                return false;
            }

        }

        /// <summary>
        /// Starts with a new, empty User, so a failed request returns that blank object instead of
        /// null; only its contents show that the fetch failed.
        /// </summary>
        public async Task<Model.User> Get(string url, int id)
        {
            Model.User result = new Model.User();

            try
            {
                var uri = new Uri(url + string.Format("clients/{0}", id));
                var ret = await client.GetAsync(uri);
                if (ret.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<Model.User>(await ret.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {

                return result;
            }
        }

        public Task<IEnumerable<Model.User>> GetAll(string url)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Posts the email and password inside a User object to clients/loadclient. Null means the
        /// login failed or errored; otherwise the User sent back by the service is returned.
        /// </summary>
        public async Task<Model.User> LoadUser(string url, string email, string senha)
        {
            Model.User result = null;

            try
            {
                var uri = new Uri(url + "clients/loadclient");
                var json = JsonConvert.SerializeObject(new Model.User { Email = email, Senha = senha });
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var ret = await client.PostAsync(uri, content);
                    if (ret.IsSuccessStatusCode)
                    {
                        result = new Model.User();
                        result = JsonConvert.DeserializeObject<Model.User>(await ret.Content.ReadAsStringAsync());
                    }

                    return result;
                }
            }
            catch (Exception)
            {

                return result;
            }
        }

        /// <summary>
        /// Posts only the email to clients/password and returns the raw body text unparsed, so a
        /// JSON string body keeps its surrounding quotes; the result is null on failure.
        /// </summary>
        public async Task<String> GetPassword(string url, string email)
        {
            String result = null;

            try
            {
                var uri = new Uri(url + "clients/password");
                var json = JsonConvert.SerializeObject(new Model.User { Email = email });

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var ret = await client.PostAsync(uri, content);
                    if (ret.IsSuccessStatusCode)
                    {
                        result = await ret.Content.ReadAsStringAsync();
                    }

                    return result;
                }
            }
            catch (Exception)
            {

                return result;
            }
        }

        /// <summary>
        /// Posts the SendEmail record to clients/sendemail and reads the body as a boolean literal;
        /// any body other than true or false lands in the catch and gives false.
        /// </summary>
        public async Task<Boolean> SendEmail(string url, SendEmail email)
        {
            Boolean result = false;

            try
            {
                var uri = new Uri(url + "clients/sendemail");
                var json = JsonConvert.SerializeObject(email);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var ret = await client.PostAsync(uri, content);
                    if (ret.IsSuccessStatusCode)
                    {
                        result = Convert.ToBoolean(await ret.Content.ReadAsStringAsync());                        
                    }

                    return result;
                }
            }
            catch (Exception)
            {

                return result;
            }
        }

        /// <summary>
        /// Posts the new user to Clients and returns the IDClient from the User that the service
        /// sends back; -1 marks a non-2xx status or an exception. A 2xx body holding the JSON
        /// literal null makes userResult null, so reading IDClient throws and the catch also
        /// returns -1.
        /// </summary>
        public async Task<int> Insert(string url, Model.User user)
        {
            try
            {
                var json = JsonConvert.SerializeObject(user);
                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var response = await client.PostAsync(url + "Clients", content);
                    if (response.IsSuccessStatusCode)
                    {
                        var readerResponse = await response.Content.ReadAsStringAsync();
                        var userResult = JsonConvert.DeserializeObject<Model.User>(readerResponse);
                        return userResult.IDClient;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
            catch (Exception)
            {
                return -1;
            }
        }

        /// <summary>
        /// The QR code and database key go into the path as
        /// Users/verifyqrcode/{qrCode}/{dataBaseMatrix}. The body is read as a JSON boolean, and
        /// false covers both a rejection and any failure.
        /// </summary>
        public async Task<bool> VerifyQrCode(string url, string qrCode, string dataBaseMatrix)
        {
            try
            {
                bool result = false;
                var url_aux = (url + "Users/verifyqrcode/" + qrCode + "/" + dataBaseMatrix);
                var uri = new Uri(url_aux);
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Sends PUT to Clients/{IDClient}, taking the id from the user itself, so IDClient must be
        /// set; the address goes to PutAsync as a string, not a Uri.
        /// </summary>
        public async Task<bool> Update(string url, Model.User user)
        {
            try
            {
                var json = JsonConvert.SerializeObject(user);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    string actionUrl = string.Format("{0}Clients/{1}", url, user.IDClient);
                    var response = await client.PutAsync(actionUrl, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The path puts the QR code before the SSID, as Users/verifyssid/{qrCode}/{ssid}; the body
        /// is a JSON boolean, and false covers any failure.
        /// </summary>
        public async Task<bool> VerifySSID(string url, string ssid, string qrCode)
        {
            try
            {
                bool result = false;

                var uri = new Uri(url + string.Format("Users/verifyssid/{0}/{1}", qrCode, ssid));
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = JsonConvert.DeserializeObject<bool>(await response.Content.ReadAsStringAsync());
                }

                return result;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Expects a JSON array of objects and takes the QRCode field of the first one; a non-2xx
        /// status gives an empty string.
        /// </summary>
        public async Task<string> GetQRCodeBySSID(string url, string ssid)
        {
            try
            {
                string result = string.Empty;

                var uri = new Uri(url + "Users/returnQRCodeBySSID/"+ssid);
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    // A body that is not a JSON array, or a first element without a QRCode field,
                    // throws here, and the exception reaches the caller.
                    JArray json = JArray.Parse(await response.Content.ReadAsStringAsync());
                    // An SSID no store has gives an empty array: no QR code.
                    if (json.Count > 0)
                        result = json[0]["QRCode"].ToString();
                }

                return result;
            }
            catch (Exception)
            {
                // Rethrows with the original stack trace, where most other methods here return a
                // default.
                throw;
            }
        }

        /// <summary>
        /// Posts the login statistic as UTF-8 JSON to users/{qrCode}/statistic; the result is just
        /// whether the status was 2xx.
        /// </summary>
        public async Task<bool> SendLoginStatistic(string url, string qrCode, StatLogin logged)
        {
            try
            {
                var json = JsonConvert.SerializeObject(logged);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {

                    string actionUrl = string.Format("users/{0}/statistic", qrCode);
                    var uri = new Uri(url + actionUrl);
                    var response = await client.PostAsync(uri, content);
                    return response.IsSuccessStatusCode;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Posts the user to clients/verifyemail and returns true on any 2xx status without reading
        /// the body, so the service's answer is carried only by its status code.
        /// </summary>
        public async Task<Boolean> VerifyEmail(string url, Model.User user)
        {

            Boolean result = false;

            try
            {
                var uri = new Uri(url + "clients/verifyemail");
                var json = JsonConvert.SerializeObject(user);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var ret = await client.PostAsync(uri, content);
                    if (ret.IsSuccessStatusCode)
                    {
                        return true;
                    }

                    return result;
                }
            }
            catch (Exception)
            {

                return result;
            }
        }    

        /// <summary>
        /// Calls clients/sumlogin/{IDClient} with a GET and returns true on a 2xx status, false
        /// otherwise; exceptions propagate to the caller.
        /// </summary>
        public async Task<bool> SumLogin(string url, int IDClient)
        {
            bool result = false;

            try
            {

                // Reassigns the url parameter; only this method's copy changes, and the caller's
                // string stays as it was.
                url = url + string.Format("clients/sumlogin/{0}", IDClient);
                var uri = new Uri(url);
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    await response.Content.ReadAsStringAsync();

                    return true;
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Fetches clients/verifyevaluation/{IDClient} and returns an empty string on a non-2xx
        /// status; errors propagate to the caller.
        /// </summary>
        public async Task<string> VerifyEvaluation(string url,int IDClient)
        {

            try
            {
                string result = string.Empty;

                var url_aux = (url + string.Format("clients/verifyevaluation/{0}", IDClient) );
                var uri = new Uri(url_aux);
                HttpResponseMessage response = await client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    result = await response.Content.ReadAsStringAsync();
                    // The body is a JSON string, so it is decoded a second time: the word yes
                    // wrapped in JSON quotes becomes yes, while an unquoted body throws.
                    result = JsonConvert.DeserializeObject<string>(result);
                }

                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }
    }
}
