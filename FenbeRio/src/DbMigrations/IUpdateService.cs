namespace FenbeRio.DbMigrations
{
    public interface IUpdateService
    {
        /// <summary>
        /// Applies the migrations not yet recorded in VersionInfo.
        /// </summary>
        void Update();
    }
}
