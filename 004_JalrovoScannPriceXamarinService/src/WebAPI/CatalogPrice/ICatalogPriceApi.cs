/*
 * Extends the catalog price CRUD contract with group queries and statistic posts. GroupList
 * returns strings, and each by-group query takes one group name string, in a plain or random
 * variant. Statistics go out per QR code for the catalog, for a catalog product, and for a
 * product's Facebook variant.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.CatalogPrice
{
    public interface ICatalogPriceApi : IWebAPI<Model.CatalogPrice>
    {
        Task<IEnumerable<string>> GroupList(string url);
        Task<IEnumerable<Model.CatalogPrice>> GetCatalogPriceByGroup(string url, string groupName);
        Task<IEnumerable<Model.CatalogPrice>> GetCatalogPriceByGroupRandom(string url, string groupName);
        Task<bool> SendCatalogPriceStatistic(string url, string qrCode, Model.statisticmodel.StatCatalogPrice catalogPrice);
        Task<bool> SendCatalogPriceProductStatistic(string url, string qrCode, Model.statisticmodel.StatCatalogPriceProduct catalogPriceProduct);
        Task<bool> SendCatalogPriceProductFacebookStatistic(string url, string qrCode, Model.statisticmodel.StatCatalogPriceProduct catalogPriceProduct);
    }
}
