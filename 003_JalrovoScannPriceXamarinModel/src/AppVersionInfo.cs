/*
 * Holds one app version: its ID, version string and release notes.
 */
namespace Jalrovo.ScannPriceXamarin.Model
{
    public class AppVersionInfo
    {
        public int IDVersion { get; set; }
        public string Version { get; set; }
        public string ReleaseNotes { get; set; }
    }
}
