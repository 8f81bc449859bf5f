using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using DCSUIComponent;
using AS_DynamicCellSUpervisorData;
using ASSystemDataHelper;

namespace CyraRo
{
    /// <summary>
    /// Cass used to describe Dynamic Cell Supervision Project
    /// </summary>
    public class DcsProject : IXmlPresistStorage
    {
        #region construct

        /// <summary>
        /// Project Construct
        /// </summary>
        public DcsProject()
        {
            // This constructor leaves StateMachine, Layout and ProjectName null; Load relies on
            // ImportXML to fill the names.
            this.CreatedOn = DateTime.Now;
            this.UpdatedOn = DateTime.Now;
            this.CreatedBy = Environment.UserName;
            this.Comments = string.Empty;
            this.CellId = string.Empty;
            this.FilePath = string.Empty;
            this.ConfigurationItems = new  AsCfgItemCollection();
			this.SystemSnapshot = new AsSystemSnapshot();
        }

        /// <summary>
        /// Project Construct
        /// </summary>
        /// <param name="name">Name of project</param>
        public DcsProject(string name)
        {
            this.ProjectName = name;
            this.CreatedOn = DateTime.Now;
            this.UpdatedOn = DateTime.Now;
            this.CreatedBy = Environment.UserName;
            // State machine and layout names start equal to the project name.
            this.StateMachineName = ProjectName;
            this.LayoutName = ProjectName;
            this.Comments = string.Empty;
            this.CellId = string.Empty;
            this.FilePath = string.Empty;
            this.StateMachine = new AS_StateMachine(this.StateMachineName, name, name, new List<AS_State>());
            this.Layout = new DCSUILayout(this.LayoutName);
            this.ConfigurationItems = new AsCfgItemCollection();
			this.SystemSnapshot = new AsSystemSnapshot();
        }

        /// <summary>
        /// Project Construct
        /// </summary>
        /// <param name="name">Name of project</param>
        /// <param name="cellId">Cell Identifier</param>
        public DcsProject(string name, string cellId)
        {
            this.ProjectName = name;
            this.CellId = cellId;
            this.CreatedOn = DateTime.Now;
            this.UpdatedOn = DateTime.Now;
            this.CreatedBy = Environment.UserName;
            this.StateMachineName = ProjectName;
            this.LayoutName = ProjectName;
            // Comments start as the cell id here, while the other constructors set them empty.
            this.Comments = cellId;
            this.FilePath = string.Empty;
            // The state machine takes CellId in both of the places the one-argument constructor
            // passes the project name.
            this.StateMachine = new AS_StateMachine(this.StateMachineName, CellId, CellId, new List<AS_State>());
            this.Layout = new DCSUILayout(this.LayoutName);
            this.ConfigurationItems = new AsCfgItemCollection();
			this.SystemSnapshot = new AsSystemSnapshot();
        }

        #endregion

        #region properties

        /// <summary>
        /// Property - Name of project
        /// </summary>
        public string ProjectName { get; set; }

        /// <summary>
        /// Property - State Machine Name
        /// </summary>
        public string StateMachineName { get; set; }

        /// <summary>
        /// Property - Layout Name
        /// </summary>
        public string LayoutName { get; set; }

        /// <summary>
        ///  Property -  Project Image String
        /// </summary>
        public string ImageString { get; set; }

        /// <summary>
        /// Property - Project Comments
        /// </summary>
        public string Comments { get; set; }

        /// <summary>
        /// Cell Identifier
        /// </summary>
        public string CellId { get; set; }

        /// <summary>
        /// Property - Project Created By
        /// </summary>
        public string CreatedBy { get; set; }

        /// <summary>
        /// Property - Project Created On
        /// </summary>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Property - Project Updated On
        /// </summary>
        public DateTime UpdatedOn { get; set; }

        /// <summary>
        /// Property - Project File Path
        /// </summary>
        public string FilePath { get; set; }

        /// <summary>
        /// Property - State Machine
        /// </summary>
        public AS_StateMachine StateMachine { get; set; }

        /// <summary>
        /// Property - Layout
        /// </summary>
        public DCSUILayout Layout { get; set; }

        /// <summary>
        /// Property - Configuration List
        /// </summary>
        public AsCfgItemCollection ConfigurationItems { get; set; }

        /// <summary>
        /// System snapshot
        /// </summary>
        public AsSystemSnapshot SystemSnapshot { get; set; }

        #endregion

        #region XML import / export

