/*
 * Runs SQLite reads and writes through one sqlite-net connection opened for the path IPathHelper
 * reports, replacing that connection when the path changes. Every query or write goes through
 * DoQuery or DoAction, which take the connection's own lock and then lockingobject, run the call,
 * and retry while SQLite reports Busy. Initialize sets up the path helper and creates any of the
 * five tables that are missing; Clean drops and recreates them, erasing their rows.
 */
using System;
using SQLite;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Qualeria.MobileBackend.SqliteNet;

namespace Qualeria.MobileBackend.DAL
{
    public class RepositoryService : IRepositoryService
    {
        protected readonly IPathHelper DatabasePathHelper;
        protected readonly ISQLiteFactory Factory;
        /// <summary>
        /// Opened lazily on first use and replaced by the Connection getter when DatabasePath
        /// changes.
        /// </summary>
        protected SQLiteConnectionWithLock _connection;
        /// <summary>
        /// Path the current connection was opened with; compared with DatabasePath on each access.
        /// </summary>
        private string _usedPath  = string.Empty;
        /// <summary>
        /// Held during every operation and while the connection is swapped.
        /// </summary>
        private object lockingobject = new object();

        public RepositoryService(IPathHelper databasePathHelper, ISQLiteFactory factory)
        {
            DatabasePathHelper = databasePathHelper;
            this.Factory = factory;
        }

        protected SQLiteConnectionWithLock Connection
        {
            get
            {
                // The check is done without the lock first, so the usual path avoids locking. It
                // is repeated inside the lock so that only one thread replaces the connection.
                // Each operation holds the lock while it runs, so a path change waits for the
                // operation in flight, and that operation keeps the connection it started on.
                if (_connection == null || _usedPath != DatabasePathHelper.DatabasePath && !Monitor.IsEntered(lockingobject))
                {
                    lock (lockingobject)
                    {
                        if (_connection == null)
                        {
                            _usedPath = DatabasePathHelper.DatabasePath;
                            _connection = Factory.GetConnectionWithLock(DatabasePathHelper.DatabasePath);
                        }
                        else if (_usedPath != DatabasePathHelper.DatabasePath)
                        {
                            // The old connection is disposed before the new one is created, so
                            // this service never keeps two connections open.
                            _connection.Dispose();
                            _usedPath = DatabasePathHelper.DatabasePath;
                            _connection = Factory.GetConnectionWithLock(DatabasePathHelper.DatabasePath);
                        }
                    }
                }
                return _connection;
            }
        }

        /// <summary>
        /// Find returns the first matching row, or null when none matches;
        /// ReadModelPersistenceService relies on that null.
        /// </summary>
        public T Get<T>(Expression<Func<T, bool>> predicate) where T : class,new()
        {
            return DoQuery(() => Connection.Find(predicate));
        }

        public List<T> Load<T>() where T : class, new()
        {
            return DoQuery(() => Connection.Table<T>().ToList());
        }

        public List<T> Load<T>(Expression<Func<T, bool>> predicate) where T : class, new()
        {
            return DoQuery(() => Connection.Table<T>().Where(predicate).ToList());
        }

        /// <summary>
        /// Runs raw SQL with ? placeholders bound to the parameters in order; it is not on
        /// IRepositoryService, so callers need the concrete type.
        /// </summary>
        public List<T> Load<T>(string query, params object[] parameters) where T : class, new()
        {
            return DoQuery(() => Connection.Query<T>(query, parameters).ToList());
        }

        /// <summary>
        /// Retries only when SQLite returns Busy, waiting 100 ms between tries, and rethrows any
        /// other exception at once. The eleventh failure makes failCount 11, which exceeds 10, so
        /// the call gives up after 11 attempts and about one second of waiting.
        /// </summary>
        protected T DoQuery<T>(Func<T> f)
        {
            var failCount = 0;
            while (true)
            {
                try
                {
                    // The connection lock is taken before lockingobject here and in every other
                    // method, so threads always acquire the pair in the same order.
                    using (Connection.Lock())
                    lock (lockingobject)
                    {
                        return f.Invoke();
                    }
                }
                catch (Exception ex)
                {
                    failCount++;
                    if (failCount > 10)
                        throw ex;
                    if (ex is SQLiteException && (ex as SQLiteException).Result == SQLite3.Result.Busy)
                    {
                        // The wait blocks the calling thread rather than yielding it.
                        Task.Delay(100).Wait();
                        continue;
                    }
                    else
                        throw ex;
                }
            }
        }

