using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace JEVisControlCenter.Classes
{
    /// <summary>
    /// One server entry, as WindowEditServer edits it.
    /// </summary>
    public class ServerClient
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public string ConfigToken { get; set; }
        public int Port { get; set; }
        public int Timeout { get; set; }
        public int ReadWriteTimeout { get; set; }

        /// <summary>
        /// Writes this server as one LaucherSettings.ServerList entry. A carriage return is written
        /// as a character reference, so FromXml gives back every field as it was.
        /// </summary>
        public string ToXml()
        {
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, NewLineHandling = NewLineHandling.Entitize };
            using (var text = new StringWriter())
            {
                using (var writer = XmlWriter.Create(text, settings))
                {
                    new XmlSerializer(typeof(ServerClient)).Serialize(writer, this);
                }
                return text.ToString();
            }
        }

        public static ServerClient FromXml(string xml)
        {
            using (var reader = new StringReader(xml))
            {
                return new XmlSerializer(typeof(ServerClient)).Deserialize(reader) as ServerClient;
            }
        }
    }
}
