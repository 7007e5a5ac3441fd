/*
 * Loads and saves read models under a string key; by default, loading a missing key throws instead
 * of returning null.
 */
using System.Collections.Generic;

namespace Qualeria.MobileBackend.DAL
{
    public interface IReadModelPersistenceService
    {
        ReadModelWrapper<T> LoadReadModel<T>(string key, bool throwExceptionOnEmpty = true);
        void SaveReadModel<T>(ReadModelWrapper<T> @object);
        void SaveReadModels<T>(IEnumerable<ReadModelWrapper<T>> objects );
    }
}
