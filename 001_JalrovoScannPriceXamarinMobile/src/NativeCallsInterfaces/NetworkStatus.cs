namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// How the phone reaches the network; 0 is no connection.
    /// </summary>
    public enum NetworkStatus
    {
        NotReachable = 0,
        OpenAccess,
        MobileDataAcces
    }
}
