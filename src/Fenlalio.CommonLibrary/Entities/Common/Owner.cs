namespace Fenlalio.CommonLibrary.Entities.Common
{
    /// <summary>
    /// A company or user that owns a document.
    /// </summary>
    public class Owner : BaseEntity
    {
        public string Code { get; set; }

        public string Description { get; set; }

        public string OwnerType { get; set; }
    }
}
