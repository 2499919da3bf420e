/*
 * Unit tests for the shared helpers: schema validation of XML streams, encoding text as an XML
 * name, reading an import/export Mappings definition into mappings and a property tree, and adding
 * named base styles to a workbook. Each test builds its input in memory and touches no file or
 * database.
 */
using System.IO;
using System.Text;
using System.Xml;
using Aspose.Cells;
using Fenlalio.CommonLibrary.Entities;
using Fenlalio.CommonLibrary.Entities.Importexport;
using Fenlalio.CommonLibrary.Helpers;
using NUnit.Framework;

namespace AlneDex.Tests.BusinessLayer.Test
{
    /// <summary>
    /// XML validation and naming, the import/export definition, the Excel styles.
    /// </summary>
    [TestFixture]
    public class HelperTests
    {
        /// <summary>
        /// The only element, Size, must hold an int, so a non-numeric Size is a validation error
        /// rather than a parsing error.
        /// </summary>
        private const string Schema = "<xs:schema xmlns:xs='http://www.w3.org/2001/XMLSchema'><xs:element name='Size' type='xs:int'/></xs:schema>";

        /// <summary>
        /// Encodes as UTF-8 into a new stream positioned at zero, so XmlReader or XmlSchema.Read
        /// starts reading from the beginning.
        /// </summary>
        private static Stream ToStream(string text)
        {
            return new MemoryStream(Encoding.UTF8.GetBytes(text));
        }

        [Test]
        public void ValidateXmlWithXsdCollectsErrors()
        {
            Assert.AreEqual(0, XmlHelper.ValidateXmlWithXsd(ToStream("<Size>12</Size>"), ToStream(Schema)).Count);
            var errors = XmlHelper.ValidateXmlWithXsd(ToStream("<Size>twelve</Size>"), ToStream(Schema));
            Assert.AreEqual(1, errors.Count);
            Assert.AreEqual(1, errors[0].LineNumber);
        }

        [Test]
        public void ConvertStr2NCNameGivesAValidName()
        {
            // Spaces, parentheses and the question mark are not allowed in an NCName; VerifyNCName
            // returning the name unchanged shows the encoding is valid, and DecodeName turns it
            // back into the text.
            string name = XmlHelper.ConvertStr2NCName("Which certifications (if any)?");
            Assert.AreEqual(name, XmlConvert.VerifyNCName(name));
            Assert.AreEqual("Which certifications (if any)?", XmlConvert.DecodeName(name));
        }

        [Test]
        public void ImpExpDefinitionGivesMappingsAndPropertyTree()
        {
            // Both paths start with Owner, so the tree gets one Owner node with UserName and then
            // Email under it. The second mapping has no IsUsedToMatch attribute, so that flag
            // defaults to false.
            const string definition = "<Mappings><Mapping IsUsedToMatch='true' IsMandatory='false'><EntityPropertyName>Owner.UserName</EntityPropertyName><ExternalColumnName>Owner</ExternalColumnName></Mapping>"
                + "<Mapping IsMandatory='true'><EntityPropertyName>Owner.Email</EntityPropertyName><ExternalColumnName>Email</ExternalColumnName></Mapping></Mappings>";
            var mappings = new EntityList<ImpExpConfigMapping>();
            var properties = new EntityList<ImpExpConfigEntityProperty>();
            ImpExpConfigMapping.ConvertFromXml(definition, mappings);
            ImpExpConfigEntityProperty.ConvertFromXml(definition, properties);

            Assert.AreEqual(2, mappings.Count);
            Assert.IsTrue(mappings[0].IsUsedToMatch && !mappings[0].IsMandatory && mappings[1].IsMandatory);
            Assert.AreEqual("Owner", mappings[0].ExternalColumnName);
            Assert.AreEqual(1, properties.Count);
            Assert.AreEqual("Owner", properties[0].PropertyName);
            Assert.AreEqual("UserName", properties[0].ObjectPropertiesList[0].PropertyName);
            Assert.AreEqual("Email", properties[0].ObjectPropertiesList[1].PropertyName);
        }

        [Test]
        public void BaseExcelStylesAreNamed()
        {
            var workbook = new Workbook();
            ExcelHelper.AddBaseExcelStylesToWorkBook(workbook);
            Assert.IsTrue(workbook.Styles["MainTitle"].Font.IsBold);
            Assert.IsNotNull(workbook.Styles["HeaderStyle"]);
        }
    }
}
