/*
 * Fetches the list of sectors from the server with one GET, returning an empty list when anything
 * fails.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Jalrovo.ScannPriceXamarin.Model;
using Newtonsoft.Json;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ListSectors
{
    public class ListSectorApi : IListSectorApi
    {
        private readonly HttpClient _client;

        public ListSectorApi()
        {
            _client = new HttpClient { MaxResponseContentBufferSize = 10000000 };
            _client.DefaultRequestHeaders.Accept.Clear();
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
        }

        public async Task<IEnumerable<ListSector>> GetListSectors(string url)
        {
            IEnumerable<ListSector> listSectors = new List<ListSector>();
            try
            {
                Uri uri = new Uri(url + "listsector");

                HttpResponseMessage response = await _client.GetAsync(uri);

                if (response.IsSuccessStatusCode)
                {
                    listSectors = JsonConvert.DeserializeObject<List<ListSector>>(await response.Content.ReadAsStringAsync());
                }

                return listSectors;
            }
            catch (Exception)
            {
                return listSectors;
            }
        }
    }
}
