using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace CyraRo
{
    /// <summary>
    /// A collection of AsCfgItem
    /// </summary>
    public class AsCfgItemCollection : List<AsCfgItem>, IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AsCfgItemCollection()
        {
        }

        /// <summary>
        /// Construct with items
        /// </summary>
        /// <param name="prototype">Items</param>
        public AsCfgItemCollection(IEnumerable<AsCfgItem> prototype) : base(prototype)
        {

        }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            // Every child must be a ConfigItem element; any other child, a comment or whitespace
            // node included, fails the whole list.
            XmlNode chNode = null;
            AsCfgItem ni = null;

            // Does the node have correct name
            if (node.Name != "ConfigList")
            {
                errdesc = "(AsCfgItemCollection) Invalid node type : " + node.Name;
                return false;
            }

            // No child nodes ...
            if (node.ChildNodes == null)
            {
                // A list with no children imports as empty and still succeeds.
                return true;
            }

            // Check for child nodes
            if (node.ChildNodes.Count < 1)
            {
                // There are no child nodes, lets bail out gracefully
                return true;
            }

            // Now we go through the child nodes and find the info we are after
            chNode = node.ChildNodes[0];
            // Walks siblings in document order, so items keep the file's order.
            while (chNode != null)
            {
                ni = new AsCfgItem();
                if (!ni.ImportXML(chNode, ref errdesc))
                {
                    // Items added before the failing child stay in this collection; errdesc holds
                    // the child's message.
                    return false;
                }
                this.Add(ni);
                chNode = chNode.NextSibling;
            }
            return true;
        }

        /// <summary>
        /// Export configuration
        /// </summary>
        /// <param name="doc">XmlDocument</param>
        /// <returns>XmlNode</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            // Null entries and null item nodes are skipped, so the exported list can be shorter
            // than Count.
            XmlNode node = null;
            XmlNode tnode = null;
            AsCfgItem it = null;

            // Create node
            node = doc.CreateElement("ConfigList");

            // Add nodes (if any)
            if (this.Count > 0)
            {
                for (int i = 0; i < this.Count; i++)
                {
                    it = this[i];
                    if (it != null)
                    {
                        tnode = it.ExportXML(doc);
                        if (tnode != null)
                        {
                            node.AppendChild(tnode);
                        }
                    }
                }
            }
            // Return the result
            return node;
        }
    }
}
