/*
 * String constants built with nameof, so each value equals its own name; for example,
 * FileUploading holds "FileUploading".
 */
namespace Qualeria.MobileBackend
{
    public static class FileUploadingErrorMessages
    {
         public const string FileUploadSucceeded = nameof(FileUploadSucceeded);
         public const string FileUploading = nameof(FileUploading);
         public const string FileUploadSucceededTitle = nameof(FileUploadSucceededTitle);
         public const string FileUploadingTitle = nameof(FileUploadingTitle);
    }
}
