/*
 * Backs a settings screen. The constructor pulls the settings admin service and the file manager
 * service from the shared container. Init fills the two folder-size strings, and Save or Cancel
 * pass on to the settings service to persist or reload.
 */
using Autofac;
using Qualeria.MobileBackend;
using Qualeria.MobileBackend.Services;

namespace CMS.Cross.ViewModels.Settings
{
    public class SettingsViewModel
    {
        private readonly IFilesManagerService _filesManagerService;
 
        public string UserFolderSize { get; set; }
        public string MainFolderSize { get; set; }


        public ISettingsAdminService Settings { get; set; }

        /// <summary>
        /// Resolving here requires ServiceRegistrator.Startup to have registered these services
        /// before any view model is constructed.
        /// </summary>
        public SettingsViewModel()
        {
            Settings = AutoFac.Container.Resolve<ISettingsAdminService>();
            _filesManagerService = AutoFac.Container.Resolve<IFilesManagerService>();
        }

        public bool UnsavedChanges { get; set; }

        public void Init()
        {
            MainFolderSize = _filesManagerService.CalcMainFolderSize();
            UserFolderSize = _filesManagerService.CalcUserFolderSize();
        }

        public void Save()
        {
            Settings.SaveSettings();
        }

        public void Cancel()
        {
            Settings.ReloadSettings();
        }
    }
}
