using System;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// A stage of a state
    /// </summary>
    public class AS_Stage : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Stage type
        /// </summary>
        public DCS_StageType Type { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            DCS_StageType type = DCS_StageType.Entry;

            if (!DCSUIComponent.ImportExportHelper.CheckNode(node, "Stage", this, ref errdesc))
            {
                return false;
            }
            string value = DCSUIComponent.ImportExportHelper.ReadAttribute(node, "Type", this, ref errdesc);
            if (!Enum.TryParse(value, out type) && (errdesc == ""))
            {
                errdesc = "(AS_Stage) Bad / invalid value for Type : '" + value + "'";
            }
            this.Type = type;
            return errdesc == "";
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Stage");
            node.SetAttribute("Type", this.Type.ToString());
            return node;
        }
    }
}
