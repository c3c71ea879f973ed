/*
 * Declares shopping list calls scoped by client and list id: reading lists and their products;
 * adding, changing and deleting items; bulk deselect and zero-quantity updates; creating lists;
 * and sharing through invitations, answers, changes, exit and delete. Most calls return only a
 * bool. List creation and invitations return a ListShoppingResponse instead.
 */
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Service.Responses;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.ListShopping
{
    public interface IListShoppingApi
    {
        Task<IEnumerable<ListShoppingProduct>> GetAllListShoppingProducts(string url, int idClient, int idListShopping);
        Task<bool> PutListShoppingChange(string url, int idClient, int idProduct, decimal quantity, bool markItem, int idListShopping);
        Task<bool> PostListShoppings(string url, int idClient, int idProduct, decimal quantity, int idListShopping);
        Task<bool> PutListShoppingDeselectAll(string url, int idClient, int idListShopping);
        Task<bool> PutListShoppingZeroAmounts(string url, int idClient, int idListShopping);
        /// <summary>
        /// Of the two DeleteCartProduct overloads, this one takes only the client and list ids,
        /// while the next one also takes a product id.
        /// </summary>
        Task<bool> DeleteCartProduct(string url, int idClient, int idListShopping);
        Task<bool> DeleteCartProduct(string url, int idClient, int idProduto, int idListShopping);
        Task<List<Model.ListShopping>> GetAllListShoppings(string url, int idClient);
        Task<bool> SendProductItemStatistic(string url, string qrCode, Model.statisticmodel.StatListShoppingItem listShoppingItem);
        /// <summary>
        /// Returns the envelope rather than a bool, so callers get Success, the status code, the
        /// error message and the ListShopping Result together.
        /// </summary>
        Task<ListShoppingResponse> CreateNewListShopping(string url, int idClient, string listName);
        Task<ListShoppingResponse> PostNewInvitation(string url, int idClient, int idGuestClient, int idListShopping);
        Task<bool> PostAnswerSharedlist(string url, int idSharedList, bool isAccepted);
        Task<bool> PostChangeSharedlist(string url, int idClient);
        Task<bool> DeleteSharedlist(string url, int idListShopping, string nameList);
        Task<bool> ExitSharedList(string url, int idListShopping, int idClient, string nameList);
    }
}
