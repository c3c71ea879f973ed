/*
 * Gives the shared database layer its SQLite connection on Android. GetConnection opens a file
 * named scannprice.db3 in the app's personal folder. A private helper copies one stream into
 * another in 256-byte chunks.
 */
using Jalrovo.ScannPriceXamarin.Mobile.DB;
using SQLite;
using System;
using System.IO;

namespace Jalrovo.ScannPriceXamarin.Mobile.Droid.DB
{
    public class SQLiteDroid : ISQLite
    {
        public SQLiteConnection GetConnection()
        {
            var dbname = "scannprice.db3";
            // On Android, Personal maps to the app's own files directory, so the database file
            // lives in per-app storage.
            var personalFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            var dbpath = Path.Combine(personalFolder, dbname);
            // Each call opens a new connection, and the caller is responsible for closing it.
            return new SQLiteConnection(dbpath);
        }

        private void ReadWriteStream(Stream readStream, Stream writeStream)
        {
            int Length = 256;
            Byte[] buffer = new Byte[Length];
            // Read returns 0 only at the end of the stream, which ends the loop. Each write uses
            // bytesRead rather than Length, so a final short read of 100 bytes writes exactly 100.
            int bytesRead = readStream.Read(buffer, 0, Length);
            while (bytesRead > 0)
            {
                writeStream.Write(buffer, 0, bytesRead); bytesRead = readStream.Read(buffer, 0, Length);
            }
            // Both streams are closed here, so neither can be used once this returns.
            readStream.Close();
            writeStream.Close();
        }
    }
}