        /// <summary>
        /// Import data from XML node
        /// </summary>
        /// <param name="node">XML node</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>True if loaded; False otherwise</returns>
        public bool ImportXML(XmlNode node, ref string errdesc)
        {
            // Name, CreatedOn and UpdatedOn are required; the other attributes default to "".
            XmlNode chNode = null;
            XmlAttribute at = null;
            bool nameOK = false;
            bool onOK = false;
            bool upOK = false;
            string name = "";
            string srt = "";
            string lrt = "";
            string by = "";
            string on = "";
            string up = "";
            string cid = "";
            DCSUILayout lo = null;
            AS_StateMachine sm = null;
			AsSystemSnapshot ss = null;
            AsCfgItemCollection cl = null;
            bool err = false;
            // Cleared first so a caller never sees a message left from an earlier call when this
            // returns true.
            errdesc = "";
            // Does the node have correct name
            if (node.Name != "SupervisorProject")
            {
                errdesc = "(DcsProject) Invalid node type : " + node.Name;
                return false;
            }

            // Check for attributes
            if (node.Attributes == null)
            {
                errdesc = "(DcsProject) No attributes defined : " + node.Name;
                return false;
            }

            // Check for attributes
            if (node.Attributes.Count < 1)
            {
                errdesc = "(DcsProject) No attributes defined : " + node.Name;
                return false;
            }

            // Go through to find what we need
            for (int i = 0; i < node.Attributes.Count; i++)
            {
                at = node.Attributes[i];
                if (at.Name == "Name")
                {
                    nameOK = true;
                    name = at.Value;
                }
                if (at.Name == "StateMachineName")
                {
                    srt = at.Value;
                }
                if (at.Name == "LayoutName")
                {
                    lrt = at.Value;
                }
                if (at.Name == "CellId")
                {
                    cid = at.Value;
                }
                if (at.Name == "CreatedBy")
                {
                    by = at.Value;
                }
                if (at.Name == "CreatedOn")
                {
                    onOK = true;
                    on = at.Value;
                }
                if (at.Name == "UpdatedOn")
                {
                    upOK = true;
                    up = at.Value;
                }
            }

            // Check that we found what we need
            if (!nameOK)
            {
                errdesc = "(DcsProject) Name attribute not found : " + node.Name;
                return false;
            }

            // Parameters seem to be OK, lets save and finish
            if (name == "")
            {
                errdesc = "(DcsProject) Bad / invalid value for Name : '" + name + "'";
                return false;
            }

            // Check that we found what we need
            if (!onOK)
            {
                errdesc = "(DcsProject) CreatedOn attribute not found : " + node.Name;
                return false;
            }
            // A CreatedOn that is not a number sets err, so this check fails on it.
            this.CreatedOn = ImportExportHelper.ConverToDateTime(on, ref err);
            if (err)
            {
                errdesc = "(DcsProject) Bad / invalid value for CreatedOn : '" + on + "'";
                return false;
            }

            // Check that we found what we need
            if (!upOK)
            {
                errdesc = "(DcsProject) UpdatedOn attribute not found : " + node.Name;
                return false;
            }
            this.UpdatedOn = ImportExportHelper.ConverToDateTime(up, ref err);
            if (err)
            {
                errdesc = "(DcsProject) Bad / invalid value for UpdatedOn : '" + up + "'";
                return false;
            }

            // OK - now load the values
            this.ProjectName = name;
            // Empty or absent StateMachineName and LayoutName fall back to the project name.
            if (srt == "")
            {
                this.StateMachineName = this.ProjectName;
            }
            else
            {
                this.StateMachineName = srt;
            }
            if (lrt == "")
            {
                this.LayoutName = this.ProjectName;
            }
            else
            {
                this.LayoutName = lrt;
            }
            // CreatedBy is trimmed but CellId is not.
            this.CreatedBy = by.Trim();
            this.CellId = cid;
            
            // Check for child nodes
            if (node.ChildNodes == null)
            {
                // There are no child nodes, lets bail out gracefully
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
            // Unknown child elements are skipped; a repeated child keeps its last value.
            while (chNode != null)
            {
                // Check if we got an image
                if (chNode.Name == "Image")
                {
                    // Image
                    this.ImageString = chNode.InnerText;
                }

                // Check if we got comments
                if (chNode.Name == "Comments")
                {
                    // Comments
                    this.Comments = chNode.InnerText;
                }

                // Check if we got a file path
                if (chNode.Name == "FilePath")
                {
                    // File path
                    this.FilePath = chNode.InnerText;
                }

                // Check if we got a state machine
                if ((chNode.Name == "StateMachine") && (chNode.InnerXml != ""))
                {
                    // State Machine
                    sm = new AS_StateMachine();
                    // On failure the project may already hold values read earlier in this call;
                    // Load discards the object.
                    if (!sm.ImportXML(chNode, ref errdesc))
                    {
                        return false;
                    }
                    this.StateMachine = sm;
                }

                // Check if we got a Layout
                if ((chNode.Name == "Layout") && (chNode.InnerXml != ""))
                {
                    // Layout
                    lo = new DCSUILayout();
                    if (!lo.ImportXML(chNode, ref errdesc))
                    {
                        return false;
                    }
                    this.Layout = lo;
                }

				// Check if we got a system snapshot
				if ((chNode.Name == "SystemSnapshot") && (chNode.InnerXml != ""))
				{
					// System Snapshot
					ss = new AsSystemSnapshot();
					if (!ss.ImportXML(chNode, ref errdesc))
					{
						return false;
					}
					this.SystemSnapshot = ss;
				}

                // Check if we got a list of configuration items
                if ((chNode.Name == "ConfigList") && (chNode.InnerXml != ""))
                {
                    // List of Config Items
                    cl = new AsCfgItemCollection();
                    if (!cl.ImportXML(chNode, ref errdesc))
                    {
                        return false;
                    }
                    this.ConfigurationItems = cl;
                }
                // Move on
                chNode = chNode.NextSibling;
            }
            return true;
        }

        /// <summary>
        /// Save Information to XML node
        /// </summary>
        /// <param name="doc">XML Document</param>
        /// <returns>XML Node</returns>
        public XmlNode ExportXML(XmlDocument doc)
        {
            XmlNode node = null;
            XmlAttribute att = null;
            XmlNode tnode = null;
            DCSUILayout lo = null;
            AS_StateMachine sm = null;
			AsSystemSnapshot ss = null;
            AsCfgItemCollection cl = null;

            // Create My Node
            node = doc.CreateElement("SupervisorProject");

            // Name
            att = doc.CreateAttribute("Name");
            // The attribute is appended before its value is set; it is the same object, so the
            // value still appears in the output.
            node.Attributes.Append(att);
            att.Value = ProjectName;

            // State Machine Name
            att = doc.CreateAttribute("StateMachineName");
            node.Attributes.Append(att);
            att.Value = this.StateMachineName;

            // Layout Name
            att = doc.CreateAttribute("LayoutName");
            node.Attributes.Append(att);
            att.Value = this.LayoutName;

            // Cell Identifier
            att = doc.CreateAttribute("CellId");
            node.Attributes.Append(att);
            att.Value = this.CellId;

            // CreatedBy
            att = doc.CreateAttribute("CreatedBy");
            node.Attributes.Append(att);
            att.Value = this.CreatedBy;

            // CreatedOn
            att = doc.CreateAttribute("CreatedOn");
            node.Attributes.Append(att);
            // Dates are written as DateTime.ToBinary numbers, which keep the DateTimeKind and are
            // read back with FromBinary.
            att.Value = ImportExportHelper.FormatDateTime(this.CreatedOn);

            // UpdatedOn
            att = doc.CreateAttribute("UpdatedOn");
            node.Attributes.Append(att);
            att.Value = ImportExportHelper.FormatDateTime(this.UpdatedOn);

            // Image
            tnode = doc.CreateElement("Image");
            node.AppendChild(tnode);
            // ImageString may be null; setting InnerText to null writes an empty element.
            tnode.InnerText = ImageString;

            // Comments
            tnode = doc.CreateElement("Comments");
            node.AppendChild(tnode);
            // Comments and FilePath are trimmed, so they must not be null here; the constructors
            // set both.
            tnode.InnerText = Comments.Trim();

            // FilePath
            tnode = doc.CreateElement("FilePath");
            node.AppendChild(tnode);
            tnode.InnerText = FilePath.Trim();

            // State machine
            if (this.StateMachine == null)
            {
                // A null part is written as a new default object, so the file always has the child
                // element.
                sm = new AS_StateMachine();
            }
            else
            {
                sm = this.StateMachine;
            }
            tnode = sm.ExportXML(doc);
            if (tnode != null)
            {
                node.AppendChild(tnode);
            }

            // Layout
            if (this.Layout == null)
            {
                lo = new DCSUILayout();
            }
            else
            {
                lo = this.Layout;
            }
            tnode = lo.ExportXML(doc);
            if (tnode != null)
            {
                node.AppendChild(tnode);
            }

            // Configuration Items
            if (this.ConfigurationItems == null)
            {
                cl = new AsCfgItemCollection();
            }
            else
            {
                cl = this.ConfigurationItems;
            }
            tnode = cl.ExportXML(doc);
            if (tnode != null)
            {
                node.AppendChild(tnode);
            }

            // System Snapshot
			if (this.SystemSnapshot == null)
			{
				ss = new AsSystemSnapshot();
			}
			else
			{
				ss = this.SystemSnapshot;
			}
            tnode = ss.ExportXML(doc);
            if (tnode != null)
            {
                node.AppendChild(tnode);
            }
            return node;
        }

        /// <summary>
        /// Load Project from the disk
        /// </summary>
        /// <param name="filename">Name of the file</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>Project Class; Null on error</returns>
        public static DcsProject Load(string filename, ref string errdesc)
        {
            string doc = "";
            StreamReader reader = null;
            XmlDocument xdoc = null;
            XmlNode root = null;
            DcsProject rval = null;

            // Returns null on any failure, with the reason in errdesc.
            errdesc = "";

            // Check for a file name
            if (filename == null)
            {
                errdesc = "Unable to parse XML : invalid file specification";
                return null;
            }

            // Check if it has a name
            if (filename.Trim() == "")
            {
                errdesc = "Unable to parse XML : invalid file specification";
                return null;
            }

            // Load the document
            try
            {
                reader = new StreamReader(filename);
                doc = reader.ReadToEnd();
            }
            catch
            {
                // Was there any errors
                if (reader != null)
                {
                    reader.Close();
                    reader.Dispose();
                }
                errdesc = "Unable to parse XML : unable to load file";
                return null;
            }
            reader.Close();
            reader.Dispose();

            // Now we load the information
            xdoc = new XmlDocument();
            // The text is loaded with LoadXml, so any encoding in the XML declaration is not used
            // to decode the bytes.
            try
            {
                xdoc.LoadXml(doc);
            }
            catch (Exception ex)
            {
                // Was there any errors
                errdesc = "Unable to parse XML : " + ex.Message;
                return null;
            }

            // Check that behavior was loaded
            root = xdoc.DocumentElement;
            if (root == null)
            {
                errdesc = "Unable to parse XML : no information loaded";
                return null;
            }

            // Create project behaviour class
            rval = new DcsProject();

            // Load project behaviour information
            if (!rval.ImportXML(root, ref errdesc))
            {
                return null;
            }
            return rval;
        }

        /// <summary>
        /// Save Project to the disk
        /// </summary>
        /// <param name="filename">Name of the file</param>
        /// <param name="project">Project class reference</param>
        /// <returns>True if Saved OK; False otherwise</returns>
        public static bool Save(string filename, DcsProject project)
        {
            // The declaration must be appended before the root element.
            XmlDocument doc = new XmlDocument();
            XmlNode node = null;

            // Add the declaration
            node = doc.CreateXmlDeclaration("1.0", "UTF-8", null);
            doc.AppendChild(node);

            // Add the project information
            node = project.ExportXML(doc);
            doc.AppendChild(node);
            try
            {
                // Any save exception is turned into false and its details are lost.
                doc.Save(filename);
            }
            catch
            {
                return false;

            }
            return true;
        }
        #endregion

        #region editor

        /// <summary>
        /// Function to repair all states where needed if they are lost
        /// </summary>
        public void RepairStates()
        {
            // Every state ends with Entry, Exit and Transition stages; missing ones are added and
            // existing ones are not moved.
            if (this.StateMachine == null)
            {
                return;
            }
            foreach (AS_State state in this.StateMachine.StateList)
            {
                List<AS_Stage> stages = state.StageList;
                // States with a null stage list are skipped and not given a list.
                if (stages != null)
                {
                    bool entrySet = stages.Any(s => s.Type == DCS_StageType.Entry);
                    if (!entrySet)
                    {
                        AS_EntryStage newItem = new AS_EntryStage();
                        // Entry goes to index 0.
                        stages.Insert(0, newItem);
                    }
                    bool exitSet = stages.Any(s => s.Type == DCS_StageType.Exit);
                    if (!exitSet)
                    {
                        AS_ExitStage newItem = new AS_ExitStage();
                        // Exit goes to index 1, which needs at least one stage already; the Entry
                        // step has made sure of that.
                        stages.Insert(1, newItem);
                    }
                    bool transSet = stages.Any(s => s.Type == DCS_StageType.Transition);
                    if (!transSet)
                    {
                        AS_TransitionStage newItem = new AS_TransitionStage();
                        // Transition goes to index 2, which needs two stages before it. With a
                        // list [Entry], Exit is inserted at 1, and Transition then goes at index 2
                        // of the two-item list.
                        stages.Insert(2, newItem);
                    }
                }
            }
        }
        #endregion
    }
}
