using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// Shares a product or recipe on the user's Facebook wall; true when it was posted.
    /// </summary>
    public interface IFacebookPost
    {
        Task<bool> PostToWall(string urlImage, string message, string name, string link, string description);
    }
}
