/*
 * Caches read models as serialized bytes in PersistenceBinaryData rows keyed by a query string.
 * Saving serializes the wrapped model with IReadModelSerializer and writes it through
 * IRepositoryService by insert-or-replace, so each key holds only its latest value. Loading
 * reverses these steps and restores the key into the returned wrapper.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Qualeria.MobileBackend.Utils;

namespace Qualeria.MobileBackend.DAL
{
    public class ReadModelPersistenceService : IReadModelPersistenceService
    {
        private readonly IRepositoryService _repositoryService;
        private readonly IReadModelSerializer _readModelSerializer;

        public ReadModelPersistenceService(IRepositoryService repositoryService, IReadModelSerializer readModelSerializer)
        {
            _repositoryService = repositoryService;
            _readModelSerializer = readModelSerializer;
        }

        /// <summary>
        /// Returns a wrapper holding the deserialized model and the stored key.
        /// </summary>
        public ReadModelWrapper<T> LoadReadModel<T>(string key, bool throwExceptionOnEmpty = true)
        {
            var dm = new ReadModelWrapper<T>();
            PersistenceBinaryData persisted = _repositoryService.Get<PersistenceBinaryData>(c => c.Query == key);
            // A missing row throws NotInDatabaseException by default, or yields null when
            // throwExceptionOnEmpty is false; a row whose bytes are null yields null in both
            // modes.
            if (throwExceptionOnEmpty && persisted == null) throw new NotInDatabaseException("Does not exist in database");
            if (!throwExceptionOnEmpty && persisted == null) return null;
            if (persisted.SerializedReadModel == null) return null;

            dm.ReadModel = _readModelSerializer.Deserialize<T>(persisted.SerializedReadModel);
            dm.QueryString = persisted.Query;
            return dm;
        }

        public void SaveReadModel<T>(ReadModelWrapper<T> @object)
        {
            PersistenceBinaryData persist = CreatePersistenceBinaryData( @object);

            _repositoryService.AddOrUpdate(persist);
        }

        public void SaveReadModels<T>(IEnumerable<ReadModelWrapper<T>> objects)
        {
            // The List<PersistenceBinaryData> converts to IEnumerable<object>, so the batch
            // overload is chosen rather than saving the list as a single object.
            List<PersistenceBinaryData> persists = objects.Select(CreatePersistenceBinaryData).ToList();
            _repositoryService.AddOrUpdate(persists);
        }

        private PersistenceBinaryData CreatePersistenceBinaryData<T>(ReadModelWrapper<T> @object)
        {
            // Date is stamped with local time at the moment of saving.
            return new PersistenceBinaryData
            {
                Query = @object.QueryString,
                SerializedReadModel = _readModelSerializer.Serialize(@object.ReadModel),
                Date = DateTime.Now
            };
        }
    }

    public class ReadModelWrapper<T>
    {
        public string QueryString { get; set; }
        public T ReadModel { get; set; }
    }
}
