using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A value source of the UI: a live value or an editable configuration item
    /// </summary>
    public class DCSUIData : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUIData()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Source name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Type of the source that feeds the value
        /// </summary>
        public string SourceType { get; set; }

        /// <summary>
        /// Data type; "CfgItem" marks a configuration item
        /// </summary>
        public string DataType { get; set; }

        /// <summary>
        /// Current value
        /// </summary>
        public string ItemValue { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, "UIData", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.Name = ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            this.SourceType = ImportExportHelper.ReadAttribute(node, "SourceType", this, ref errdesc);
            this.DataType = ImportExportHelper.ReadAttribute(node, "DataType", this, ref errdesc);
            this.ItemValue = ImportExportHelper.ReadAttribute(node, "ItemValue", this, ref errdesc);
            return errdesc == "";
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("UIData");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("Name", this.Name);
            node.SetAttribute("SourceType", this.SourceType);
            node.SetAttribute("DataType", this.DataType);
            node.SetAttribute("ItemValue", this.ItemValue);
            return node;
        }
    }
}
