using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Transactions;
using System.Xml;
using Fenlalio.CommonLibrary.Data;
using Fenlalio.CommonLibrary.Helpers;
using Fenlalio.CommonLibrary.Serialization.Attributes;

namespace Fenlalio.CommonLibrary.Entities
{
    /// <summary>
    /// Base of every entity: its identity, its XML form and its persistence as one document.
    /// In XML an entity is an element named by its type; simple values are attributes, a child
    /// entity is wrapped in an element named by its property, a list of entities is an Items
    /// element inside its property's element.
    /// </summary>
    public abstract class BaseEntity
    {
        private Guid instanceKey = Guid.NewGuid();

        private bool markedNew;

        public long Id { get; set; }

        public int VersionNumber { get; set; }

        /// <summary>
        /// The options of every transaction scope that entities are written in.
        /// </summary>
        public static TransactionOptions DefaultTransactionOptions
        {
            get
            {
                return new TransactionOptions
                {
                    IsolationLevel = IsolationLevel.ReadCommitted,
                    Timeout = TransactionManager.DefaultTimeout
                };
            }
        }

        #region Identity

        /// <summary>
        /// The type's name and the business identifier (UniqueIdentifier, else Code); an entity
        /// without one is known by its stored Id, else by the instance.
        /// </summary>
        public virtual string GetExtendedEntityKey()
        {
            string businessKey = GetBusinessKey();
            string key = businessKey ?? (Id != 0 ? Id.ToString(CultureInfo.InvariantCulture) : instanceKey.ToString());
            return GetType().Name + ":" + key;
        }

        /// <summary>
        /// Makes this entity a new one: not stored, and with a new UniqueIdentifier (a new Guid,
        /// or none for a string, which the next Persist gives).
        /// </summary>
        public void MarkNew()
        {
            Id = 0;
            VersionNumber = 0;
            instanceKey = Guid.NewGuid();
            markedNew = true;
            PropertyInfo property = GetType().GetProperty("UniqueIdentifier");
            if (property != null && property.PropertyType == typeof(Guid))
            {
                property.SetValue(this, Guid.NewGuid(), null);
            }
            else if (property != null && property.PropertyType == typeof(string))
            {
                property.SetValue(this, null, null);
            }
        }

        /// <summary>
        /// Equal when of one type and with one extended key; two entities that have no business
        /// key, no stored Id and were not marked new are equal when their XML forms are the same.
        /// </summary>
        public override bool Equals(object obj)
        {
            var other = obj as BaseEntity;
            if (other == null || other.GetType() != GetType())
            {
                return false;
            }
            if (IsKnownByValue() && other.IsKnownByValue())
            {
                return other.ToXml() == ToXml();
            }
            return other.GetExtendedEntityKey() == GetExtendedEntityKey();
        }

        public override int GetHashCode()
        {
            return (IsKnownByValue() ? ToXml() : GetExtendedEntityKey()).GetHashCode();
        }

        private bool IsKnownByValue()
        {
            return !markedNew && Id == 0 && GetBusinessKey() == null;
        }

        internal BaseEntity CopyTree(bool asNew)
        {
            var copy = (BaseEntity)MemberwiseClone();
            foreach (PropertyInfo property in GetSerializedProperties(GetType()))
            {
                object value = property.GetValue(this, null);
                var child = value as BaseEntity;
                if (child != null)
                {
                    property.SetValue(copy, child.CopyTree(asNew), null);
                }
                else if (value != null && IsEntityList(property.PropertyType))
                {
                    var list = (IList)Activator.CreateInstance(property.PropertyType);
                    foreach (BaseEntity item in (IList)value)
                    {
                        list.Add(item.CopyTree(asNew));
                    }
                    property.SetValue(copy, list, null);
                }
            }
            if (asNew)
            {
                copy.MarkNew();
            }
            return copy;
        }

        private string GetBusinessKey()
        {
            PropertyInfo property = GetType().GetProperty("UniqueIdentifier") ?? GetType().GetProperty("Code");
            object value = property == null ? null : property.GetValue(this, null);
            if (value == null || value.Equals(string.Empty) || value.Equals(Guid.Empty))
            {
                return null;
            }
            return ToText(value);
        }

        #endregion

        #region Persistence

        /// <summary>
        /// Inserts or updates this entity's document, keyed by its business identifier.
        /// </summary>
        public virtual void Persist()
        {
            PersistAs(GetType().Name, GetBusinessKey());
        }

        internal void PersistAs(string entityType, string key)
        {
            if (key == null)
            {
                throw new InvalidOperationException(GetType().Name + " has no identifier to be stored under.");
            }
            VersionNumber++;
            Id = EntityStore.Save(entityType, key, ToXml());
        }

        private string ToXml()
        {
            var xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                SerializeToXml(writer, null);
            }
            return xml.ToString();
        }

        #endregion

        #region XML

        /// <summary>
        /// Writes this entity as an element named elementName, or by its type when null.
        /// </summary>
        public void SerializeToXml(XmlWriter writer, string elementName)
        {
            SerializeToXml(writer, elementName, null, null);
        }

