/*
 * Keeps one shared Autofac builder and one container for the whole process behind static members.
 * Registrations go to Builder first; after that, Container or Resolve hands out services.
 */
using Autofac;

namespace Qualeria.MobileBackend
{
    public static class AutoFac
    {
        private static ContainerBuilder _builder;
        private static IContainer _container;

        public static ContainerBuilder Builder
        {
            get
            {
                if (_builder == null)
                    _builder = new ContainerBuilder();
                return _builder;
            }
        }

        public static IContainer Container
        {
            get
            {
                // Container throws unless Builder has been read at least once.
                if (_builder == null)
                    throw new System.Exception("The IoC builder must be set up before you can get a container");

                // The container is built on first access and then cached, so registrations added
                // to Builder afterwards never reach it.
                if (_container == null)
                    _container = _builder.Build();

                return _container;
            }
        }

        public static T Resolve<T>() 
        {
            return Container.Resolve<T>();
        }
    }
}
