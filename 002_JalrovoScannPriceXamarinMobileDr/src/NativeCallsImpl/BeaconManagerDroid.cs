/*
 * Implements the beacon manager interface for Android with members that do no work here: starting,
 * ranging, stopping, initializing and disabling Bluetooth return at once, and the beacon handlers
 * have empty bodies. The fields for found beacons, rules and statistics and the two events are
 * declared but are not assigned or raised in this class.
 */
using Android.Util;
using Jalrovo.ScannPriceXamarin.Mobile.Droid.Beacon;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;
using Jalrovo.ScannPriceXamarin.Mobile.View;
using Jalrovo.ScannPriceXamarin.Model;
using Jalrovo.ScannPriceXamarin.Model.statisticmodel;
using Jalrovo.ScannPriceXamarin.Service.WebAPI;
using Jalrovo.ScannPriceXamarin.Service.WebAPI.Beacon;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class BeaconManagerDroid : IBeaconManager
    {
        FindAllBeacons _findAllBeacons;

        List<EstimoteSdk.Beacon> _data;

        static IBeaconApi _beaconApi;

        StatBeacon _statBeacon;

        List<BeaconRules> _listBeaconsRules;

        public event EventHandler<ListChangedEventArgs> ListChanged;
        public event EventHandler DataClearing;
        public void InitializeService()
        {

        }

        async void NewBeaconsFound(object sender, BeaconsFoundEventArgs e)
        {
        }

        async void ShowBeacon(AdBeaconPage beaconPage, bool isrunDate, BeaconRules b)
        {
        }

        /// <summary>
        /// Always yields an empty list, whatever beacons are passed in.
        /// </summary>
        async Task<List<Model.BeaconRules>> BeaconsToShow(List<EstimoteSdk.Beacon> beacons)
        {
            return new List<BeaconRules>();
        }

        public void StartMonitoring()
        {
        }

        public void StartRanging()
        {
        }


        public void Stop()
        {
        }

        /// <summary>
        /// Always returns false, so a caller checking the result sees Bluetooth as not enabled by
        /// this call.
        /// </summary>
        public bool EnableBluetooth()
        {
            return false;
        }

        public void DisableBluetooth()
        {
            
        }
    }
}
