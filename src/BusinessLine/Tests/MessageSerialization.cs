/*
 * Round-trips a Message with one attached Document through XML using the entity library's
 * SerializeToXml and DeserializeFromXml, in two layouts. In the first, attachments are written
 * inline inside the Message element. In the second, attachments are written as keyed references,
 * and each Document is emitted afterwards as a sibling under a MessageWithAttachments wrapper.
 * NewMessage and NewDocument build fresh fixtures with a new Guid and the current UTC time on each
 * call, so two calls never yield identical data. The private helpers wrap writer and reader setup,
 * and tests feed their output back into each other and compare the results with Equals. SetUp
 * registers types with BaseEntityDeserializer before each test and TearDown clears that list
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using AlneDex.Entities.Marketplace.TenderingSupport;
using NUnit.Framework;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Documents;
using Fenlalio.CommonLibrary.Entities.Messages;
using Fenlalio.CommonLibrary.Helpers;

namespace AlneDex.BusinessLine.Tests
{
    public class MessageSerialization
    {
        #region Setup and TearDown

        /// <summary>
        /// Registers the types of the assembly that holds Document with BaseEntityDeserializer, so
        /// they are known when a test reads XML back; NUnit runs this before each test.
        /// </summary>
        [SetUp]
        public void SetUp()
        {
            BaseEntityDeserializer.AddAssemblyTypes(typeof(Document).Assembly);
        }

        /// <summary>
        /// Empties the registered type codes after each test, so registrations made for one test do
        /// not carry over into the next.
        /// </summary>
        [TearDown]
        public void TearDown()
        {
            BaseEntityDeserializer.ClearTypeCodesList();
        }

        #endregion

        #region Serialization/Deserialization tests (Xml Writer/Reader)


        /// <summary>
        /// Only checks that serialization completes without throwing; the XML is printed for
        /// inspection.
        /// </summary>
        [Test]
        public void MessageSerializeDefault()
        {
            Message message = NewMessage();
            var xml = SerializeToXml(message);
            System.Console.WriteLine(xml);
        }

        [Test]
        public void MessageDeserializeDefault()
        {
            // Fixed sample in the inline layout, where Attachments holds Items containing the full
            // Document with its nested File, Owners and Signatures; the test passes if reading it
            // does not throw.
            var message = DeserializeFromXml(@"<?xml version=""1.0"" encoding=""utf-16""?><Message Id=""0"" VersionNumber=""0"" EnableAttachments=""True"" From=""MP:PT1|PT1.PPI.2|PT1.BDOS.2|General Message Box"" HasAttachments=""True"" MessageBody=""MessageSerialization"" MessageDate=""2011-07-19T19:48:03.4222922"" MessageState=""Sent"" MessageType=""FinalReport"" ObjectReference=""MessageSerialization"" SendOptions=""Both"" SentByCompanyCode=""sampleco"" SentByUserCode=""sampleuser"" Subject=""Tests MessageSerialization"" UniqueIdentifier=""590896f2-f7d4-4913-b482-a1776b7af722"" isRead=""False"" isSent=""True"" isSigned=""False""><Attachments><Items><Document Id=""0"" VersionNumber=""0"" Description=""Tests MessageSerialization"" HasEmbeddedSignature=""False"" HasSerializedContent=""False"" IsCompressed=""False"" IsEncrypted=""False"" IsSigned=""False"" Name=""NewDocument Test"" Size=""123"" State=""Available"" Type=""txt"" UploadedDateTime=""2011-07-19T19:48:03.4222922""><File><File Id=""0"" VersionNumber=""0"" Description=""File in MessageSerialization Tests"" Hash=""Dummy HASH 3ea37397-7694-493d-887d-10c41caaa68b"" Name=""File Test"" State=""Available"" Storage=""File"" /></File><Owners><Items><Owner Id=""0"" VersionNumber=""0"" Code=""sampleco"" Description=""a document owned by sampleco MessageSerialization"" OwnerType=""Company"" /></Items></Owners><Signatures><Items><Signature Id=""0"" VersionNumber=""0"" Description=""Signature in MessageSerialization Tests"" HasEmbeddedSignature=""False"" IsTimeStamp=""False"" Name=""Signature Test"" SignedBy=""sampleuser"" /></Items></Signatures></Document></Items></Attachments></Message>");
        }

        /// <summary>
        /// Serializes a fresh message, reads it back through the fragment reader in
        /// DeserializeFromXml, and expects the result to equal the original.
        /// </summary>
        public void MessageSerializeDefaultAndDeserializeDefault()
        {
            var message = NewMessage();
            var xml = SerializeToXml(message);
            var o = DeserializeFromXml(xml);
            Assert.IsTrue(message.Equals(o));
        }

        public void MessageSerializeDeserializeWithForceXML()
        {
            var message = NewMessage();
            var messageWithForceXML = new Message();
            var sb = new System.Text.StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                message.SerializeToXml(writer, null);
            }
            // The StringBuilder is read only after the using block has disposed the writer, which
            // flushes pending output, so the text is complete.
            var xml = sb.ToString();
            System.Console.WriteLine(xml);

            using (var reader = XmlReader.Create(new System.IO.StringReader(xml)))
            {
                // It is important to move to the 1st node, otherwise it fails.
                reader.Read(); reader.Read();
                // After the two Read calls the reader sits on the Message start element: the first
                // call stops at the XML declaration that XmlWriter.Create writes by default, and
                // the second stops at Message.
                messageWithForceXML.DeserializeFromXml(reader, null);
            }
            Assert.AreEqual(message, messageWithForceXML);
            // Each original attachment is looked up by Equals in the read-back list;
            // FirstOrDefault returns null when none matches, and the following AreEqual then
            // fails.
            foreach (var doc in message.Attachments)
            {
                var docWithForceXML = messageWithForceXML.Attachments.FirstOrDefault(desDoc =>
                        desDoc.Equals(doc));
                Assert.AreEqual(doc, docWithForceXML);
            }
        }



        #endregion

        #region Serialization/Deserialization of MessageWithAttachments tests (Xml Writer/Reader)

        // Just using the BaseEntity.SerializeToXml/DeserializeFrom
        public void MessageSerializeExtended()
        {
            // Writes the reference layout, in which attachments go out as separate Document
            // elements after the Message, and prints it.
            var message = NewMessage();
            var xml = SerializeMessageWithAttachmentsToXML(message);
            System.Console.WriteLine(xml);
        }

        // Just using the BaseEntity.SerializeToXml/DeserializeFrom
        public void MessageDeserializeFromExtended()
        {
            // Sample in the reference layout. The Message's Attachments element holds Existing and
            // Added id lists rather than documents, and the Document follows as a sibling of
            // Message inside MessageWithAttachments.
            var xml =
                @"<?xml version=""1.0"" encoding=""utf-16""?><MessageWithAttachments><Message Id=""0"" VersionNumber=""0"" EnableAttachments=""True"" From=""MP:PT1|PT1.PPI.2|PT1.BDOS.2|General Message Box"" HasAttachments=""True"" MessageBody=""MessageSerialization"" MessageDate=""2011-07-07T12:39:21.8597477"" MessageState=""Sent"" MessageType=""FinalReport"" ObjectReference=""MessageSerialization"" SendOptions=""Both"" SentByCompanyCode=""sampleco"" SentByUserCode=""sampleuser"" Subject=""Tests MessageSerialization"" UniqueIdentifier=""4f1a1109-a751-4914-803b-29692371391a"" isRead=""False"" isSent=""True"" isSigned=""False""><Attachments><Existing><Id>0</Id></Existing><Added><Id>0</Id></Added></Attachments></Message><Document Id=""0"" VersionNumber=""0"" Description=""Tests MessageSerialization"" HasEmbeddedSignature=""False"" IsCompressed=""False"" IsEncrypted=""False"" IsSigned=""False"" Name=""NewDocument Test"" Size=""0"" State=""Pending"" UploadedDateTime=""0001-01-01T00:00:00.0000000""><File><File Id=""0"" VersionNumber=""0"" Description=""File in MessageSerialization Tests"" Hash=""Dummy HASH d5c0bef2-62bc-458d-87f0-3583c74718f1"" Name=""File Test"" State=""Available"" Storage=""File"" /></File><Owners><Items><Owner Id=""0"" VersionNumber=""0"" Code=""sampleco"" Description=""a document owned by sampleco MessageSerialization"" OwnerType=""Company"" /></Items></Owners><Signatures><Items><Signature Id=""0"" VersionNumber=""0"" Description=""Signature in MessageSerialization Tests"" HasEmbeddedSignature=""False"" IsTimeStamp=""False"" Name=""Signature Test"" SignedBy=""sampleuser"" /></Items></Signatures></Document></MessageWithAttachments>";
            DeserializeMessageWithAttachmentsFromXML(xml);
        }

        public void MessageSerializeExtendedAndDeserialize()
        {
            // Same round trip as the inline test, but through the reference layout; the Document
            // read back is attached again by DeserializeMessageWithAttachmentsFromXML.
            var message = NewMessage();
            var xml = SerializeMessageWithAttachmentsToXML(message);
            Message deserializedMessage = DeserializeMessageWithAttachmentsFromXML(xml);
            Assert.IsTrue(message.Equals(deserializedMessage));
        }

        #endregion

        #region Common Methods

        private Message NewMessage()
        {
            // Every property is set explicitly so that equality checks compare populated values;
            // UniqueIdentifier and MessageDate change on each call.
            Message message = new Message()
            {
                EnableAttachments = true,
                From = "MP:PT1|PT1.PPI.2|PT1.BDOS.2|General Message Box",
                HasAttachments = true,
                MessageBody = "MessageSerialization",
                MessageDate = DateTime.UtcNow,
                MessageState = MessageStateEnum.Sent,
                MessageType = MessageTypeEnum.FinalReport,
                ObjectReference = "MessageSerialization",
                SendOptions = SendOptionsEnum.Both,
                SentByCompanyCode = "sampleco",
                SentByUserCode = "sampleuser",
                Subject = "Tests MessageSerialization",
                UniqueIdentifier = Guid.NewGuid(),
                isRead = false,
                isSent = true,
                isSigned = false
            };
            // Exactly one attachment is added here; tests that need more call NewDocument again,
            // as AttachmentsWrittenInlineEqualTheirOriginals does.
            message.Attachments.Add(NewDocument());
            return message;
        }

        private Document NewDocument()
        {

            // The File hash embeds a new Guid, so documents from separate calls carry a
            // distinguishing value even though every other literal is the same.
            var doc = new Document()
            {
                Name = "NewDocument Test",
                Description = "Tests MessageSerialization",
                Size = 123,
                State = DocumentStateEnum.Available,
                Type = "txt",
                UploadedDateTime = DateTime.UtcNow,
                File = new File()
                {
                    Name = "File Test",
                    Description = "File in MessageSerialization Tests",
                    State = FileStateEnum.Available,
                    Hash = "Dummy HASH " + Guid.NewGuid(),
                    IsEditable = false,
                    Storage = "File"
                },
                Owners = new EntityList<Fenlalio.CommonLibrary.Entities.Common.Owner>
                {
                    new Fenlalio.CommonLibrary.Entities.Common.Owner
                    {
                        Code = "sampleco",
                        Description = "a document owned by sampleco MessageSerialization",
                        OwnerType = "Company"
                    }
                },
                Signatures = new EntityList<Signature>
                {
                    new Signature
                    {
                        Name = "Signature Test",
                        SignedBy = "sampleuser",
                        Description = "Signature in MessageSerialization Tests"
                    }
                }
            };
            return doc;
        }

        private string SerializeToXml(BaseEntity baseEntity)
        {
            var sb = new System.Text.StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                // The text begins with an XML declaration whose encoding is utf-16, because the
                // writer targets a string, as the hand-written samples above also show.
                baseEntity.SerializeToXml(writer, null);
                writer.Flush();
            }
            return sb.ToString();
        }

        private Message DeserializeFromXml(string xmlData)
        {
            Message message = new Message();
            // Fragment conformance lets the reader accept input that is not a single well-formed
            // document, and skipping whitespace and comments keeps those nodes out of the loop
            // below.
            var settings = new System.Xml.XmlReaderSettings()
            {
                ConformanceLevel = System.Xml.ConformanceLevel.Fragment,
                IgnoreWhitespace = true,
                IgnoreComments = true
            };
            using (var reader = System.Xml.XmlReader.Create(new System.IO.StringReader(xmlData), settings))
            {
                // Scans every node and hands the reader to Message.DeserializeFromXml at each
                // Message start element; if the input holds no Message element, the freshly
                // constructed Message is returned unchanged.
                while (reader.Read())
                {
                    if (reader.Name.Equals("Message") && reader.NodeType == XmlNodeType.Element)
                    {
                        message.DeserializeFromXml(reader, null);
                    }
                }
                reader.Close();
            }
            return message;
        }

        [Test]
        public void CloneMessageAndAttachments()
        {
            // Sets the state to Pending and clones with argument true. The test then requires the
            // clone, and each of its attachments, to be unequal to the originals; FirstOrDefault
            // yields null only when no original attachment equals the cloned one.
            var originalMessage = NewMessage();
            originalMessage.MessageState = MessageStateEnum.Pending;
            var clonedMsg = originalMessage.Clone(true);
            Assert.IsFalse(clonedMsg.Equals(originalMessage));
            foreach (var docClone in clonedMsg.Attachments)
            {
                var doc = originalMessage.Attachments.FirstOrDefault(d => d.Equals(docClone));
                Assert.IsNull(doc);
            }
        }

        [Test]
        public void MessageWithAttachmentsAsReferences()
        {
            var message = NewMessage();
            var xml = SerializeMessageWithAttachmentsToXML(message);
            // The reference layout must write an Attachments element that opens with a References
            // list whose first Key starts with Document:.
            StringAssert.Contains("<Attachments><References><Key>Document:", xml);
            var read = DeserializeMessageWithAttachmentsFromXML(xml);
            // After the read, the message, the single attachment's file hash and its first owner
            // code must all match what NewMessage built.
            Assert.AreEqual(message, read);
            Assert.AreEqual(1, read.Attachments.Count);
            Assert.AreEqual(message.Attachments[0].File.Hash, read.Attachments[0].File.Hash);
            Assert.AreEqual("sampleco", read.Attachments[0].Owners[0].Code);
        }

        [Test]
        public void AttachmentsWrittenInlineEqualTheirOriginals()
        {
            var message = NewMessage();
            // A second document makes two inline attachments. The read-back list must keep their
            // order, with each one equal to its original by index, and the first original must
            // differ from the second read-back attachment.
            message.Attachments.Add(NewDocument());
            var read = DeserializeFromXml(SerializeToXml(message));
            Assert.AreEqual(2, read.Attachments.Count);
            Assert.AreEqual(message.Attachments[0], read.Attachments[0]);
            Assert.AreEqual(message.Attachments[1], read.Attachments[1]);
            Assert.AreNotEqual(message.Attachments[0], read.Attachments[1]);
        }

        private string SerializeMessageWithAttachmentsToXML(Message message)
        {
            Dictionary<string, BaseEntityToSerialize> attachments =
                new Dictionary<string, BaseEntityToSerialize>();
            var sb = new System.Text.StringBuilder();
            using (var writer = XmlWriter.Create(sb))
            {
                writer.WriteStartElement("MessageWithAttachments");
                // The Message is written with a dictionary that SerializeToXml can fill; each
                // entity collected in it is then written as a further element after the Message,
                // under the same root element.
                message.SerializeToXml(writer, null, attachments, "TestMessage");
                // serialize attachments
                if (attachments != null && attachments.Count > 0)
                {
                    // Entities that the attachments themselves collect go into deepAttachments and
                    // are not written here, so the output holds one level of referenced entities.
                    Dictionary<string, BaseEntityToSerialize> deepAttachments = new Dictionary<string, BaseEntityToSerialize>();
                    foreach (KeyValuePair<string, BaseEntityToSerialize> kvp in attachments)
                    {
                        kvp.Value.Entity.SerializeToXml(writer, null, deepAttachments, "TestBaseEntityToSerialize");
                    }
                }

                writer.WriteEndElement();
            }
            return sb.ToString();
        }

        private Message DeserializeMessageWithAttachmentsFromXML(string xmlData)
        {
            Message message = new Message();
            using (XmlReader xr = XmlReader.Create(new System.IO.StringReader(xmlData)))
            {
                // Moves to the wrapper root and then to its Message child before handing the
                // reader to Message.DeserializeFromXml.
                xr.ReadToDescendant("MessageWithAttachments");
                xr.ReadToDescendant("Message");
                // ReadToNextSibling matches only elements at the reader's current depth, so the
                // position that DeserializeFromXml leaves the reader in decides whether the
                // Document siblings are found. The call returns false once none remain, which ends
                // the loop.
                message.DeserializeFromXml(xr, null);
                // Tricky train!!! Dont let it stop at Existing node
                while (xr.ReadToNextSibling("Document"))
                {
                    Document doc = new Document();
                    doc.DeserializeFromXml(xr, null);
                    // Each Document read from a sibling element is marked new before it is
                    // appended to the message's attachments.
                    doc.MarkNew();
                    message.Attachments.Add(doc);
                }
            }
            return message;
        }

        private Dictionary<string, BaseEntityToSerialize> NewAttachments()
        {
            // Builds a single-entry dictionary keyed by the document's Name and holding the
            // Document with its extended entity key; Dictionary.Add would throw ArgumentException
            // on a second entry with the same name.
            Dictionary<string, BaseEntityToSerialize> atts = new Dictionary<string, BaseEntityToSerialize>();
            Document doc = NewDocument();
            BaseEntityToSerialize bes = new BaseEntityToSerialize()
            {
                Entity = doc,
                Key = doc.GetExtendedEntityKey(),
                Path = "TODO_pATH.Attachments"
            };
            atts.Add(doc.Name, bes);
            return atts;
        }


        #endregion Common Methods
    }
}
