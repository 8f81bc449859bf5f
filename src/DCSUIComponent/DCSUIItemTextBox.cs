using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A textbox showing, and when editable setting, its source's value
    /// </summary>
    public class DCSUIItemTextBox : DCSUIItem
    {
        /// <summary>
        /// Is the value editable
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Textbox origin X
        /// </summary>
        public int OriginX { get; set; }

        /// <summary>
        /// Textbox origin Y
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
        /// Name of the XML element
        /// </summary>
        protected override string ElementName
        {
            get { return "TextBox"; }
        }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public override bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!base.ImportXML(node, ref errdesc))
            {
                return false;
            }
            this.IsEditable = ImportExportHelper.ReadAttribute(node, "IsEditable", this, CyraRo.ImportExportHelper.ConvertToBool, ref errdesc);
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
        public override XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = (XmlElement)base.ExportXML(doc);
            node.SetAttribute("IsEditable", CyraRo.ImportExportHelper.FormatBoolean(this.IsEditable));
            node.SetAttribute("OriginX", CyraRo.ImportExportHelper.FormatInt(this.OriginX));
            node.SetAttribute("OriginY", CyraRo.ImportExportHelper.FormatInt(this.OriginY));
            node.SetAttribute("Width", CyraRo.ImportExportHelper.FormatInt(this.Width));
            node.SetAttribute("Height", CyraRo.ImportExportHelper.FormatInt(this.Height));
            return node;
        }
    }
}
