using System;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A checkbox showing, and when editable setting, its source's value
    /// </summary>
    public class DCSUIItemCheckbox : DCSUIItem
    {
        /// <summary>
        /// Is the value editable
        /// </summary>
        public bool IsEditable { get; set; }

        /// <summary>
        /// Name of the XML element
        /// </summary>
        protected override string ElementName
        {
            get { return "Checkbox"; }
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
            return node;
        }
    }
}
