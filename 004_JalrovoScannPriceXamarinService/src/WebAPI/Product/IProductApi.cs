/*
 * Declares product calls: lookup by barcode, similar items by product and group id, image checks,
 * and search statistics, including a Facebook variant. Both lookups take qrcode and matrixdb and
 * return a ProductResponse envelope.
 */
using Jalrovo.ScannPriceXamarin.Service.Responses;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Product
{
    public interface IProductApi
    {
        Task<ProductResponse> GetProduct(string url, string barcode, string qrcode, string matrixdb);
        Task<ProductResponse> GetSimilar(string url, int productID, string qrcode, int groupProductId, string matrixdb);
        Task<bool> HasImage(string url);
        Task<bool> SendProductSearchStatistic(string url, string qrCode, Model.statisticmodel.StatPriceConsultation productSearch);
        Task<bool> SendProductSearchFacebookStatistic(string url, string qrCode, Model.statisticmodel.StatPriceConsultation productSearch);
    }
}
