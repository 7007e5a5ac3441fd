/*
 * Opens sqlite-net connections to a database path and creates the file if it doesn't exist.
 */
using System.IO;

using SQLite;
using Qualeria.MobileBackend.SqliteNet;

namespace Qualeria.MobileBackend.SqliteNet
{
    public class SQLiteFactory : ISQLiteFactory
    {
        public SQLiteConnection GetConnection(string path)
        {
            // The final true makes sqlite-net store DateTime values as ticks. Both methods pass
            // it, so the same file is read the same way.
            return new SQLiteConnection(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true);
        }

        public SQLiteConnectionWithLock GetConnectionWithLock(string path)
        {
           return new SQLiteConnectionWithLock(new SQLiteConnectionString(path, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create, true));
        }
    }
}
