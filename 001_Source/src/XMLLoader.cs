using System;
using System.Linq;
using System.IO;
using System.Xml.Serialization;

namespace SynoRel
{
    /// <summary>
    /// Reads and writes objects through XmlSerializer. T needs a public parameterless constructor.
    /// </summary>
    static public class XMLLoader
    {
        static XMLLoader()
        {

        }

        /// <summary>
        /// Loads an XML file from a given directory.
        /// </summary>
        /// <typeparam name="T">The datatype to be deserialised</typeparam>
        /// <param name="sDirectory">The directory of the XML file</param>
        static public T Load<T>(string sDirectory)
        {
            using FileStream Input = new FileStream(sDirectory, FileMode.Open, FileAccess.Read);
            // A missing file makes the FileStream constructor throw before any parsing. Bad XML
            // makes Deserialize throw, and the using statement still closes the stream.
            XmlSerializer Serializer = new XmlSerializer(typeof(T));
            T Deserialized = (T)Serializer.Deserialize(Input);
            Input.Close();

            return Deserialized;
        }

        /// <summary>
        /// Loads an XML File from a given directory
        /// </summary>
        /// <param name="sDirectory">The directory of the XML file</param>
        /// <param name="type">The datatype of the return object</param>
        static public object Load(string sDirectory, Type type)
        {
            using FileStream Input = new FileStream(sDirectory, FileMode.Open, FileAccess.Read);
            // The result must be cast by the caller to the type it asked for.
            XmlSerializer Serializer = new XmlSerializer(type);
            object Deserialized = Serializer.Deserialize(Input);
            Input.Close();

            return Deserialized;
        }

        /// <summary>
        /// Saves data to XML file
        /// </summary>
        /// <typeparam name="T">The datatype of the object to be serialized</typeparam>
        /// <param name="sDirectory">The destination directory of the saved file</param>
        /// <param name="data">The data to be serialized</param>
        static public void Save<T>(string sDirectory, T data)
        {
            using FileStream Output = new FileStream(sDirectory, FileMode.Create, FileAccess.Write);
            // FileMode.Create truncates an existing file first, so a failure during Serialize
            // leaves only partial content.
            XmlSerializer Serializer = new XmlSerializer(typeof(T));
            Serializer.Serialize(Output, data);
            Output.Close();
        }
    }
}
