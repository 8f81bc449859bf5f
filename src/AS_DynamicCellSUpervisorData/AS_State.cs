using System;
using System.Collections.Generic;
using System.Xml;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// A state of a state machine with its stages
    /// </summary>
    public class AS_State : CyraRo.IXmlPresistStorage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AS_State()
        {
            this.StageList = new List<AS_Stage>();
        }

        /// <summary>
        /// State name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Stages
        /// </summary>
        public List<AS_Stage> StageList { get; set; }

        /// <summary>
        /// Import information from XML Node
        /// </summary>
        /// <param name="node">XML Node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if Passed; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            AS_Stage stage = null;

            if (!DCSUIComponent.ImportExportHelper.CheckNode(node, "State", this, ref errdesc))
            {
                return false;
            }
            this.Name = DCSUIComponent.ImportExportHelper.ReadAttribute(node, "Name", this, ref errdesc);
            if (errdesc != "")
            {
                return false;
            }
            foreach (XmlNode chNode in node.ChildNodes)
            {
                stage = new AS_Stage();
                if (!stage.ImportXML(chNode, ref errdesc))
                {
                    return false;
                }
                // The stage is kept as the kind its Type names
                switch (stage.Type)
                {
                    case DCS_StageType.Entry:
                        stage = new AS_EntryStage();
                        break;
                    case DCS_StageType.Exit:
                        stage = new AS_ExitStage();
                        break;
                    default:
                        stage = new AS_TransitionStage();
                        break;
                }
                this.StageList.Add(stage);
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
            XmlElement node = doc.CreateElement("State");
            node.SetAttribute("Name", this.Name);
            foreach (AS_Stage stage in this.StageList)
            {
                node.AppendChild(stage.ExportXML(doc));
            }
            return node;
        }
    }
}
