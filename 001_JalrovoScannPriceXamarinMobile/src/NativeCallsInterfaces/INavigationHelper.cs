namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// Leaves the app.
    /// </summary>
    public interface INavigationHelper
    {
        void KillApp();
    }
}
