using System;
using System.Collections.Generic;
using System.Reflection;
using Fenlalio.CommonLibrary.Entities;

namespace Fenlalio.CommonLibrary.Helpers
{
    /// <summary>
    /// Maps XML element names to the entity types that they are read into.
    /// </summary>
    public static class BaseEntityDeserializer
    {
        private static readonly Dictionary<string, Type> typeCodes = new Dictionary<string, Type>();

        /// <summary>
        /// Registers every concrete entity type of the assembly under its name.
        /// </summary>
        public static void AddAssemblyTypes(Assembly assembly)
        {
            lock (typeCodes)
            {
                foreach (Type type in assembly.GetTypes())
                {
                    if (!type.IsAbstract && typeof(BaseEntity).IsAssignableFrom(type))
                    {
                        typeCodes[type.Name] = type;
                    }
                }
            }
        }

        public static void ClearTypeCodesList()
        {
            lock (typeCodes)
            {
                typeCodes.Clear();
            }
        }

        /// <summary>
        /// The type registered under the element name, or null.
        /// </summary>
        public static Type GetEntityType(string elementName)
        {
            lock (typeCodes)
            {
                Type type;
                return typeCodes.TryGetValue(elementName, out type) ? type : null;
            }
        }
    }

    /// <summary>
    /// An entity that was written as a reference and is still to be written itself.
    /// </summary>
    public class BaseEntityToSerialize
    {
        public BaseEntity Entity { get; set; }

        public string Key { get; set; }

        public string Path { get; set; }
    }
}
