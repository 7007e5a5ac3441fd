namespace FenbeRio.DbMigrations
{
    /// <summary>
    /// One change of the database. Each direct subclass is registered and applied once, in order
    /// of Version, which is recorded in VersionInfo.
    /// </summary>
    public abstract class Migration
    {
        public abstract long Version { get; }

        public abstract string Description { get; }

        public abstract void Apply();
    }
}
