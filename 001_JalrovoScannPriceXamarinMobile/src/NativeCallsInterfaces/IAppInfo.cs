namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The installed app's version.
    /// </summary>
    public interface IAppInfo
    {
        string GetVersionNumber();
    }
}