        /// <summary>
        /// As the two-argument form; with a dictionary, the lists marked SerializeAsReference are
        /// written as keys, and their entities are handed out in the dictionary under those keys,
        /// with the property path below path.
        /// </summary>
        public void SerializeToXml(XmlWriter writer, string elementName, Dictionary<string, BaseEntityToSerialize> references, string path)
        {
            writer.WriteStartElement(elementName ?? GetType().Name);
            List<PropertyInfo> properties = GetSerializedProperties(GetType());
            foreach (PropertyInfo property in properties.Where(p => IsSimple(p.PropertyType)))
            {
                object value = property.GetValue(this, null);
                if (value != null)
                {
                    writer.WriteAttributeString(property.Name, ToText(value));
                }
            }
            foreach (PropertyInfo property in properties.Where(p => !IsSimple(p.PropertyType)))
            {
                object value = property.GetValue(this, null);
                string propertyPath = path == null ? property.Name : path + "." + property.Name;
                if (value == null)
                {
                    continue;
                }
                writer.WriteStartElement(property.Name);
                if (!IsEntityList(property.PropertyType))
                {
                    ((BaseEntity)value).SerializeToXml(writer, null, references, propertyPath);
                }
                else if (references != null && property.IsDefined(typeof(SerializeAsReferenceAttribute), true))
                {
                    writer.WriteStartElement("References");
                    foreach (BaseEntity item in (IList)value)
                    {
                        string key = item.GetExtendedEntityKey();
                        writer.WriteElementString("Key", key);
                        references[key] = new BaseEntityToSerialize { Entity = item, Key = key, Path = propertyPath };
                    }
                    writer.WriteEndElement();
                }
                else
                {
                    writer.WriteStartElement("Items");
                    foreach (BaseEntity item in (IList)value)
                    {
                        item.SerializeToXml(writer, null, references, propertyPath);
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Reads this entity from the element the reader stands on (or from the next element
        /// named elementName); attributes and elements without a matching property are skipped.
        /// The reader is left on the element's last node.
        /// </summary>
        public void DeserializeFromXml(XmlReader reader, string elementName)
        {
            reader.MoveToContent();
            if (elementName != null && reader.Name != elementName)
            {
                reader.ReadToFollowing(elementName);
            }
            Dictionary<string, PropertyInfo> properties = GetSerializedProperties(GetType()).ToDictionary(p => p.Name);
            PropertyInfo property;
            if (reader.MoveToFirstAttribute())
            {
                do
                {
                    if (properties.TryGetValue(reader.Name, out property) && IsSimple(property.PropertyType))
                    {
                        property.SetValue(this, FromText(reader.Value, property.PropertyType), null);
                    }
                }
                while (reader.MoveToNextAttribute());
                reader.MoveToElement();
            }
            ForEachChild(reader, () =>
            {
                if (!properties.TryGetValue(reader.Name, out property) || IsSimple(property.PropertyType))
                {
                    SkipElement(reader);
                }
                else if (IsEntityList(property.PropertyType))
                {
                    var list = (IList)Activator.CreateInstance(property.PropertyType);
                    Type itemType = property.PropertyType.GetGenericArguments()[0];
                    ForEachChild(reader, () =>
                    {
                        if (reader.Name == "Items")
                        {
                            ForEachChild(reader, () => list.Add(ReadEntity(reader, itemType)));
                        }
                        else
                        {
                            SkipElement(reader);
                        }
                    });
                    property.SetValue(this, list, null);
                }
                else
                {
                    ForEachChild(reader, () => property.SetValue(this, ReadEntity(reader, property.PropertyType), null));
                }
            });
        }

        private static BaseEntity ReadEntity(XmlReader reader, Type declaredType)
        {
            Type type = BaseEntityDeserializer.GetEntityType(reader.Name);
            if (type == null || !declaredType.IsAssignableFrom(type))
            {
                type = declaredType;
            }
            var entity = (BaseEntity)Activator.CreateInstance(type);
            entity.DeserializeFromXml(reader, null);
            return entity;
        }

        /// <summary>
        /// Calls readChild on each child element; readChild leaves the reader on that child's
        /// last node. Ends on the element's end (or on the element itself when empty).
        /// </summary>
        private static void ForEachChild(XmlReader reader, Action readChild)
        {
            if (reader.IsEmptyElement)
            {
                return;
            }
            int depth = reader.Depth;
            while (reader.Read() && reader.Depth > depth)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    readChild();
                }
            }
        }

        private static void SkipElement(XmlReader reader)
        {
            ForEachChild(reader, () => SkipElement(reader));
        }

        private static List<PropertyInfo> GetSerializedProperties(Type type)
        {
            return type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .Where(p => IsSimple(p.PropertyType) || typeof(BaseEntity).IsAssignableFrom(p.PropertyType) || IsEntityList(p.PropertyType))
                .OrderBy(p => p.Name == "Id" ? 0 : p.Name == "VersionNumber" ? 1 : 2)
                .ThenBy(p => p.Name, StringComparer.Ordinal)
                .ToList();
        }

        private static bool IsSimple(Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || type == typeof(DateTime) || type == typeof(Guid);
        }

        private static bool IsEntityList(Type type)
        {
            return type.IsGenericType && typeof(IList).IsAssignableFrom(type)
                && typeof(BaseEntity).IsAssignableFrom(type.GetGenericArguments()[0]);
        }

        private static string ToText(object value)
        {
            if (value is DateTime)
            {
                return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
            }
            var formattable = value as IFormattable;
            return formattable != null && !(value is Enum) ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
        }

        private static object FromText(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type.IsEnum)
            {
                return Enum.Parse(type, text);
            }
            if (type == typeof(DateTime))
            {
                return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        #endregion
    }

    /// <summary>
    /// Copies of entities.
    /// </summary>
    public static class BaseEntityExtensions
    {
        /// <summary>
        /// A deep copy of the entity, its child entities and lists; with asNew every copied
        /// entity is marked new, so none of them equals its original.
        /// </summary>
        public static T Clone<T>(this T entity, bool asNew) where T : BaseEntity
        {
            return (T)entity.CopyTree(asNew);
        }
    }
}
