/*
 * Declares one call that returns a decimal points value for a client and a CPF.
 */
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.PointsERP
{
    public interface IPointsERPApi
    {

        Task<decimal> GetPointsERP(string url, int IDClient, string CPF);
    }
}
