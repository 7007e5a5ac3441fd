/*
 * Picture metadata store that hands each call straight to IRepositoryService with PictureData as
 * the row type. InsertImage always inserts a new row, and DeleteImage removes by primary key.
 */
using System.Collections.Generic;

namespace Qualeria.MobileBackend.DAL
{
    public class PictureMetadataPersistenceService : IPictureMetadataPersistenceService
    {
        private readonly IRepositoryService _repositoryService;

        public PictureMetadataPersistenceService(IRepositoryService repositoryService)
        {
            _repositoryService = repositoryService;
        }

        public void InsertImage(PictureData picture)
        {
            _repositoryService.AddNew(picture);
        }

        public void DeleteImage(int id)
        {
            _repositoryService.Delete<PictureData>(id);
        }

        public List<PictureData> GetImages()
        {
            return _repositoryService.Load<PictureData>();
        }

        public List<PictureData> GetImages(string ownerId)
        {
            // Only unsent rows are returned: a row whose SentDate is set is left out even when the
            // owner matches.
            return _repositoryService.Load<PictureData>(c => c.SentDate == null && c.OwnerID == ownerId);
        }

        public PictureData GetImage(int id)
        {
            return _repositoryService.Get<PictureData>(c => c.Id == id);
        }
    }
}
