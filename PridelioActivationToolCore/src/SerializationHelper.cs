using System.Xml;
using System.Xml.Serialization;

namespace Pridelio.ActivationTool.Core
{
    internal static class SerializationHelper
    {
        /// <summary>
        /// Serializes a public object with the XmlSerializer into a new document.
        /// </summary>
        internal static XmlDocument SerializeToXML(object data)
        {
            XmlDocument document = new XmlDocument();
            using (XmlWriter writer = document.CreateNavigator().AppendChild())
            {
                new XmlSerializer(data.GetType()).Serialize(writer, data);
            }
            return document;
        }
    }
}
