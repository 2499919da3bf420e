using Fenlalio.CommonLibrary.Collections;

namespace Fenlalio.CommonLibrary.Entities
{
    /// <summary>
    /// A list of entities, written in XML as the Items of its property.
    /// </summary>
    public class EntityList<T> : PagedList<T> where T : BaseEntity
    {
    }
}
