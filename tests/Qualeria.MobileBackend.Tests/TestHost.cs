using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.DAL;
using Qualeria.MobileBackend.Utils.Messages;
using Qualeria.MobileBackend.Validation;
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
    }

    public class FolderPaths : IPathHelper
    {
        public FolderPaths(string folder) { MainFolder = folder; }
        public string MainFolder { get; }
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
