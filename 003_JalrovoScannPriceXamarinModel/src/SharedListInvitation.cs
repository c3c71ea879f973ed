/*
 * Stores a shared-list invitation as an auto-numbered SQLite row: list ID and name, owner user
 * name and a status string.
 */
using SQLite;

namespace Jalrovo.ScannPriceXamarin.Model
{
    public class SharedListInvitation : IModel
    {
        [AutoIncrement]
        [PrimaryKey]
        public int ID { get; set; }
        public int IDSharedList { get; set; }
        public string ListName { get; set; }
        public string OwnerUserName { get; set; }
        public string Status { get; set; }
    }
}
