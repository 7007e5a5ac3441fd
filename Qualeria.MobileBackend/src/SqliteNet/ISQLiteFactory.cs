/*
 * Declares opening a SQLite connection for a database path, either plain or as the lock-carrying
 * variant.
 */
using SQLite;

namespace Qualeria.MobileBackend.SqliteNet
{
    public interface ISQLiteFactory
    {
        SQLiteConnection GetConnection(string path);
        SQLiteConnectionWithLock GetConnectionWithLock(string path);
    }
}
