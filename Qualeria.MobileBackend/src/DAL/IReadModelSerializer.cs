/*
 * Turns objects into bytes and back for read-model storage.
 */
namespace Qualeria.MobileBackend.DAL
{
    public interface IReadModelSerializer
    {
        byte[] Serialize(object @object);
        T Deserialize<T>(byte[] data);
    }
}