        public void AddOrUpdate(object toSave)
        {
            DoAction(() =>
            {
                Connection.InsertOrReplace(toSave);
            });
        }

        /// <summary>
        /// The whole batch runs in one transaction: a failed insert rolls it back, and on Busy the
        /// full batch is retried from the start.
        /// </summary>
        public void AddOrUpdate(IEnumerable<object> toSaves)
        {
            DoAction(() =>
            {
                Connection.RunInTransaction(() =>
                {
                    foreach (var toSave in toSaves)
                        Connection.InsertOrReplace(toSave);
                });
            });
        }

        /// <summary>
        /// A plain insert fails when the primary key already exists, unlike AddOrUpdate, which
        /// replaces the row; that error is not retried.
        /// </summary>
        public void AddNew(object toSave)
        {
            DoAction(() =>
            {
                Connection.Insert(toSave);
            });
        }

        public void Delete<T>(object primaryKey)
        {
            DoAction(() =>
            {
                Connection.Delete<T>(primaryKey);
            });
        }

        /// <summary>
        /// Follows the same retry rule as DoQuery: up to 11 attempts with 100 ms between Busy
        /// failures, with other errors rethrown immediately.
        /// </summary>
        protected void DoAction(Action a)
        {
            var succeded = false;
            var failCount = 0;
            while (!succeded)
            {
                try
                {
                    using (Connection.Lock())
                    lock (lockingobject)
                    {
                        a();
                    }
                    succeded = true;
                }
                catch (Exception ex)
                {
                    failCount++;
                    if (failCount > 10)
                        throw ex;
                    if ((ex is SQLiteException) && (ex as SQLiteException).Result == SQLite3.Result.Busy)
                    {
                        succeded = false;
                        Task.Delay(100).Wait();
                    }
                    else
                        throw ex;
                }
            }
        }

        /// <summary>
        /// DatabasePathHelper.Initialize runs before TryCreateTable, which is the first step here
        /// to touch Connection and so open the database file.
        /// </summary>
        public virtual void Initialize()
        {
            DatabasePathHelper.Initialize();
            TryCreateTable<CommandData>();
            TryCreateTable<PictureData>();
            TryCreateTable<PersistenceBinaryData>();
            TryCreateTable<MiscData>();
            TryCreateTable<LogData>();
        }

        /// <summary>
        /// Holds both locks while it drops and recreates the five tables, erasing every row; unlike
        /// DoAction, it does not retry on Busy.
        /// </summary>
        public virtual void Clean()
        {
            using (Connection.Lock())
            lock (lockingobject)
            {
                Connection.DropTable<CommandData>();
                Connection.DropTable<PictureData>();
                Connection.DropTable<PersistenceBinaryData>();
                Connection.DropTable<MiscData>();
                Connection.DropTable<LogData>();

                Connection.CreateTable<CommandData>();
                Connection.CreateTable<PictureData>();
                Connection.CreateTable<PersistenceBinaryData>();
                Connection.CreateTable<MiscData>();
                Connection.CreateTable<LogData>();
            }
        }

        /// <summary>
        /// Returns true only when it created the table now, and false when the table already
        /// existed, which it then leaves unchanged. The lookup uses the class name, which matches
        /// because these row classes carry no Table attribute and sqlite-net names each table after
        /// its class.
        /// </summary>
        protected bool TryCreateTable<T>()
        {
            bool success = false;
            using (Connection.Lock())
            lock (lockingobject)
            {
                var query = "select count(name) from sqlite_master where type = 'table' and name = ?";
                var count = Connection.ExecuteScalar<Int32>(query, typeof(T).Name);

                //If table does not exist create it.
                if (count == 0)
                {
                    try
                    {
                        Connection.CreateTable<T>();
                        success = true;
                    }
                    catch (Exception e)
                    {
                        throw e;
                    }
                }
            }
            return success;
        }
    }
}
