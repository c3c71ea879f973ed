/*
 * Extends the user CRUD contract with QR code and SSID checks, login by email and password,
 * password and QR code lookups, email verification and sending, login statistics and counting, and
 * an evaluation lookup.
 */
using Jalrovo.ScannPriceXamarin.Model;
using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Service.WebAPI.User
{
    public interface IUserApi : IWebAPI<Model.User>
    {
        Task<bool> VerifyQrCode(string url, string qrCode, string dataBaseMatrix);
        Task<bool> VerifySSID(string url, string ssid, string qrCode);
        Task<bool> SendLoginStatistic(string url, string qrCode, Model.statisticmodel.StatLogin logged);
        Task<string> GetQRCodeBySSID(string url, string ssid);
        /// <summary>
        /// Takes the email and password as plain strings and returns the user model.
        /// </summary>
        Task<Model.User> LoadUser(string url, string email, string senha);
        Task<string> GetPassword(string url, string email);
        Task<bool> VerifyEmail(string url, Model.User user);
        Task<bool> SendEmail(string url, Model.SendEmail email);
        Task<bool> SumLogin(string url, int IDClient);
        Task<string> VerifyEvaluation(string url, int IDClient);
    }
}
