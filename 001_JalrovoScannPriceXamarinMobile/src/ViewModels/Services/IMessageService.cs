using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services
{
    /// <summary>
    /// Alerts and action sheets shown on the current page.
    /// </summary>
    public interface IMessageService
    {
        Task ShowAsync(string title, string message, string ok);
        Task DisplayActionSheet(string title, string cancel, string destruction, params string[] options);
    }
}
