// Stand-in for AutoMapper 8's static Mapper API (Mapper.Initialize, Mapper.Map), which AutoMapper
// 14 no longer has: one configuration and mapper, handed on to AutoMapper 14. It is in namespace
// FenbeRio so the app's unqualified Mapper calls bind to it.
using System;
using AutoMapper;

namespace FenbeRio
{
    public static class Mapper
    {
        public static IConfigurationProvider Configuration { get; private set; }

        public static IMapper Instance { get; private set; }

        public static void Initialize(Action<IMapperConfigurationExpression> config)
        {
            Configuration = new MapperConfiguration(config);
            Instance = Configuration.CreateMapper();
        }

        public static TDestination Map<TSource, TDestination>(TSource source)
        {
            return Instance.Map<TSource, TDestination>(source);
        }

        public static TDestination Map<TSource, TDestination>(TSource source, TDestination destination)
        {
            return Instance.Map(source, destination);
        }
    }
}
