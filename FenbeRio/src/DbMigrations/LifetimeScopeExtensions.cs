/*
 * Lists the concrete types registered in an Autofac scope for service T, keeping only
 * reflection-activated registrations, so instance or delegate registrations are skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autofac;
using Autofac.Core;
using Autofac.Core.Activators.Reflection;

namespace FenbeRio.DbMigrations
{
    public static class LifetimeScopeExtensions
    {
        public static IEnumerable<Type> GetImplementingTypes<T>(this ILifetimeScope scope)
        {
            return scope.ComponentRegistry.RegistrationsFor(new TypedService(typeof(T))).Select(x => x.Activator)
                .OfType<ReflectionActivator>()
                .Select(x => x.LimitType);
        }
    }
}
