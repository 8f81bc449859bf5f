using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// Helper class to read and write layout files, with the XML reads that the persisted
    /// component classes share
    /// </summary>
    public class ImportExportHelper
    {
        /// <summary>
        /// Converts attribute text to a value, setting err on a bad value
        /// </summary>
        internal delegate T ValueConverter<T>(string value, ref bool err);

        /// <summary>
        /// Import a layout from a file
        /// </summary>
        /// <param name="filename">Name of the file</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>Layout; Null on error</returns>
        public static DCSUILayout ImportXmlFromFile(string filename, ref string errdesc)
        {
            return ImportFile<DCSUILayout>(filename, ref errdesc);
        }

        /// <summary>
        /// Export a layout to a file
        /// </summary>
        /// <param name="layout">Layout to save</param>
        /// <param name="filename">Name of the file</param>
        /// <returns>True if Saved OK; False otherwise</returns>
        public static bool ExportXmlAsFile(DCSUILayout layout, string filename)
        {
            return ExportFile(layout, filename);
        }

        /// <summary>
        /// Load an object from a file whose root element the object imports
        /// </summary>
        internal static T ImportFile<T>(string filename, ref string errdesc) where T : class, CyraRo.IXmlPresistStorage, new()
        {
            XmlDocument xdoc = new XmlDocument();
            T rval = new T();

            errdesc = "";
            try
            {
                xdoc.Load(filename);
            }
            catch (Exception ex)
            {
                // A missing file and bad XML both end here
                errdesc = "Unable to parse XML : " + ex.Message;
                return null;
            }
            if (!rval.ImportXML(xdoc.DocumentElement, ref errdesc))
            {
                return null;
            }
            return rval;
        }

        /// <summary>
        /// Save an object to a file as the root element
        /// </summary>
        internal static bool ExportFile(CyraRo.IXmlPresistStorage item, string filename)
        {
            XmlDocument doc = new XmlDocument();

            try
            {
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "UTF-8", null));
                doc.AppendChild(item.ExportXML(doc));
                doc.Save(filename);
            }
            catch
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Import the UIData child element of a node
        /// </summary>
        /// <returns>The data; Null when there is none or on error, which sets errdesc</returns>
        internal static DCSUIData ImportUIData(XmlNode node, ref string errdesc)
        {
            DCSUIData data = null;
            // The only child is the UIData element
            foreach (XmlNode chNode in node.ChildNodes)
            {
                data = new DCSUIData();
                if (!data.ImportXML(chNode, ref errdesc))
                {
                    return null;
                }
            }
            return data;
        }

        /// <summary>
        /// Clear errdesc and check the element name; a wrong one sets errdesc
        /// </summary>
        internal static bool CheckNode(XmlNode node, string elementName, object owner, ref string errdesc)
        {
            errdesc = "";
            if (node.Name == elementName)
            {
                return true;
            }
            errdesc = "(" + owner.GetType().Name + ") Invalid node type : " + node.Name;
            return false;
        }

        /// <summary>
        /// Read an attribute by exact name; a missing one gives "" and sets errdesc, which keeps
        /// the first error of an import
        /// </summary>
        internal static string ReadAttribute(XmlNode node, string name, object owner, ref string errdesc)
        {
            XmlAttribute at = node.Attributes[name];
            if (at != null)
            {
                return at.Value;
            }
            if (errdesc == "")
            {
                errdesc = "(" + owner.GetType().Name + ") " + name + " attribute not found : " + node.Name;
            }
            return "";
        }

        /// <summary>
        /// Read an attribute by exact name and convert it; a missing or bad one sets errdesc
        /// </summary>
        internal static T ReadAttribute<T>(XmlNode node, string name, object owner, ValueConverter<T> convert, ref string errdesc)
        {
            bool err = false;
            string value = ReadAttribute(node, name, owner, ref errdesc);
            T rval = convert(value, ref err);
            if (err && (errdesc == ""))
            {
                errdesc = "(" + owner.GetType().Name + ") Bad / invalid value for " + name + " : '" + value + "'";
            }
            return rval;
        }
    }
}
