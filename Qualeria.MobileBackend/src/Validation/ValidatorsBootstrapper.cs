/*
 * Discovers command validators by reflection and returns maps from command type to validator type.
 * A type qualifies when CommandInputValidator<> appears anywhere in its base chain; its key is the
 * first generic argument of its direct base type.
 */
using Qualeria.Domain.Commands;
using Qualeria.Domain.Validation;
using System;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;

namespace Qualeria.MobileBackend.Validation
{
    public class ValidatorsBootstrapper
    {
        public static Dictionary<Type, Type> GetValidatorsFromAssembly(Assembly[] assemblies)
        {
            // Merges all assemblies into one map; ToDictionary throws ArgumentException if two
            // assemblies register the same command type.
            return assemblies.SelectMany(GetValidatorsFromAssembly).ToDictionary(c => c.Key, c => c.Value);
        }

        /// <summary>
        /// This method gets a dictionary where TKey = commandtype, and TValue = the validator type
        /// </summary>
        /// <param name="assembly">Assembly where the commands can be found</param>
        /// <returns></returns>
        public static Dictionary<Type, Type> GetValidatorsFromAssembly(Assembly assembly)
        {
            return FindValidators(assembly);
        }

        /// <summary>
        /// Scans only the assembly that contains this class.
        /// </summary>
        public static Dictionary<Type, Type> StartUp()
        {
            return FindValidators(typeof(ValidatorsBootstrapper).GetTypeInfo().Assembly);
        }

        public static Dictionary<Type, Type> FindValidators(Assembly assembly)
        {
            // For class FooValidator : CommandInputValidator<FooCommand>, the entry is FooCommand
            // → FooValidator; two validators keyed to one command make ToDictionary throw.
            return assembly.DefinedTypes
                        .Where(x => IsSubclassOfRawGeneric(typeof(CommandInputValidator<>), x.AsType()))
                        .Where(c => c.BaseType != null && c.BaseType.GenericTypeArguments.Any())
                        .ToDictionary(c => c.BaseType.GenericTypeArguments.First(), c => c.AsType());
        }


        /// <summary>
        /// Walks toCheck and its base types up to object, comparing the generic type definition at
        /// each level with the open generic.
        /// </summary>
        private static bool IsSubclassOfRawGeneric(Type generic, Type toCheck)
        {
            while (toCheck != null && toCheck != typeof(object))
            {
                var tc = toCheck.GetTypeInfo();
                var cur = tc.IsGenericType ? tc.GetGenericTypeDefinition().GetTypeInfo() : tc;
                if (generic.GetTypeInfo().Equals(cur))
                {
                    return true;
                }

                toCheck = tc.BaseType;
            }
            return false;
        }

    }
}
