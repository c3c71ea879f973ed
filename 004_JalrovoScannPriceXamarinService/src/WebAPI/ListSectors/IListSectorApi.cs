/*
 * Declares a single call that fetches a ListSector sequence from the base url.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ListSectors
{
    public interface IListSectorApi
    {
        Task<IEnumerable<ListSector>> GetListSectors(string url);
    }
}
