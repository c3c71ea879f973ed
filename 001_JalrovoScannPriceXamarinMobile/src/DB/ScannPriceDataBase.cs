using System.Collections.Generic;
using System.Linq;
using Jalrovo.ScannPriceXamarin.Model;
using SQLite;
using Xamarin.Forms;

namespace Jalrovo.ScannPriceXamarin.Mobile.DB
{
    /// <summary>
    /// One table of the app's local store, keyed by the model's ID: ID 0 is a row never saved.
    /// Calls are serialised, since the platform's connection is shared by the app's threads.
    /// </summary>
    public class ScannPriceDataBase<T> where T : IModel, new()
    {
        static readonly object Locker = new object();

        readonly SQLiteConnection _database;

        public ScannPriceDataBase() : this(DependencyService.Get<ISQLite>().GetConnection())
        {
        }

        public ScannPriceDataBase(SQLiteConnection connection)
        {
            _database = connection;
            lock (Locker)
            {
                _database.CreateTable<T>();
            }
        }

        public IEnumerable<T> GetItems()
        {
            lock (Locker)
            {
                return _database.Table<T>().ToList();
            }
        }

        /// <summary>
        /// Updates a saved row, inserts a new one (its ID then set); returns the rows written.
        /// </summary>
        public int SaveItem(T item)
        {
            lock (Locker)
            {
                return item.ID != 0 ? _database.Update(item) : _database.Insert(item);
            }
        }

        public int SaveAll(IEnumerable<T> items)
        {
            lock (Locker)
            {
                return _database.InsertAll(items);
            }
        }

        public int Update(T item)
        {
            lock (Locker)
            {
                return _database.Update(item);
            }
        }

        public int DeleteItem(int id)
        {
            lock (Locker)
            {
                return _database.Delete<T>(id);
            }
        }

        public int DeleteAll()
        {
            lock (Locker)
            {
                return _database.DeleteAll<T>();
            }
        }
    }
}
