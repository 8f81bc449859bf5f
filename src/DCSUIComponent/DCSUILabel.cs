using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A text label on a tab
    /// </summary>
    public class DCSUILabel : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUILabel()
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
        /// Text shown
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Font size
        /// </summary>
        public int FontSize { get; set; }

        /// <summary>
        /// Bold text
        /// </summary>
        public bool Bold { get; set; }

        /// <summary>
        /// Italic text
        /// </summary>
        public bool Italic { get; set; }

        /// <summary>
        /// Underlined text
        /// </summary>
        public bool Underline { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, "Label", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.TabId = ImportExportHelper.ReadAttribute(node, "TabId", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.OriginX = ImportExportHelper.ReadAttribute(node, "OriginX", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.OriginY = ImportExportHelper.ReadAttribute(node, "OriginY", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.Text = ImportExportHelper.ReadAttribute(node, "Text", this, ref errdesc);
            this.FontSize = ImportExportHelper.ReadAttribute(node, "FontSize", this, CyraRo.ImportExportHelper.ConvertToInt, ref errdesc);
            this.Bold = ImportExportHelper.ReadAttribute(node, "Bold", this, CyraRo.ImportExportHelper.ConvertToBool, ref errdesc);
            this.Italic = ImportExportHelper.ReadAttribute(node, "Italic", this, CyraRo.ImportExportHelper.ConvertToBool, ref errdesc);
            this.Underline = ImportExportHelper.ReadAttribute(node, "Underline", this, CyraRo.ImportExportHelper.ConvertToBool, ref errdesc);
            return errdesc == "";
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Label");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("TabId", CyraRo.ImportExportHelper.FormatGuid(this.TabId));
            node.SetAttribute("OriginX", CyraRo.ImportExportHelper.FormatInt(this.OriginX));
            node.SetAttribute("OriginY", CyraRo.ImportExportHelper.FormatInt(this.OriginY));
            node.SetAttribute("Text", this.Text);
            node.SetAttribute("FontSize", CyraRo.ImportExportHelper.FormatInt(this.FontSize));
            node.SetAttribute("Bold", CyraRo.ImportExportHelper.FormatBoolean(this.Bold));
            node.SetAttribute("Italic", CyraRo.ImportExportHelper.FormatBoolean(this.Italic));
            node.SetAttribute("Underline", CyraRo.ImportExportHelper.FormatBoolean(this.Underline));
            return node;
        }
    }
}
