/*
 * Declares raffle promotion calls: listing a client's promotions, checking a QR code, a
 * promotion's status and a client's QR code, reading the coupon limit, fetching a promotion, its
 * winner and a client's active coupons, and generating a coupon for a client from a QR code.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.PromotionRaffle
{
    public interface IPromotionRaffleApi
    {

        Task<IEnumerable<Model.PromotionRaffle>> GetAllRaffledPromotions(string url, int IDClient);
        Task<bool> SecurityQrCode(string url, string qrCode);
        Task<int> GetMaxCoupoms(string url, string qrCode);
        Task<Model.PromotionRaffle> GetPromotion(string url, int IDClient, int idCoupom);
        Task<Model.PromotionRaffle> GetPromotionWinner(string url, int IDPromocao);
        Task<IEnumerable<PromotionCoupon>> GetActiveCoupons(string url, int IDClient, int IDPromocao);
        Task<bool> SecurityPromotionStatus(string url, string qrCode);
        Task<bool> SecurityQrCodeCoupomClient(string url, string qrCode, int IDClient);
        Task<int> GenerateCoupom(string url, string qrCode, int IDClient);
        
    }
}
