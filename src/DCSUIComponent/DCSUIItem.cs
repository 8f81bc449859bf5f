using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// Base of the tab items that show a UIData value: leds, textboxes and checkboxes
    /// </summary>
    public abstract class DCSUIItem : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        protected DCSUIItem()
        {
            this.Id = Guid.NewGuid();
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Item name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Tab holding the item; not written, the tab sets it on import
        /// </summary>
        public DCSUITab Tab { get; set; }

        /// <summary>
        /// Source of the value shown
        /// </summary>
        public DCSUIData UIData { get; set; }

        /// <summary>
        /// Value shown
        /// </summary>
        public string ItemValue { get; set; }

        /// <summary>
        /// Item origin X
        /// </summary>
        public int ItemOriginX { get; set; }

        /// <summary>
        /// Item origin Y
        /// </summary>
        public int ItemOriginY { get; set; }

        /// <summary>
        /// Name of the XML element of the item kind
        /// </summary>
        protected abstract string ElementName { get; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public virtual bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, this.ElementName, this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.Name = ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            this.ItemValue = ImportExportHelper.ReadAttribute(node, "ItemValue", this, ref errdesc);
            this.ItemOriginX = ImportExportHelper.ReadAttribute(node, "ItemOriginX", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.ItemOriginY = ImportExportHelper.ReadAttribute(node, "ItemOriginY", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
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
        public virtual XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement(this.ElementName);
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("Name", this.Name);
            node.SetAttribute("ItemValue", this.ItemValue);
            node.SetAttribute("ItemOriginX", CyraRo.ImportExportHelper.FormatInt(this.ItemOriginX));
            node.SetAttribute("ItemOriginY", CyraRo.ImportExportHelper.FormatInt(this.ItemOriginY));
            if (this.UIData != null)
            {
                node.AppendChild(this.UIData.ExportXML(doc));
            }
            return node;
        }
    }
}
