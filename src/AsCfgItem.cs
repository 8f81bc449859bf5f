using System;
using System.Linq;
using System.Xml;

namespace CyraRo
{
    /// <summary>
    /// Class representing a configuration item
    /// </summary>
    public class AsCfgItem : IXmlPresistStorage
    {
        /// <summary>
        /// Configuration item name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Configuration value type
        /// </summary>
        public string ValueType { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Is item editable
        /// </summary>
        public bool Editable { get; set; }

        /// <summary>
        /// Default value
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        /// Import configuration information using an XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            // Attributes are read by exact, case-sensitive name; unknown attributes are ignored
            // and a repeated attribute keeps its last value.
            XmlAttribute at = null;
            bool nameOk = false;
            bool dnameOk = false;
            bool vtypeOk = false;
            string name = "";
            string dname = "";
            string vtype = "";
            string edit = "";
            string defv = "";
            bool err = false;

            // Cleared first so a caller never sees a message left from an earlier call when this
            // returns true.
            errdesc = "";
            // Does the node have correct name
            if (node.Name != "ConfigItem")
            {
                errdesc = "(AsCfgItem) Invalid node type : " + node.Name;
                return false;
            }

            // Check for attributes
            if (node.Attributes == null)
            {
                errdesc = "(AsCfgItem) No attributes defined : " + node.Name;
                return false;
            }

            // Check for attributes
            if (node.Attributes.Count < 1)
            {
                errdesc = "(AsCfgItem) No attributes defined : " + node.Name;
                return false;
            }

            // Go through to find what we need
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                // Every attribute is checked against every name, so the order of attributes in the
                // file does not matter.
                at = node.Attributes[i];
                if (at.Name == "Name")
                {
                    nameOk = true;
                    name = at.Value;
                }
                if (at.Name == "ValueType")
                {
                    vtypeOk = true;
                    vtype = at.Value;
                }
                if (at.Name == "DisplayName")
                {
                    dnameOk = true;
                    dname = at.Value;
                }
                if (at.Name == "DefaultValue")
                {
                    defv = at.Value;
                }
                if (at.Name == "Editable")
                {
                    edit = at.Value;
                }
            }

            // Check that we found what we need
            if (!nameOk)
            {
                errdesc = "(AsCfgItem) Name attribute not found : " + node.Name;
                return false;
            }

            // Check that we found what we need
            if (!dnameOk)
            {
                errdesc = "(AsCfgItem) DisplayName attribute not found : " + node.Name;
                return false;
            }

            // Check that we found what we need
            if (!vtypeOk)
            {
                errdesc = "(AsCfgItem) ValueType attribute not found : " + node.Name;
                return false;
            }

            // Parameters seem to be OK, lets save and finish
            this.Name = name;
            // Name is assigned before the empty check, so a failed import can leave this item with
            // an empty Name.
            if (this.Name == "")
            {
                errdesc = "(AsCfgItem) Bad / invalid value for Name : '" + this.Name + "'";
                return false;
            }
            this.DisplayName = dname;
            this.ValueType = vtype;
            // DisplayName and ValueType are both assigned before this check, so on failure the
            // item keeps them.
            if (this.DisplayName == "")
            {
                errdesc = "(AsCfgItem) Bad / invalid value for DisplayName : '" + this.DisplayName + "'";
                return false;
            }
            // An absent Editable attribute leaves edit as "", which converts to false.
            this.Editable = ImportExportHelper.ConvertToBool(edit, ref err);
            if(err)
            {
                // ConvertToBool does not set err today, so this branch does not run.
                errdesc = "(AsCfgItem) Bad / invalid value for Editable : '" + edit + "'";
                return false;
            }
            // DefaultValue may be empty when the attribute is absent; it is stored without
            // checking it against ValueType.
            this.DefaultValue = defv;
            // We could  check out the value, however this is V1 class, lets not do it
            return true;

        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            // Writes the attributes that ImportXML reads, so an exported item can be imported
            // again.
            XmlNode node = null;
            XmlAttribute att = null;

            // Create My Node
            node = doc.CreateElement("ConfigItem");
          
            // Name
            att = doc.CreateAttribute("Name");
            att.Value = this.Name;
            node.Attributes.Append(att);
            // DisplayName
            att = doc.CreateAttribute("DisplayName");
            att.Value = this.DisplayName;
            node.Attributes.Append(att);
            // DisplayName
            att = doc.CreateAttribute("DisplayName");
            att.Value = this.DisplayName;
            node.Attributes.Append(att);
            // Valu Type
            att = doc.CreateAttribute("ValueType");
            att.Value = this.ValueType;
            node.Attributes.Append(att);
            // Default Value
            att = doc.CreateAttribute("DefaultValue");
            att.Value = this.DefaultValue;
            node.Attributes.Append(att);
            // Editable
            att = doc.CreateAttribute("Editable");
            // Writes "True" or "False", which ConvertToBool reads back case-insensitively.
            att.Value = ImportExportHelper.FormatBoolean(this.Editable);
            node.Attributes.Append(att);
            return node;
        }
    }
}
