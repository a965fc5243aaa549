/*
 * Static helpers turn an object into XML with XmlSerializer, written to a file or returned as a
 * string, and read such XML back into an object of a given type. Each operation has an overload
 * that takes an explicit Encoding, plus shorter ones that fall back to the shared ISO-8859-1
 * encoding in oEncode; the generic forms cast the result to T. Each stream or writer is closed in
 * a finally block, so it is released even when serialization throws.
 */
using System;
using System.Linq;
using System.Text;

using System.IO;
using System.Xml.Serialization;

namespace BelvaRa
{
    public class Serializer
    {
        public static string sEncode = "iso-8859-1";
        /// <summary>
        /// Built from sEncode once, when the class is first used, so changing sEncode afterwards
        /// does not change this default.
        /// </summary>
        public static Encoding oEncode = Encoding.GetEncoding(Serializer.sEncode);

        // Serialize an object into XML file
        public static void SerializeToXmlFile(object obj, string fileName, Encoding encoding)
        {
            StreamWriter sw = null;
            try
            {
                // The serializer is built from the runtime type, so a derived object is written
                // with its own members, not only those of a declared base type.
                XmlSerializer ser = new XmlSerializer(obj.GetType());
                // false means overwrite: an existing file is truncated, not appended to.
                sw = new StreamWriter(fileName, false, encoding);
                ser.Serialize(sw, obj);
            }
            finally
            {
                if (sw != null)
                    sw.Close();
            }
        }
        public static void SerializeToXmlFile(object obj, string fileName)
        {
            SerializeToXmlFile(obj, fileName, Serializer.oEncode);
        }

        // Serialize an object into XML string
        public static string SerializeToXmlString(object obj, Encoding encoding)
        {
            MemoryStream ms = null;
            StreamWriter sw = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(obj.GetType());
                ms = new MemoryStream();
                sw = new StreamWriter(ms, encoding);
                ser.Serialize(sw, obj);
                // Read after Serialize has flushed its output into the stream, so the array holds
                // the whole document. The byte-order mark the writer puts first is left out.
                byte[] bytes = ms.ToArray();
                // UTF-8 has a 3-byte preamble, so its first 3 bytes are skipped; ISO-8859-1 has
                // none, so the offset is 0.
                int preamble = encoding.GetPreamble().Length;
                return encoding.GetString(bytes, preamble, bytes.Length - preamble);
            }
            finally
            {
                if (ms != null)
                    ms.Close();
                if (sw != null)
                    sw.Close();
            }
        }
        public static string SerializeToXmlString(object obj)
        {
            return SerializeToXmlString(obj, Serializer.oEncode);
        }

        // Deserialize an XML file to object
        public static object DeserializeFromXmlFile(string fileName, Type objectType, Encoding encoding)
        {
            StreamReader sr = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(objectType);
                // StreamReader still switches to UTF-8 or UTF-16 if the file starts with one of
                // their byte-order marks, so the given encoding applies only to files without one.
                sr = new StreamReader(fileName, encoding);
                return ser.Deserialize(sr);
            }
            finally
            {
                if (sr != null)
                    sr.Close();
            }
        }
        public static object DeserializeFromXmlFile(string fileName, Type objectType)
        {
            return DeserializeFromXmlFile(fileName, objectType, Serializer.oEncode);
        }
        public static T DeserializeFromXmlFile<T>(string fileName, Encoding encoding)
        {
            // The serializer was built for typeof(T), so the cast only changes the static type of
            // the result.
            return (T)DeserializeFromXmlFile(fileName, typeof(T), encoding);
        }
        public static T DeserializeFromXmlFile<T>(string fileName)
        {
            return DeserializeFromXmlFile<T>(fileName, Serializer.oEncode);
        }

        // Deserialize an XML string to object
        public static object DeserializeFromXmlString(string xmlString, Type objectType, Encoding encoding)
        {
            MemoryStream ms = null;
            try
            {
                XmlSerializer ser = new XmlSerializer(objectType);
                // The encoding argument only decides how the string becomes bytes. The XML reader
                // takes its encoding from a byte-order mark or the XML declaration, defaulting to
                // UTF-8. A string from SerializeToXmlString with the same encoding carries a
                // matching declaration.
                ms = new MemoryStream(encoding.GetBytes(xmlString));
                return ser.Deserialize(ms);
            }
            finally
            {
                if (ms != null)
                    ms.Close();
            }
        }
        public static object DeserializeFromXmlString(string xmlString, Type objectType)
        {
            return DeserializeFromXmlString(xmlString, objectType, Serializer.oEncode);
        }
        public static T DeserializeFromXmlString<T>(string xmlString, Encoding encoding)
        {
            return (T)DeserializeFromXmlString(xmlString, typeof(T), encoding);
        }
        public static T DeserializeFromXmlString<T>(string xmlString)
        {
            return DeserializeFromXmlString<T>(xmlString, Serializer.oEncode);
        }
    }
}
