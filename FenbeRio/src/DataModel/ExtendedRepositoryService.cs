using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.SqliteNet;

namespace FenbeRio.DataModel
{
    /// <summary>
    /// The repository with table management on the same connection.
    /// </summary>
    public class ExtendedRepositoryService : RepositoryService, ILocalDb
    {
        public ExtendedRepositoryService(IPathHelper databasePathHelper, ISQLiteFactory factory) : base(databasePathHelper, factory)
        {
        }

        public new bool TryCreateTable<T>()
        {
            return base.TryCreateTable<T>();
        }

        public void ClearTable<T>()
        {
            DoAction(() => Connection.DeleteAll<T>());
        }

        public bool IsTableCreated(string tableName)
        {
            return DoQuery(() => Connection.ExecuteScalar<int>("select count(name) from sqlite_master where type = 'table' and name = ?", tableName)) > 0;
        }
    }
}
