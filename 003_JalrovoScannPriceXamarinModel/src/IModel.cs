namespace Jalrovo.ScannPriceXamarin.Model
{
    /// <summary>
    /// A row of the app's local SQLite store, found and deleted by its ID.
    /// </summary>
    public interface IModel
    {
        int ID { get; set; }
    }
}
