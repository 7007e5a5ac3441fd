/*
 * Sets up and refreshes the app's local SQLite store. VersionInfo is a table row keyed by a
 * version number. DbInit takes one repository object from the global container and uses it both as
 * the repository and as the local database. It creates the tables and seeds default settings, and
 * it replaces the company, address and country tables with API data. MigrationsFactory finds every
 * type registered as Migration and resolves an instance of each.
 */
using System;
using System.Linq;
using Autofac;
using Qualeria.MobileBackend.DAL;
using FenbeRio.Contact;
using FenbeRio.DataModel;
using SQLite;

namespace FenbeRio.DbMigrations
{
    public class VersionInfo
    {
        /// <summary>
        /// Version is the primary key, so each version number can have at most one row.
        /// </summary>
        [PrimaryKey]
        public long Version { get; set; }
        public DateTime AppliedOn { get; set; }
        public string Description { get; set; }
    }

    public class DbInit
    {
        private readonly IRepositoryService _repositoryService;
        private readonly ILocalDb _localDb;
        /// <summary>
        /// Both fields hold the same resolved object, so the table operations below work only if
        /// the repository implementation also implements ILocalDb.
        /// </summary>
        public DbInit()
        {
            _repositoryService = Qualeria.MobileBackend.AutoFac.Container.Resolve<IRepositoryService>();
            _localDb = _repositoryService as ILocalDb;
        }

        /// <summary>
        /// Initialize the database: Create all tables if they dont exists
        /// </summary>
        public void CreateDatabaseWithCheck()
        {
            // The repository is initialized before any table is created.
            _repositoryService.Initialize();

            // if SystemSettings could not be create then stop init
            if (!_localDb.TryCreateTable<SystemSettings>())
            {
                // Returning here means no other table is created, VersionInfo included, so
                // IsFirstRunOfApp will keep returning true.
                return;
            }
            _localDb.TryCreateTable<VersionInfo>();
            _localDb.TryCreateTable<AddressDb>();
            _localDb.TryCreateTable<ContactDb>();
            _localDb.TryCreateTable<Survey>();
            _localDb.TryCreateTable<Inspection>();
            _localDb.TryCreateTable<DrawingImage>();
            _localDb.TryCreateTable<Country>();
            _localDb.TryCreateTable<FenbeRio.Supplier.SupplierItem>();
            _localDb.TryCreateTable<FenbeRio.Supplier.ProductGroupItem>();
            _localDb.TryCreateTable<FenbeRio.Supplier.ProductItem>();
            _localDb.TryCreateTable<FenbeRio.Company.CompanyAddress>();
            _localDb.TryCreateTable<FenbeRio.Company.Company>();
            _localDb.TryCreateTable<Template>();
            _localDb.TryCreateTable<CostLines.Model.SurveyCostlineGroup>();
            _localDb.TryCreateTable<CostLines.Model.SurveyCostline>();
            _localDb.TryCreateTable<CostLines.Model.SurveyResource>();
            _localDb.TryCreateTable<Pages.Survey.Sections.Send.SendEmailDb>();

            // An empty result right after table creation marks the first bootstrap, so the default
            // settings row is added only once.
            var systemSettingItems = _repositoryService.Load<SystemSettings>();
            // First bootstrap of system - no systemsetting exits
            if (!systemSettingItems.Any())
            {
                var systemSetting = new SystemSettings
                {
                    SelectedTemplateName = "SmartTilbudTemplateStandard01.html"
                };
                // Add systemsettings
                _repositoryService.AddNew(systemSetting);
            }
        }
        /// <summary>
        /// Refresh Contact <see cref="Contact"/>from api.
        /// </summary>
        public void RefreshData()
        {
            // Contacts are refreshed first, so an exception there stops the company refresh before
            // any table is cleared.
            var contactService = Qualeria.MobileBackend.AutoFac.Container.Resolve<ContactService>();
            contactService.RefreshContacts();

            // Also Refresh company
            var apiCompanyService = Qualeria.MobileBackend.AutoFac.Container.Resolve<Company.IApiCompanyService>();
            // The company is fetched before the table is cleared, so a failed call leaves the
            // stored company in place.
            var companyItem = apiCompanyService.GetCompanyItem();
            // First delete all companys
            _localDb.ClearTable<Company.Company>();
            // Clearing and re-adding means rows missing from the new API data are removed, not
            // kept as stale entries.
            _repositoryService.AddOrUpdate(companyItem);
            // Also delete all defined companyAddresses
            _localDb.ClearTable<Company.CompanyAddress>();
            // Addresses come from the fetched company's own list, so the address table always
            // matches the company just stored.
            foreach (var address in companyItem.CompanyAddressesList)
            {
                _repositoryService.AddOrUpdate(address);
            }
        }
        /// <summary>
        /// Refresh countries from API.
        /// </summary>
        public void RefreshDictionaries()
        {
            var dictionariesServices = Qualeria.MobileBackend.AutoFac.Container.Resolve<Services.IDictionariesService>();
            // Countries are fetched before the table is cleared, so a failed call leaves the
            // stored countries in place.
            var countries = dictionariesServices.GetCountries();
            _localDb.ClearTable<Country>();
            foreach (var country in countries)
            {
                _repositoryService.AddOrUpdate(country);
            }
        }
        /// <summary>
        /// Is  called first in app
        /// </summary>
        /// <returns></returns>
        public bool IsFirstRunOfApp()
        {
            try
            {
                // The name is passed as a string, so it has to match the table name SQLite uses
                // for the VersionInfo class.
                if (!_localDb.IsTableCreated("VersionInfo"))
                {
                    return true;
                }
                var settings = _repositoryService.Load<SystemSettings>();
                return false;
            }
            catch (Exception)
            {
                // Any failure while checking is treated as a first run, which leads the caller
                // toward a fresh setup.
                return true;
            }
        }
    }
    public class MigrationsFactory
    {
        private readonly ILifetimeScope _scope;

        public MigrationsFactory(ILifetimeScope scope)
        {
            _scope = scope;
        }

        public Migration[] GetAllUpdaters()
        {
            // Add every implementation of Migration here
            var allMigratorInterFaceTypes = _scope.GetImplementingTypes<Migration>().ToList();

            // Create instance of every Migration
            var ret = new System.Collections.Generic.List<Migration>();
            foreach (var migratorInterface in allMigratorInterFaceTypes)
            {
                // Each instance comes from the global container, not from _scope, so the type must
                // be resolvable there as well.
                var migratorInstance = Qualeria.MobileBackend.AutoFac.Container.Resolve(migratorInterface) as Migration;
                ret.Add(migratorInstance);
            }
            // The array follows the order in which the registry returned the types; nothing here
            // sorts them by version.
            return ret.ToArray();
        }
    }
}
