using System;

namespace Fenlalio.CommonLibrary.Serialization.Attributes
{
    /// <summary>
    /// Marks a list of entities that BaseEntity.SerializeToXml, given a dictionary, writes as
    /// keys only, handing the entities out in the dictionary to be written on their own.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SerializeAsReferenceAttribute : Attribute
    {
    }
}
