using System.Xml.Linq;

namespace Fenlalio.CommonLibrary.Entities.Importexport
{
    /// <summary>
    /// How an entity type is exported to and imported from a sheet: XmlDefinition holds the
    /// Mappings element, from which the mappings and the property tree are read.
    /// </summary>
    public class ImpExpConfig : BaseEntity
    {
        public string ObjectName { get; set; }

        public string KeyOwner { get; set; }

        public string Description { get; set; }

        public string XmlDefinition { get; set; }

        public EntityList<ImpExpConfigMapping> Mappings { get; set; } = new EntityList<ImpExpConfigMapping>();

        public EntityList<ImpExpConfigEntityProperty> EntityProperties { get; set; } = new EntityList<ImpExpConfigEntityProperty>();
    }

    /// <summary>
    /// One column: the entity property path it holds and the column's name and position.
    /// </summary>
    public class ImpExpConfigMapping : BaseEntity
    {
        public string EntityPropertyName { get; set; }

        public string ExternalColumnName { get; set; }

        public int? ExternalColumnPosition { get; set; }

        public bool IsUsedToMatch { get; set; }

        public bool IsMandatory { get; set; }

        /// <summary>
        /// Adds a mapping for each Mapping element of the definition.
        /// </summary>
        public static void ConvertFromXml(string xmlDefinition, EntityList<ImpExpConfigMapping> mappings)
        {
            foreach (XElement element in XElement.Parse(xmlDefinition).Elements("Mapping"))
            {
                mappings.Add(new ImpExpConfigMapping
                {
                    EntityPropertyName = (string)element.Element("EntityPropertyName"),
                    ExternalColumnName = (string)element.Element("ExternalColumnName"),
                    IsUsedToMatch = (bool?)element.Attribute("IsUsedToMatch") ?? false,
                    IsMandatory = (bool?)element.Attribute("IsMandatory") ?? false
                });
            }
        }
    }

    /// <summary>
    /// A property in the tree of mapped properties; a nested object's properties are its
    /// ObjectPropertiesList.
    /// </summary>
    public class ImpExpConfigEntityProperty : BaseEntity
    {
        public string PropertyName { get; set; }

        public EntityList<ImpExpConfigEntityProperty> ObjectPropertiesList { get; set; } = new EntityList<ImpExpConfigEntityProperty>();

        /// <summary>
        /// Adds each mapped property path to the tree, one level per dotted part, sharing the
        /// levels that paths have in common.
        /// </summary>
        public static void ConvertFromXml(string xmlDefinition, EntityList<ImpExpConfigEntityProperty> properties)
        {
            foreach (XElement element in XElement.Parse(xmlDefinition).Elements("Mapping"))
            {
                EntityList<ImpExpConfigEntityProperty> level = properties;
                foreach (string part in ((string)element.Element("EntityPropertyName")).Split('.'))
                {
                    ImpExpConfigEntityProperty property = level.Find(p => p.PropertyName == part);
                    if (property == null)
                    {
                        property = new ImpExpConfigEntityProperty { PropertyName = part };
                        level.Add(property);
                    }
                    level = property.ObjectPropertiesList;
                }
            }
        }
    }
}
