using System;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.Beacon
{
    /// <summary>
    /// The beacons a search found.
    /// </summary>
    public class BeaconsFoundEventArgs : EventArgs
    {
    }
}
