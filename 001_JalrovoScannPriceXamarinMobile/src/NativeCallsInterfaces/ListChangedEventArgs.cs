using System;
using System.Collections.Generic;
using Jalrovo.ScannPriceXamarin.Model;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The beacons found in the last scan.
    /// </summary>
    public class ListChangedEventArgs : EventArgs
    {
        public List<Beacon> Data { get; set; }
    }
}
