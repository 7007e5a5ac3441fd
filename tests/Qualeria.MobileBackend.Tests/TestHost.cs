using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Model;
using Qualeria.MobileBackend.Services;
using Qualeria.MobileBackend.Services.Identity;
using Qualeria.MobileBackend.Utils;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;
using QualeriaBackend;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Qualeria.MobileBackend.Tests
{
    /// <summary>
    /// Wires 004 as ServiceRegistrator does, with the host's parts (paths, culture, notifications)
    /// played by the small classes below. AutoFac is static, so each start clears it first.
    /// </summary>
    public static class TestHost
    {
        public static string Start(Action<ContainerBuilder> register = null)
        {
            foreach (var name in new[] { "_builder", "_container" })
                typeof(AutoFac).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            var folder = Path.Combine(Path.GetTempPath(), "mb-tests", Guid.NewGuid().ToString("N"));
            ServiceRegistrator.Startup();
            var builder = AutoFac.Builder;
            builder.RegisterInstance(new FolderPaths(folder)).As<IPathHelper>();
            builder.RegisterInstance(new Culture()).As<ICultureService>();
            builder.RegisterInstance(new Notifications()).As<INotificationService>();
            register?.Invoke(builder);
            ServiceRegistrator.AddLocalizedTexts();
            AutoFac.Resolve<IRepositoryService>().Initialize();
            return folder;
        }

        /// <summary>
        /// Starts the backend stand-in in process and wires 004 to it, signed in as TestLogon.User.
        /// </summary>
        public static BackendHost StartOnline()
        {
            var backend = BackendHost.Start(Path.Combine(Path.GetTempPath(), "mb-tests", Guid.NewGuid().ToString("N"), "backend"));
            Start(builder =>
            {
                builder.RegisterInstance(new TestConstants(backend.BaseUri)).As<IConstants>();
                builder.RegisterType<TestLogon>().As<ILogonService>().SingleInstance();
                builder.RegisterInstance(new Connectivity()).As<IConnectivityService>();
                builder.RegisterInstance(new FileSystem()).As<IFileSystemService>();
            });
            return backend;
        }
    }

    public class TestConstants : ConstantsBase
    {
        private readonly Uri _server;
        public TestConstants(Uri server) { _server = server; }
        public override List<int> AcceptedLicenses => new List<int> { 1 };
        public override Uri BackendUri => _server;
        public override int BackendVersion => 1;
        public override Uri IdentityApiUri => _server;
        public override string CrashReportEmail => "";
        public override string IdentityApiLogon => "";
        public override string IdentityApiCurrent => "";
        public override string VersionServiceUrl => "";
        public override string ClientId => "fenberio-android";
        public override string ClientSecret => "fenberio-local-secret";
        public override string MainFolder => "";
        public override string DatabaseName => "test.db3";
    }

    /// <summary>
    /// The host's ILogonService (003 on a device): keeps one token, got by password through 004.
    /// </summary>
    public class TestLogon : ILogonService
    {
        public const string User = "anna", Password = "anna-pass";
        private readonly ILogonServiceInternal _logon;
        public Token Token;
        public TestLogon(ILogonServiceInternal logon) { _logon = logon; }
        public void ReLogon() => Token = _logon.Logon(User, Password);
        public void Logout() => Token = null;
        public string GetToken(string username = null) { if (Token == null) ReLogon(); return Token.SecurityToken; }
    }

    public class Connectivity : IConnectivityService
    {
        public void Refresh() { }
        public bool IsOnline => true;
        public ConnectivityState GetState() => ConnectivityState.WiFi;
        public event EventHandler<ConnectivityStateChanged> ConnectivityChanged;
    }

    public class FileSystem : IFileSystemService
    {
        public bool Exists(string path) => File.Exists(path) || Directory.Exists(path);
        public bool DirectoryExists(string path) => Directory.Exists(path);
        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
        public void WriteAllBytes(string fileName, byte[] data) => File.WriteAllBytes(fileName, data);
        public byte[] ReadAllBytes(string filename) => File.ReadAllBytes(filename);
        public string ReadAllText(string filename) => File.ReadAllText(filename);
        public string[] GetFilesFromDirectory(string path, string searchPattern, Services.SearchOption searchOption) => Directory.GetFiles(path, searchPattern, (System.IO.SearchOption)searchOption);
        public string GetFileNameFromPath(string path) => Path.GetFileName(path);
        public DateTime GetLastAccessTime(string path) => File.GetLastAccessTime(path);
        public long GetFileSize(string path) => new FileInfo(path).Length;
        public void Delete(string fullFilePath) => File.Delete(fullFilePath);
    }

    public class FolderPaths : IPathHelper
    {
        public FolderPaths(string folder) { MainFolder = folder; }
        public string MainFolder { get; set; }
        public string UserFolder => Path.Combine(MainFolder, "user");
        public string DatabaseFolder => UserFolder;
        public string DatabasePath => Path.Combine(DatabaseFolder, "test.db3");
        public string AttachmentsFolder => Path.Combine(UserFolder, "attachments");
        public string LocalAttachmentsFolder => Path.Combine(AttachmentsFolder, "local");
        public bool FileExists(string path) => File.Exists(path);
        public void DeleteFile(string path) => File.Delete(path);
        public void Initialize() { CreateDirectory(DatabaseFolder); CreateDirectory(LocalAttachmentsFolder); }
        public void CreateDirectory(string path) => Directory.CreateDirectory(path);
    }

    public class Culture : ICultureService
    {
        public static string Language = "en-GB";
        public string GetLanguageCode() => Language;
        public string GetLanguage() => Language.Substring(0, 2);
        public string GetCountry() => Language.Substring(3);
    }

    public class Notifications : INotificationService
    {
        public readonly List<string> Shown = new List<string>();
        public void AddNotification(string title, string message, int? messageId = null) => Shown.Add(title + ": " + message);
        public void AddNotification(List<string> messages, int? messageId = null) => Shown.AddRange(messages);
        public void AddError(string title, string message, int? messageId = null) => Shown.Add("error " + title + ": " + message);
        public void AddError(List<string> messages, int? messageId = null) => Shown.AddRange(messages);
        public int ReportProgress(string title, string message, int progress, int max, int? messageId = null) => messageId ?? 1;
        public int ReportProgress(string title, string message, int? messageId = null) => messageId ?? 1;
        public void CancelNotification(int messageId) => Shown.Add("cancel " + messageId);
    }
}
