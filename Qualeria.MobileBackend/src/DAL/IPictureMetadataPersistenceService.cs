/*
 * Stores, removes and lists picture metadata rows, either all rows or one owner's rows, and
 * fetches one row by Id.
 */
using System.Collections.Generic;

namespace Qualeria.MobileBackend.DAL
{
    public interface IPictureMetadataPersistenceService
    {
        void InsertImage(PictureData picture);
        void DeleteImage(int id);
        List<PictureData> GetImages();
        List<PictureData> GetImages(string ownerId);
        PictureData GetImage(int id);
    }
}
