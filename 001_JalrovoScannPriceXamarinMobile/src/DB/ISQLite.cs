using SQLite;

namespace Jalrovo.ScannPriceXamarin.Mobile.DB
{
    /// <summary>
    /// The platform's connection to the app's local database file.
    /// </summary>
    public interface ISQLite
    {
        SQLiteConnection GetConnection();
    }
}
