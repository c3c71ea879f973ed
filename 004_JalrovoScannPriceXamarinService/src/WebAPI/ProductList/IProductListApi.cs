using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ProductList
{
    public interface IProductListApi
    {
        Task<IEnumerable<Model.ProductList>> GetProductLists(string url, int idSector);
        /// <summary>
        /// Posts a statistic for a sector's product list.
        /// </summary>
        Task<bool> SendProductSectorStatistic(string url, string qrCode, Model.statisticmodel.StatListShopping listShoppingSector);
    }
}
