using System;
using System.Linq;
using Qualeria.MobileBackend.DAL;

namespace FenbeRio.DbMigrations
{
    public class UpdateService : IUpdateService
    {
        private readonly MigrationsFactory _migrationsFactory;
        private readonly IRepositoryService _repositoryService;

        public UpdateService(MigrationsFactory migrationsFactory, IRepositoryService repositoryService)
        {
            _migrationsFactory = migrationsFactory;
            _repositoryService = repositoryService;
        }

        /// <summary>
        /// Each migration is recorded right after it is applied, so one that throws is tried again
        /// on the next update and the ones before it are not.
        /// </summary>
        public void Update()
        {
            var applied = _repositoryService.Load<VersionInfo>().Select(x => x.Version).ToList();
            foreach (var migration in _migrationsFactory.GetAllUpdaters().Where(x => !applied.Contains(x.Version)).OrderBy(x => x.Version))
            {
                migration.Apply();
                _repositoryService.AddNew(new VersionInfo { Version = migration.Version, AppliedOn = DateTime.Now, Description = migration.Description });
            }
        }
    }
}
