/*
 * Resolves a CEP string to a Model.CEP; unlike the other calls, it takes no base url.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.CEP
{
    public interface ICepApi
    {
        Task<Model.CEP> GetAddress(string cep);
    }
}
