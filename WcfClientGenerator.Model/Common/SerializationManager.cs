using System;
using System.IO;
using System.Xml.Serialization;

namespace WcfClientGenerator.Model.Common
{
    /// <summary>
    /// Defines methods for handling serialization and deserialization of objects.
    /// </summary>
    public class SerializationManager
    {
        /// <summary>
        /// Deserializes object using <see cref="XmlSerializer"/>.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="type">Type of object.</param>
        /// <returns><see cref="object"/> instance of deserialized object.</returns>
        public static object XmlDeserialize (string path, Type type)
        {
            // Returns null for a missing or zero-length file instead of throwing; malformed XML
            // still throws from Deserialize.
            FileStream fileStream = null;
            try
            {
                if (File.Exists (path))
                {
                    // FileShare.Read lets other readers open the file at the same time but blocks
                    // writers while it is being deserialized.
                    fileStream = File.Open (path, FileMode.Open, FileAccess.Read, FileShare.Read);
                    if (fileStream.Length > 0)
                    {
                        XmlSerializer serializer = new XmlSerializer (type);
                        return serializer.Deserialize (fileStream);
                    }
                    return null;
                }
                return null;
            }
            finally
            {
                if (null != fileStream)
                    fileStream.Close ();
            }
        }

        /// <summary>
        /// Serializes object using <see cref="XmlSerializer"/>.
        /// </summary>
        /// <param name="path">File path.</param>
        /// <param name="value">Value to serialize.</param>
        public static void XmlSerialize (string path, object value)
        {
            FileStream fileStream = null;
            try
            {
                // The old file is deleted before the new one is written, so a failure during
                // Serialize leaves a missing or partial file.
                if (File.Exists (path))
                    File.Delete (path);
                fileStream = File.Create (path);
                // Uses the runtime type of value, so a null value throws here after the old file
                // has already been deleted.
                XmlSerializer xmlSerializer = new XmlSerializer (value.GetType ());
                xmlSerializer.Serialize (fileStream, value);
            }
            finally
            {
                if (null != fileStream)
                    fileStream.Close ();
            }
        }

        /// <summary>
        /// Serialzies <see cref="object"/>
        /// instance to a <see cref="string"/> equivalent.
        /// </summary>
        /// <param name="value">The value to serialize.</param>
        /// <returns></returns>
        public static string XmlSerializeString (object value)
        {
            StringWriter writer = null;
            try
            {
                writer = new StringWriter ();
                // The StringWriter reports UTF-16, so the XML declaration in the result names that
                // encoding.
                XmlSerializer serializer = new XmlSerializer (value.GetType ());
                serializer.Serialize (writer, value);
                return writer.ToString ();
            }
            finally
            {
                if (null != writer)
                    writer.Close ();
            }
        }

        /// <summary>
        /// Deserializes an xml <see cref="string"/>
        /// to an object.
        /// </summary>
        /// <param name="xml">The xml as a <see cref="string"/>.</param>
        /// <param name="type">Type of object</param>
        /// <returns><see cref="object"/>.</returns>
        public static object XmlDeserializeString (string xml, Type type)
        {
            StringReader reader = null;
            try
            {
                reader = new StringReader (xml);
                // A null xml throws in the StringReader constructor before this check; an empty
                // string returns null.
                if (xml.Length > 0)
                {
                    XmlSerializer xmlSerializer = new XmlSerializer (type);
                    return xmlSerializer.Deserialize (reader);
                }
                return null;
            }
            finally
            {
                if (null != reader)
                    reader.Close ();
            }
        }

    }
}
