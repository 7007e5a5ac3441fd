namespace FenbeRio.DataModel
{
    /// <summary>
    /// Table management of the local database.
    /// </summary>
    public interface ILocalDb
    {
        /// <summary>
        /// Creates the table of T if it does not exist. True only if it was created now.
        /// </summary>
        bool TryCreateTable<T>();

        /// <summary>
        /// Deletes every row of T's table.
        /// </summary>
        void ClearTable<T>();

        bool IsTableCreated(string tableName);
    }
}
