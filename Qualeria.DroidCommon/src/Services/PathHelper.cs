/*
 * Builds the app's per-user folder tree on external storage and creates it on demand. The tree is
 * a main folder, then a user folder named after the local username, holding database and
 * attachments folders, with a local folder under attachments. Each path is recomputed on every
 * access from the current storage state and logged-in user. The properties therefore throw when
 * storage is not mounted read-write or no user is set. Initialize creates any missing folders and
 * .nomedia markers, and runs again whenever the credentials service raises UserUpdatedEvent.
 */
namespace Qualeria.DroidCommon.Services {
    using System;
    using Qualeria.MobileBackend.DAL;
    using Qualeria.MobileBackend.Utils;
    using IO = global::System.IO;

    public class PathHelper : IPathHelper {
        private const string dbFolder = "database";
        private const string attachmentsFolder = "attachments";
        private const string localAttachmentsFolder = "local";

        private readonly IConstants _constants;
        private readonly ILogOnCredentialsService _logonCredentialsService;


        public PathHelper(ILogOnCredentialsService logonService, IConstants constants) {
            _logonCredentialsService = logonService;
            _constants = constants;
            // Re-runs Initialize on every user change so the new user's folders exist; an
            // exception there is thrown to the code that raised the event.
            _logonCredentialsService.UserUpdatedEvent += (s, e) => {
                Initialize();
            };
        }

        private string StartFolder {
            get {
                // Any state other than mounted read-write throws, with specific messages for
                // read-only and removed media.
                if (Android.OS.Environment.ExternalStorageState != Android.OS.Environment.MediaMounted) {
                    if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaMountedReadOnly) {
                        throw new Exception("Can not write to external storage! External storage is read only");
                    } else if (Android.OS.Environment.ExternalStorageState == Android.OS.Environment.MediaRemoved) {
                        throw new Exception("Can not write to external storage! External storage has been removed!");
                    } else {
                        throw new Exception("Can not write to external storage!");
                    }
                }

                return Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            }
        }

        private string Username {
            get {
                var user = _logonCredentialsService.GetLocalUsername();
                if (!string.IsNullOrWhiteSpace(user)) {
                    return user;
                }
                // An empty or whitespace username counts as no logged-in user.
                throw new InvalidOperationException("Can not find data until a user is logged in");
            }
        }

        /// <summary>
        /// Resulting layout:
        /// &lt;external&gt;/&lt;MainFolder&gt;/&lt;user&gt;/database/&lt;DatabaseName&gt; and
        /// &lt;external&gt;/&lt;MainFolder&gt;/&lt;user&gt;/attachments/local.
        /// </summary>
        public string MainFolder => Combine(StartFolder, _constants.MainFolder);
        public string UserFolder => Combine(MainFolder, Username);

        public string DatabaseFolder => Combine(UserFolder, dbFolder);
        public string AttachmentsFolder => Combine(UserFolder, attachmentsFolder);
        public string LocalAttachmentsFolder => Combine(AttachmentsFolder, localAttachmentsFolder);

        public string DatabasePath => Combine(DatabaseFolder, _constants.DatabaseName);

        public bool FileExists(string path) {
            return IO.File.Exists(path);
        }

        public void DeleteFile(string path) {
            IO.File.Delete(path);
        }

        public void CreateDirectory(string path) {
            if (!IO.Directory.Exists(path)) {
                IO.Directory.CreateDirectory(path);
            }
        }

        public void Initialize() {
            // Creates parents before children; each property re-reads storage state and username,
            // so losing either partway through throws.
            if (!IO.Directory.Exists(MainFolder)) {
                IO.Directory.CreateDirectory(MainFolder);
            }

            if (!IO.Directory.Exists(UserFolder)) {
                IO.Directory.CreateDirectory(UserFolder);
            }

            if (!IO.Directory.Exists(DatabaseFolder)) {
                IO.Directory.CreateDirectory(DatabaseFolder);
            }

            if (!IO.Directory.Exists(AttachmentsFolder)) {
                IO.Directory.CreateDirectory(AttachmentsFolder);
            }

            if (!IO.Directory.Exists(LocalAttachmentsFolder)) {
                IO.Directory.CreateDirectory(LocalAttachmentsFolder);
            }

            // Android's media scanner skips folders containing .nomedia, which keeps attachments
            // out of media galleries; Dispose closes the stream that File.Create leaves open.
            if (!FileExists(Combine(AttachmentsFolder, ".nomedia"))) {
                IO.File.Create(Combine(AttachmentsFolder, ".nomedia")).Dispose();
            }

            if (!FileExists(Combine(LocalAttachmentsFolder, ".nomedia"))) {
                IO.File.Create(Combine(LocalAttachmentsFolder, ".nomedia")).Dispose();
            }
        }

        private string Combine(string first, string second) {
            // Path.Combine returns second unchanged when it is rooted, so a MainFolder starting
            // with "/" would bypass external storage.
            return IO.Path.Combine(first, second);
        }
    }
}
