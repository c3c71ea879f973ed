/*
 * Posts a question answer as UTF-8 JSON to question/answer on a base url and returns the service's
 * boolean verdict, using the one HttpClient made in the constructor.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Question
{
    public class QuestionApi : IQuestionApi
    {
        readonly HttpClient _client;

        public QuestionApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<bool> SaveQuestionAnswer(string url, QuestionAnswer answer)
        {
            Boolean result = false;

            try
            {
                var uri = new Uri(url + "question/answer");
                var json = JsonConvert.SerializeObject(answer);

                using (var content = new StringContent(json, Encoding.UTF8, "application/json"))
                {
                    var ret = await _client.PostAsync(uri, content);
                    if (ret.IsSuccessStatusCode)
                    {
                        // The body must read as a boolean literal such as "true"; anything else
                        // throws and the catch returns false, as a non-2xx status or a network
                        // error also do.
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


    }
}
