/*
 * Fills the shared Autofac builder, reached through the static import, with the app's services,
 * repository, database set-up and migrations. Configure must run before that builder becomes the
 * container the rest of the code resolves from. Order matters here because in Autofac the last
 * registration of a service is its default.
 */
using Autofac;
using FenbeRio.Contact;
using FenbeRio.Contact.Commands;
using FenbeRio.CostLines;
using FenbeRio.CostLines.Query;
using FenbeRio.DataModel;
using FenbeRio.DbMigrations;
using FenbeRio.Services;
using Qualeria.MobileBackend.DAL;
using System.Linq;
using System.Reflection;
using Xamarin.Forms;
using static Qualeria.MobileBackend.AutoFac;

namespace FenbeRio.DataModel
{
    public static class AutofacConfiguration
    {
        public static void Configure()
        {
            var currentAssembly = typeof(App).GetTypeInfo();
            // Each type in the App assembly whose name ends in "Service" is exposed under all its
            // interfaces as one shared instance. An explicit registration below for the same
            // interface comes later and so becomes the default.
            Builder.RegisterAssemblyTypes(currentAssembly.Assembly)
            .Where(t => t.Name.EndsWith("Service"))
            .AsImplementedInterfaces()
            .SingleInstance();

            Builder.RegisterType<ExtendedRepositoryService>().As<IRepositoryService>().SingleInstance();

            // ILocalDb is not built separately. It is the singleton repository cast to that
            // interface, so resolving it needs the built Container. The cast gives null if the
            // repository does not implement ILocalDb.
            Builder.Register(context => Container.Resolve<IRepositoryService>() as ILocalDb)
                .As<ILocalDb>().SingleInstance();

            Builder.RegisterType<UpdateService>().As<IUpdateService>().SingleInstance();

            Builder.RegisterType<ImageService>().AsSelf();
            Builder.RegisterType<TakePhotoService>().AsSelf();
            Builder.RegisterType<ContactCommandService>().AsSelf();
            Builder.RegisterType<ContactService>().AsSelf();
            Builder.RegisterType<CreateContactCommandService>().AsSelf();
            Builder.RegisterType<UpdateContactCommandService>().AsSelf();
            Builder.RegisterType<CostLinesService>().AsSelf();
            Builder.RegisterType<FakeCostLineGroupRegisterService>().As<ICostLineGroupRegisterService>().SingleInstance();
            Builder.RegisterType<MigrationsFactory>().AsSelf();
            Builder.RegisterType<DbInit>().AsSelf();

            // BaseType is compared exactly, so only direct subclasses of Migration match. Each
            // resolve gives a new instance, whether asked for as Migration or as the concrete
            // type.
            Builder.RegisterAssemblyTypes(currentAssembly.Assembly)
                .Where(t => (t.GetTypeInfo().BaseType == typeof(Migration)))
                .As<Migration>().AsSelf().InstancePerDependency();
        }
    }
}
