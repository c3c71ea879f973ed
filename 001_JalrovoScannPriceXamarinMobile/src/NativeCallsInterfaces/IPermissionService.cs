using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The permissions the app asks the platform for, and its settings screen.
    /// </summary>
    public interface IPermissionService
    {
        Task<bool> IsPermited();
        void OpenAppSettings();
    }
}
