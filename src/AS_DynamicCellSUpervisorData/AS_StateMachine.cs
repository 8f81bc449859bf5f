using System;
using System.Collections.Generic;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// The state machine of a cell supervisor project
    /// </summary>
    public class AS_StateMachine : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AS_StateMachine() : this(string.Empty)
        {
        }

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="name">Name of state machine</param>
        public AS_StateMachine(string name) : this(name, name, string.Empty, new List<AS_State>())
        {
        }

        /// <summary>
        /// Construct
        /// </summary>
        /// <param name="name">Name of state machine</param>
        /// <param name="displayName">Display name</param>
        /// <param name="description">Description</param>
        /// <param name="states">States</param>
        public AS_StateMachine(string name, string displayName, string description, List<AS_State> states)
        {
            this.Name = name;
            this.DisplayName = displayName;
            this.Description = description;
            this.StateList = states;
        }

        /// <summary>
        /// State machine name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Display name
        /// </summary>
        public string DisplayName { get; set; }

        /// <summary>
        /// Description
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// States
        /// </summary>
        public List<AS_State> StateList { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            AS_State state = null;

            if (!DCSUIComponent.ImportExportHelper.CheckNode(node, "StateMachine", this, ref errdesc))
            {
                return false;
            }
            this.Name = DCSUIComponent.ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            this.DisplayName = DCSUIComponent.ImportExportHelper.ReadAttribute(node, "DisplayName", this, ref errdesc);
            this.Description = DCSUIComponent.ImportExportHelper.ReadAttribute(node, "Description", this, ref errdesc);
            if (errdesc != "")
            {
                return false;
            }
            // The states stand in the States child
            foreach (XmlNode chNode in node.SelectNodes("States/*"))
            {
                state = new AS_State();
                if (!state.ImportXML(chNode, ref errdesc))
                {
                    return false;
                }
                this.StateList.Add(state);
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
            XmlElement node = doc.CreateElement("StateMachine");
            node.SetAttribute("Name", this.Name);
            node.SetAttribute("DisplayName", this.DisplayName);
            node.SetAttribute("Description", this.Description);
            // The States list is always written, so the element is never empty
            XmlNode states = node.AppendChild(doc.CreateElement("States"));
            foreach (AS_State state in this.StateList)
            {
                states.AppendChild(state.ExportXML(doc));
            }
            return node;
        }
    }
}
