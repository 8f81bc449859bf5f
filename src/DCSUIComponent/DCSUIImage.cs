using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// An image placed on a tab
    /// </summary>
    public class DCSUIImage : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUIImage()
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
        /// Width
        /// </summary>
        public int Width { get; set; }

        /// <summary>
        /// Height
        /// </summary>
        public int Height { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, "Image", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.TabId = ImportExportHelper.ReadAttribute(node, "TabId", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.OriginX = ImportExportHelper.ReadAttribute(node, "OriginX", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.OriginY = ImportExportHelper.ReadAttribute(node, "OriginY", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.Width = ImportExportHelper.ReadAttribute(node, "Width", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.Height = ImportExportHelper.ReadAttribute(node, "Height", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            return errdesc == "";
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Image");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("TabId", CyraRo.ImportExportHelper.FormatGuid(this.TabId));
            node.SetAttribute("OriginX", CyraRo.ImportExportHelper.FormatInt(this.OriginX));
            node.SetAttribute("OriginY", CyraRo.ImportExportHelper.FormatInt(this.OriginY));
            node.SetAttribute("Width", CyraRo.ImportExportHelper.FormatInt(this.Width));
            node.SetAttribute("Height", CyraRo.ImportExportHelper.FormatInt(this.Height));
            return node;
        }
    }
}
