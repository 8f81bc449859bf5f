using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A connection on a tab whose state is its source's value
    /// </summary>
    public class DCSUIConnection : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUIConnection()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Identifier of the tab holding it
        /// </summary>
        public Guid TabId { get; set; }

        /// <summary>
        /// Origin X
        /// </summary>
        public int OriginX { get; set; }

        /// <summary>
        /// Origin Y
        /// </summary>
        public int OriginY { get; set; }

        /// <summary>
        /// Source of the connection state
        /// </summary>
        public DCSUIData UIData { get; set; }

        /// <summary>
        /// Connection state
        /// </summary>
        public string ConnectionState { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, "Connection", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.TabId = ImportExportHelper.ReadAttribute(node, "TabId", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.OriginX = ImportExportHelper.ReadAttribute(node, "OriginX", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.OriginY = ImportExportHelper.ReadAttribute(node, "OriginY", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.ConnectionState = ImportExportHelper.ReadAttribute(node, "ConnectionState", this, ref errdesc);
            if (errdesc != "")
            {
                return false;
            }
            this.UIData = ImportExportHelper.ImportUIData(node, ref errdesc);
            return errdesc == "";
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Connection");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("TabId", CyraRo.ImportExportHelper.FormatGuid(this.TabId));
            node.SetAttribute("OriginX", CyraRo.ImportExportHelper.FormatInt(this.OriginX));
            node.SetAttribute("OriginY", CyraRo.ImportExportHelper.FormatInt(this.OriginY));
            node.SetAttribute("ConnectionState", this.ConnectionState);
            if (this.UIData != null)
            {
                node.AppendChild(this.UIData.ExportXML(doc));
            }
            return node;
        }
    }
}
