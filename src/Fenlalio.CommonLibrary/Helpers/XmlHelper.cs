using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Schema;

namespace Fenlalio.CommonLibrary.Helpers
{
    /// <summary>
    /// XML validation and naming.
    /// </summary>
    public static class XmlHelper
    {
        /// <summary>
        /// Validates the document against the schema; returns every error found, none when valid.
        /// A document or schema that is not well-formed XML gives one error.
        /// </summary>
        public static List<CustomXmlValidationError> ValidateXmlWithXsd(Stream xml, Stream xsd)
        {
            var errors = new List<CustomXmlValidationError>();
            ValidationEventHandler collect = (sender, e) => errors.Add(new CustomXmlValidationError
            {
                Message = e.Message,
                LineNumber = e.Exception == null ? 0 : e.Exception.LineNumber,
                LinePosition = e.Exception == null ? 0 : e.Exception.LinePosition
            });
            try
            {
                var settings = new XmlReaderSettings { ValidationType = ValidationType.Schema };
                settings.Schemas.Add(XmlSchema.Read(xsd, collect));
                settings.ValidationEventHandler += collect;
                using (XmlReader reader = XmlReader.Create(xml, settings))
                {
                    while (reader.Read())
                    {
                    }
                }
            }
            catch (XmlException exception)
            {
                errors.Add(new CustomXmlValidationError { Message = exception.Message, LineNumber = exception.LineNumber, LinePosition = exception.LinePosition });
            }
            return errors;
        }

        /// <summary>
        /// Turns any text into a valid XML name without colons: each character that may not
        /// stand in a name is written as _xHHHH_.
        /// </summary>
        public static string ConvertStr2NCName(string text)
        {
            return XmlConvert.EncodeLocalName(text);
        }
    }

    /// <summary>
    /// One error found while validating a document.
    /// </summary>
    public class CustomXmlValidationError
    {
        public string Message { get; set; }

        public int LineNumber { get; set; }

        public int LinePosition { get; set; }
    }
}
