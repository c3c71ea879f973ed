/*
 * Response envelope for shopping lists that carries either a single Result or a CollectionResult
 * sequence.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;

namespace Jalrovo.ScannPriceXamarin.Service.Responses
{
    public class ListShoppingResponse : ApiResponse<ListShopping>
    {
        public IEnumerable<ListShopping> CollectionResult { get; set; }
    }
}
