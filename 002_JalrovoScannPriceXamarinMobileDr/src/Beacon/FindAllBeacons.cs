namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Beacon
{
    /// <summary>
    /// Looks for the store's beacons around the phone; BeaconManagerDroid keeps one, unused while
    /// its ranging does nothing.
    /// </summary>
    public class FindAllBeacons
    {
    }
}
