using System;
using System.Xml;

namespace ASSystemDataHelper
{
    /// <summary>
    /// The system snapshot kept in a project; it holds no values of its own
    /// </summary>
    public class AsSystemSnapshot : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            return DCSUIComponent.ImportExportHelper.CheckNode(node, "SystemSnapshot", this, ref errdesc);
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            return doc.CreateElement("SystemSnapshot");
        }
    }
}
