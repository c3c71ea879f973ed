/*
 * Generic envelope that pairs a result object with a success flag, an HTTP status code and an
 * error message.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Net;

namespace Jalrovo.ScannPriceXamarin.Service.Responses
{
    public class ApiResponse<T> where T : class
    {
        public bool Success { get; set; }
        public string ErrorMessage { get; set; }
        public HttpStatusCode HttpStatusCode { get; set; }
        public T Result { get; set; }
    }
}
