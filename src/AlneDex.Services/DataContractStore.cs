using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using Fenlalio.CommonLibrary.Data;

namespace AlneDex.Services
{
    /// <summary>
    /// Keeps data contracts that services only store and hand back, as they came, in the
    /// entity store under their type's name.
    /// </summary>
    internal static class DataContractStore
    {
        public static void Save<T>(string key, T contract)
        {
            var xml = new StringBuilder();
            using (XmlWriter writer = XmlWriter.Create(xml, new XmlWriterSettings { OmitXmlDeclaration = true }))
            {
                new DataContractSerializer(typeof(T)).WriteObject(writer, contract);
            }
            EntityStore.Save(typeof(T).Name, key, xml.ToString());
        }

        /// <summary>
        /// The contract stored under the key, or null.
        /// </summary>
        public static T Load<T>(string key) where T : class
        {
            string xml = EntityStore.Load(typeof(T).Name, new[] { key }).Select(row => row.Value).FirstOrDefault();
            if (xml == null)
            {
                return null;
            }
            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
            }
        }
    }
}
