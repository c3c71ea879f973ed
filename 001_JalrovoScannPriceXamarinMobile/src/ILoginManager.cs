namespace Jalrovo.ScannPriceXamarin.Mobile
{
    /// <summary>
    /// What the login pages ask of the app once the user is in, or leaves.
    /// </summary>
    public interface ILoginManager
    {
        void ShowMainPage();
        void Logout();
    }
}
