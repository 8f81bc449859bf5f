using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A tab of a layout with its frames, labels, images, items and connections
    /// </summary>
    public class DCSUITab : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUITab()
        {
            this.Id = Guid.NewGuid();
            this.Frames = new List<DCSUIFrame>();
            this.Labels = new List<DCSUILabel>();
            this.Images = new List<DCSUIImage>();
            this.Items = new List<DCSUIItem>();
            this.Connections = new List<DCSUIConnection>();
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Tab name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Name of the layout holding the tab
        /// </summary>
        public string LayoutName { get; set; }

        /// <summary>
        /// Identifier of the layout holding the tab
        /// </summary>
        public Guid LayoutId { get; set; }

        /// <summary>
        /// Frames
        /// </summary>
        public List<DCSUIFrame> Frames { get; private set; }

        /// <summary>
        /// Labels
        /// </summary>
        public List<DCSUILabel> Labels { get; private set; }

        /// <summary>
        /// Images
        /// </summary>
        public List<DCSUIImage> Images { get; private set; }

        /// <summary>
        /// Leds, textboxes and checkboxes
        /// </summary>
        public List<DCSUIItem> Items { get; private set; }

        /// <summary>
        /// Connections
        /// </summary>
        public List<DCSUIConnection> Connections { get; private set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            if (!ImportExportHelper.CheckNode(node, "Tab", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.Name = ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            this.DisplayName = ImportExportHelper.ReadAttribute(node, "DisplayName", this, ref errdesc);
            this.LayoutName = ImportExportHelper.ReadAttribute(node, "LayoutName", this, ref errdesc);
            this.LayoutId = ImportExportHelper.ReadAttribute(node, "LayoutId", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            if (errdesc != "")
            {
                return false;
            }
            // Each child is made by its element name; unknown ones are skipped
            foreach (XmlNode chNode in node.ChildNodes)
            {
                CyraRo.IXmlPresistStorage child = this.AddChild(chNode.Name);
                if ((child != null) && !child.ImportXML(chNode, ref errdesc))
                {
                    return false;
                }
            }
            // The children belong to this tab
            this.Frames.ForEach(frame => frame.TabId = this.Id);
            this.Labels.ForEach(label => label.TabId = this.Id);
            this.Images.ForEach(image => image.TabId = this.Id);
            this.Connections.ForEach(connection => connection.TabId = this.Id);
            this.Items.ForEach(item => item.Tab = this);
            return true;
        }

        /// <summary>
        /// Add a new child of the kind an element name gives to its list
        /// </summary>
        /// <param name="elementName">Name of the child element</param>
        /// <returns>The child; Null for an unknown element</returns>
        private CyraRo.IXmlPresistStorage AddChild(string elementName)
        {
            DCSUIItem item = null;
            switch (elementName)
            {
                case "Frame":
                    DCSUIFrame frame = new DCSUIFrame();
                    this.Frames.Add(frame);
                    return frame;
                case "Label":
                    DCSUILabel label = new DCSUILabel();
                    this.Labels.Add(label);
                    return label;
                case "Image":
                    DCSUIImage image = new DCSUIImage();
                    this.Images.Add(image);
                    return image;
                case "Connection":
                    DCSUIConnection connection = new DCSUIConnection();
                    this.Connections.Add(connection);
                    return connection;
                case "Led":
                    item = new DCSUIItemLed();
                    break;
                case "TextBox":
                    item = new DCSUIItemTextBox();
                    break;
                case "Checkbox":
                    item = new DCSUIItemCheckbox();
                    break;
                default:
                    return null;
            }
            this.Items.Add(item);
            return item;
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Tab");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("Name", this.Name);
            node.SetAttribute("DisplayName", this.DisplayName);
            node.SetAttribute("LayoutName", this.LayoutName);
            node.SetAttribute("LayoutId", CyraRo.ImportExportHelper.FormatGuid(this.LayoutId));
            IEnumerable<CyraRo.IXmlPresistStorage> children = this.Frames.Concat<CyraRo.IXmlPresistStorage>(this.Labels)
                .Concat(this.Images).Concat(this.Items).Concat(this.Connections);
            foreach (CyraRo.IXmlPresistStorage child in children)
            {
                node.AppendChild(child.ExportXML(doc));
            }
            return node;
        }
    }
}
