/*
 * Converts a WHTemplate to an XML string and back using XmlSerializer. FromXML can rebuild a
 * template's serialized public state from ToXML's output.
 */
using System.IO;
using System.Xml.Serialization;

namespace BelmeLor
{
  public class XMLWheelTemplate
  {
    public static string ToXML(WHTemplate wht)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(WHTemplate));
      StringWriter writer = new StringWriter();
      serializer.Serialize(writer, wht);
      return writer.ToString();
    }

    public static WHTemplate FromXML(string xml)
    {
      XmlSerializer serializer = new XmlSerializer(typeof(WHTemplate));
      StringReader reader = new StringReader(xml);
      // Malformed XML, or a root element that does not match WHTemplate, makes Deserialize throw
      // InvalidOperationException.
      return (WHTemplate)serializer.Deserialize(reader);
    }
  }
}
