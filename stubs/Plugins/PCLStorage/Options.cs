// Stand-in for PCLStorage's option enums (not served by any registry).
namespace PCLStorage
{
    public enum CreationCollisionOption
    {
        OpenIfExists,
        ReplaceExisting
    }

    public enum NameCollisionOption
    {
        ReplaceExisting
    }

    public enum FileAccess
    {
        Read,
        ReadAndWrite
    }
}
