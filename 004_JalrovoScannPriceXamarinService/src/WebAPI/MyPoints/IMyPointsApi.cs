/*
 * Declares loyalty point calls for one client: checking and adding points for an action, redeeming
 * points against a rescue parameter with a discharge date, reading the balance and the accumulated
 * entries, and listing the rescue parameters.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.MyPoints
{
    public interface IMyPointsApi
    {

        /// <summary>
        /// Checks if points ara accumulated 
        /// Verificar se os pontos ja foram acumulados
        /// </summary>
        Task<bool> VerifyDayPointAccumulated(string url, int IDClient, string Acao);

        Task<string> UpdatePointsBalancePopUp(string url, int IDClient, int Valor);

        Task<bool> SumPoints(string url, int IDClient, string Acao);

        Task<bool> SubPoints(string url, int IDClient, int IDPontosParametrosResgate, int Sub, DateTime DateDischarge);

        Task<AccumulatedPoints> GetAccumulatedPoints(string url, int IDClient);

        /// <summary>
        /// Returns a List rather than an IEnumerable, unlike the single-entry GetAccumulatedPoints.
        /// </summary>
        Task<List<AccumulatedPoints>> GetAllAccumulatedPoints(string url, int IDClient);

        Task<PointsBalance> GetPointsBalance(string url, int IDClient);

        Task<List<ParametersRecuePoints>> GetAllParametersRescuePoints(string url);
    }
}
