/*
 * Stores a push notification token as an auto-numbered SQLite row, with platform and update flags.
 */
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{

    public class NotificationToken : IModel
    {
        [PrimaryKey,AutoIncrement]
        public int ID { get; set; }
        public string Token { get; set; }
        public bool IsAndroid { get; set; }
        public bool IsToUpdate { get; set; }
     
     }
}
