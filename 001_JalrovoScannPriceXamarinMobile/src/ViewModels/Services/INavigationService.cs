using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.ViewModels.Services
{
    /// <summary>
    /// Navigation that view models ask for without knowing the pages.
    /// </summary>
    public interface INavigationService
    {
        Task NavigateTo(Page page);
        void NavigateToMainUI();
        Task NavigateToDetails(object monkey);
        Task ShowProperties();
        void PopAddUser();
    }
}
