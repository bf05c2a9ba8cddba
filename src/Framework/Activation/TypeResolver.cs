using System;
using System.Linq;

namespace Framework.Activation
{
    /// <summary>Finds and creates types by name among the loaded assemblies.</summary>
    public static class TypeResolver
    {
        /// <summary>The type with the given full (or assembly-qualified) name, or null.</summary>
        public static Type GetTypeWithPartialName(string typeName, bool ignoreCase)
        {
            Type type = Type.GetType(typeName, false, ignoreCase);
            if (type != null)
            {
                return type;
            }
            string fullName = typeName.Split(',')[0].Trim();
            StringComparison comparison = ignoreCase ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;
            return AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fullName, false, ignoreCase))
                .FirstOrDefault(t => t != null && string.Equals(t.FullName, fullName, comparison));
        }

        public static object CreateInstance(string typeName)
        {
            return CreateInstance(typeName, new object[0]);
        }

        /// <summary>Creates the type with the constructor that takes <paramref name="args"/>.</summary>
        public static object CreateInstance(string typeName, object[] args)
        {
            Type type = GetTypeWithPartialName(typeName, false);
            if (type == null)
            {
                throw new TypeLoadException("The type '" + typeName + "' could not be found.");
            }
            return Activator.CreateInstance(type, args);
        }
    }
}
