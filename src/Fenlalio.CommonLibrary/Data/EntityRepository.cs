using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using Fenlalio.CommonLibrary.Entities;

namespace Fenlalio.CommonLibrary.Data
{
    /// <summary>
    /// Reads and writes the entities of one stored type; repositories of entities derive from it.
    /// </summary>
    public class EntityRepository<T> where T : BaseEntity, new()
    {
        private readonly string entityType;

        public EntityRepository()
            : this(typeof(T).Name)
        {
        }

        /// <summary>
        /// A repository whose rows are stored under entityType instead of the type's name.
        /// </summary>
        public EntityRepository(string entityType)
        {
            this.entityType = entityType;
        }

        /// <summary>
        /// The entity stored under the key, or null.
        /// </summary>
        protected T Get(string key)
        {
            return GetMany(new[] { key }).FirstOrDefault();
        }

        protected List<T> GetMany(IEnumerable<string> keys)
        {
            return EntityStore.Load(entityType, keys).Select(row => Read(row.Key, row.Value)).ToList();
        }

        protected void Save(T entity, string key)
        {
            entity.PersistAs(entityType, key);
        }

        private static T Read(long id, string xml)
        {
            var entity = new T();
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                entity.DeserializeFromXml(reader, null);
            }
            entity.Id = id;
            return entity;
        }
    }
}
