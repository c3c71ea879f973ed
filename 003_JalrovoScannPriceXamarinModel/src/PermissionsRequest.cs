/*
 * Stores, as an auto-numbered SQLite row, whether a permission was obtained.
 */
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{

    public class PermissionsRequest : IModel
    {
        [PrimaryKey]
        [AutoIncrement]
        public int ID { get; set; }

        public bool IsPErmissionGet { get; set; }
    }
}
