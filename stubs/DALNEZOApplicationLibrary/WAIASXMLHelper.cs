// Stand-in for the maker's XML file helper, which is not available here: it hands on to
// System.Xml.Serialization.XmlSerializer.
using System;
using System.IO;
using System.Xml.Serialization;

namespace DALNEZOApplicationLibrary
{
    /// <summary>
    /// Reads and writes objects as XML files
    /// </summary>
    public class WAIASXMLHelper
    {
        /// <summary>
        /// Load an object from an XML file
        /// </summary>
        /// <param name="fileName">File to read</param>
        /// <returns>The object</returns>
        public static T Load<T>(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
        }

        /// <summary>
        /// Save an object to an XML file
        /// </summary>
        /// <param name="value">Object to save</param>
        /// <param name="fileName">File to write</param>
        /// <returns>True if Saved OK; False otherwise</returns>
        public static bool Save<T>(T value, string fileName)
        {
            try
            {
                using (FileStream stream = File.Create(fileName))
                {
                    new XmlSerializer(typeof(T)).Serialize(stream, value);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }
    }
}
