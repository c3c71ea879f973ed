using System.Threading.Tasks;

namespace Jalrovo.ScannPriceXamarin.Mobile.NativeCallsInterfaces
{
    /// <summary>
    /// The camera's barcode and QR code reader; Init runs before ScanAsync.
    /// </summary>
    public interface IScanningService
    {
        void Init();
        Task<string> ScanAsync();
    }
}
