// Stand-in for ZXing.Net.Mobile (ZXing, ZXing.Mobile): the barcode scanner. The camera's part is
// the phone's setting Phone.ScannedCode: a scan reads that code, or returns null (the user cancels)
// when there is none.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using StandIn;

namespace ZXing
{
    public enum BarcodeFormat
    {
        EAN_8 = 64,
        EAN_13 = 128,
        QR_CODE = 2048
    }

    /// <summary>A code read by the scanner.</summary>
    public class Result
    {
        public Result(string text)
        {
            Text = text;
        }

        public string Text { get; }
    }
}

namespace ZXing.Mobile
{
    /// <summary>What a scan looks for.</summary>
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }

        public bool? UseFrontCameraIfAvailable { get; set; }

        public bool? TryHarder { get; set; }

        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }

    /// <summary>Scans a code with the camera.</summary>
    public class MobileBarcodeScanner
    {
        public void AutoFocus()
        {
        }

        public Task<Result> Scan(MobileBarcodeScanningOptions options)
        {
            var code = Phone.ScannedCode;
            Phone.Print($"scanner ({string.Join(", ", options.PossibleFormats)}): " + (code ?? "cancelled"));
            return Task.FromResult(code == null ? null : new Result(code));
        }
    }
}
