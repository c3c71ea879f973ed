namespace Jalrovo.ScannPriceXamarin.Model
{
    /// <summary>
    /// The Wi-Fi encryption of the store's network, in the order of the settings page's picker.
    /// </summary>
    public enum EncryptionSSID
    {
        Unencrypted,
        WPA,
        WPA2,
        PSK
    }
}
