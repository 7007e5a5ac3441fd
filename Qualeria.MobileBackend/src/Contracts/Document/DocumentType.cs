/*
 * Document kinds, each pinned to an explicit number from 0 to 3.
 */
namespace Qualeria.MobileBackend.Contracts.Document
{
    public enum DocumentType
    {
        SystemTemplate = 0,
        UserTemplate = 1,
        CommonDocument = 2,
        Attachment = 3
    }
}
