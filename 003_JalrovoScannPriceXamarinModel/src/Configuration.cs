/*
 * Stores app settings as one auto-numbered SQLite row: target network name and password, flags to
 * skip network and QR code checks, a default QR code, an EncryptionSSID value, a database setting
 * and a web API address.
 */
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class Configuration : IModel
    {
        [PrimaryKey,AutoIncrement]
        public int ID { get; set; }
        public string TargetSSID { get; set; }
        public string PasswordSSID { get; set; }
        public bool IgnoreSSIDValidation { get; set; }
        public bool IgnoreQrcodeValidation { get; set; }
        public string DefaultQrcode { get; set; }
        public EncryptionSSID Encription { get; set; }
        public string DataBaseMatrix { get; set; }
        public string WebApiAddress { get; set; }
    }
}
