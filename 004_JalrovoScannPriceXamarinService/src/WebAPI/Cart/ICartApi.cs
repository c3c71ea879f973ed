/*
 * Declares cart calls for one client: listing cart products, adding or changing a product with its
 * quantity, unit price and optional saved amount, removing items, checking an image url and
 * posting cart product statistics per QR code.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.Cart
{
    public interface ICartApi
    {
        Task<IEnumerable<CartProduct>> GetCarts(string url, int idCliente);
        /// <summary>
        /// saveAmount is nullable, so callers may pass null when there is no saved amount.
        /// </summary>
        Task<bool> PostCarts(string url, int IDCliente, int IDProduto, decimal Quantidade, decimal ValorUnitario, decimal? saveAmount);
        Task<bool> PutCartsChange(string url, int IDCliente, int IDProduto, decimal Quantidade, decimal ValorUnitario, decimal? saveAmount);
        Task<bool> DeleteCartProduct(string url, int IDCliente, int IDProduto);
        Task<bool> DeleteCartProduct(string url, int IDCliente);
        Task<bool> HasImage(string url);
        Task<bool> SendCartProductStatistic(string url, string qrCode, StatCartProduct cartProduct);
    }
}
