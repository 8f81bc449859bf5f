using System;
using System.Collections.Generic;
using System.Xml;

namespace DCSUIComponent
{
    /// <summary>
    /// A screen layout: its tabs and what describes it
    /// </summary>
    public class DCSUILayout : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public DCSUILayout()
        {
            this.Id = Guid.NewGuid();
            this.CreatedOn = DateTime.Now;
            this.UpdatedOn = DateTime.Now;
            this.CreatedBy = Environment.UserName;
            this.Comments = string.Empty;
            this.Tabs = new List<DCSUITab>();
        }

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="name">Name of layout</param>
        public DCSUILayout(string name) : this()
        {
            this.Name = name;
        }

        /// <summary>
        /// Identifier
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Layout name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Comments
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Created by
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Created on
        /// </summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Updated on
        /// </summary>
        public DateTime UpdatedOn { get; set; }

        /// <summary>
        /// Layout image string
        /// </summary>
        public string ImageString { get; set; }

        /// <summary>
        /// Tabs
        /// </summary>
        public List<DCSUITab> Tabs { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            DCSUITab tab = null;

            if (!ImportExportHelper.CheckNode(node, "Layout", this, ref errdesc))
            {
                return false;
            }
            this.Id = ImportExportHelper.ReadAttribute(node, "Id", this, CyraRo.ImportExportHelper.ConvertToGuid, ref errdesc);
            this.Name = ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            this.CreatedBy = ImportExportHelper.ReadAttribute(node, "CreatedBy", this, ref errdesc);
            this.CreatedOn = ImportExportHelper.ReadAttribute(node, "CreatedOn", this, CyraRo.ImportExportHelper.ConverToDateTime, ref errdesc);
            this.UpdatedOn = ImportExportHelper.ReadAttribute(node, "UpdatedOn", this, CyraRo.ImportExportHelper.ConverToDateTime, ref errdesc);
            if (errdesc != "")
            {
                return false;
            }
            // Unknown child elements are skipped
            foreach (XmlNode chNode in node.ChildNodes)
            {
                if (chNode.Name == "Comments")
                {
                    this.Comments = chNode.InnerText;
                }
                if (chNode.Name == "Image")
                {
                    this.ImageString = chNode.InnerText;
                }
                if (chNode.Name == "Tab")
                {
                    tab = new DCSUITab();
                    if (!tab.ImportXML(chNode, ref errdesc))
                    {
                        return false;
                    }
                    this.Tabs.Add(tab);
                }
            }
            return true;
        }

        /// <summary>
        /// Save information to XML Node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlElement node = doc.CreateElement("Layout");
            node.SetAttribute("Id", CyraRo.ImportExportHelper.FormatGuid(this.Id));
            node.SetAttribute("Name", this.Name);
            node.SetAttribute("CreatedBy", this.CreatedBy);
            node.SetAttribute("CreatedOn", CyraRo.ImportExportHelper.FormatDateTime(this.CreatedOn));
            node.SetAttribute("UpdatedOn", CyraRo.ImportExportHelper.FormatDateTime(this.UpdatedOn));
            // Comments and Image are always written, so the element is never empty
            node.AppendChild(doc.CreateElement("Comments")).InnerText = this.Comments;
            node.AppendChild(doc.CreateElement("Image")).InnerText = this.ImageString;
            foreach (DCSUITab tab in this.Tabs)
            {
                node.AppendChild(tab.ExportXML(doc));
            }
            return node;
        }
    }
}
