/*
 * Declares the message entity and the enums for its state, kind and delivery route; the enums only
 * name values and carry no behaviour. A Message keeps its sender codes, subject, body, date and
 * flags as plain properties, and its attached documents in an EntityList of Document.
 */
using System;
using Fenlalio.CommonLibrary.Entities.Documents;
using Fenlalio.CommonLibrary.Serialization.Attributes;

namespace Fenlalio.CommonLibrary.Entities.Messages
{
    /// <summary>
    /// States of a message.
    /// </summary>
    public enum MessageStateEnum
    {
        Pending,
        Sent
    }

    /// <summary>
    /// Kinds of message.
    /// </summary>
    public enum MessageTypeEnum
    {
        FinalReport
    }

    /// <summary>
    /// How a message is sent.
    /// </summary>
    public enum SendOptionsEnum
    {
        MessageBox,
        Email,
        Both
    }

    /// <summary>
    /// A message between parties, with its attached documents.
    /// </summary>
    public class Message : BaseEntity
    {
        public Guid UniqueIdentifier { get; set; }

        public bool EnableAttachments { get; set; }

        public string From { get; set; }

        public bool HasAttachments { get; set; }

        public string MessageBody { get; set; }

        public DateTime MessageDate { get; set; }

        public MessageStateEnum MessageState { get; set; }

        public MessageTypeEnum MessageType { get; set; }

        public string ObjectReference { get; set; }

        public SendOptionsEnum SendOptions { get; set; }

        public string SentByCompanyCode { get; set; }

        public string SentByUserCode { get; set; }

        public string Subject { get; set; }

        public bool isRead { get; set; }

        public bool isSent { get; set; }

        public bool isSigned { get; set; }

        /// <summary>
        /// Because of this attribute, when a message is serialized with a dictionary, its attached
        /// documents are written inside it as references only and are handed out through that
        /// dictionary to be written separately.
        /// </summary>
        [SerializeAsReference]
        public EntityList<Document> Attachments { get; set; } = new EntityList<Document>();
    }
}
