/*
 * Wraps the ZXing mobile scanner. Init creates a single scanner instance and reuses it on later
 * calls. ScanAsync opens that scanner with the rear camera, no auto-rotation and harder decoding,
 * accepting only EAN-8, EAN-13 and QR codes, and returns the decoded text. Init must run first,
 * since ScanAsync uses the field without checking it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ZXing.Mobile;
using Xamarin.Forms;
using Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.NativeCallsImpl
{
    public class ScanningService : IScanningService
    {
        private MobileBarcodeScanner _scanner;
        public void Init()
        {
            if (_scanner == null)
            {
                _scanner = new MobileBarcodeScanner();
            }
        }

        public async Task<string> ScanAsync()
        {
            var options = new MobileBarcodeScanningOptions
            {
                AutoRotate = false,
                UseFrontCameraIfAvailable = false,
                TryHarder = true,
                PossibleFormats = new List<ZXing.BarcodeFormat> { 
                    ZXing.BarcodeFormat.EAN_8, 
                    ZXing.BarcodeFormat.EAN_13, 
                    ZXing.BarcodeFormat.QR_CODE }
            };

            // Focus is triggered on the existing scanner before the scan view opens.
            _scanner.AutoFocus();

            var result = await _scanner.Scan(options);

            // A scan closed without a code gives a null result, which is returned as an empty
            // string.
            return result != null ? result.Text : string.Empty;
        }
    }
}
