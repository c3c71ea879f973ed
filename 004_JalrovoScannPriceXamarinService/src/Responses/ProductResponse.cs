/*
 * Product response envelope that adds CollectionResult beside the inherited single Result.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Collections.Generic;

namespace Jalrovo.ScannPriceXamarin.Service.Responses
{
    public class ProductResponse : ApiResponse<Product>
    {
        public IEnumerable<Product> CollectionResult { get; set; }
    }
}
