using System;
using Fenlalio.CommonLibrary.Entities.Common;

namespace Fenlalio.CommonLibrary.Entities.Documents
{
    /// <summary>
    /// States of a document.
    /// </summary>
    public enum DocumentStateEnum
    {
        Pending,
        Available
    }

    /// <summary>
    /// States of a stored file.
    /// </summary>
    public enum FileStateEnum
    {
        Available
    }

    /// <summary>
    /// A document: its file, its owners and its signatures.
    /// </summary>
    public class Document : BaseEntity
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public long Size { get; set; }

        public DocumentStateEnum State { get; set; }

        public string Type { get; set; }

        public DateTime UploadedDateTime { get; set; }

        public File File { get; set; }

        public EntityList<Owner> Owners { get; set; } = new EntityList<Owner>();

        public EntityList<Signature> Signatures { get; set; } = new EntityList<Signature>();
    }

    /// <summary>
    /// The stored file of a document.
    /// </summary>
    public class File : BaseEntity
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public FileStateEnum State { get; set; }

        public string Hash { get; set; }

        public bool IsEditable { get; set; }

        public string Storage { get; set; }
    }

    /// <summary>
    /// A signature on a document.
    /// </summary>
    public class Signature : BaseEntity
    {
        public string Name { get; set; }

        public string SignedBy { get; set; }

        public string Description { get; set; }
    }
}
