/*
 * Tests DcsProject's file round trip: a full project, with state machine, layout, configuration
 * items and image text, is saved to XML and loaded back. An empty project keeps its empty layout
 * and state machine. Malformed or missing files give null and an error text. RepairStates fills in
 * missing stages. The full check compares the exported XML of the saved and loaded projects, and
 * separate assertions cover what text alone cannot show: concrete stage and item types, and each
 * item's link to its tab. FullTab is also used by the manager tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using AS_DynamicCellSUpervisorData;
using DCSUIComponent;
using Xunit;

namespace CyraRo.Tests
{
    public class ProjectFileTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("cyraro").FullName;

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        private static string Xml(IXmlPresistStorage item)
        {
            // Exports into a new document and returns the text. Two objects count as equal when
            // their exports match.
            return item.ExportXML(new XmlDocument()).OuterXml;
        }

        /// <summary>
        /// A tab with one of every element kind
        /// </summary>
        internal static DCSUITab FullTab(string layoutName)
        {
            // LayoutId is random and not tied to any stored layout.
            DCSUITab tab = new DCSUITab { Name = "Main", DisplayName = "Main tab", LayoutName = layoutName, LayoutId = Guid.NewGuid() };
            // Every element gets distinct numbers, so a field written to or read from the wrong
            // attribute shows up in the XML comparison.
            tab.Frames.Add(new DCSUIFrame { TabId = tab.Id, OriginX = 1, OriginY = 2, Width = 3, Height = 4 });
            tab.Labels.Add(new DCSUILabel { TabId = tab.Id, OriginX = 5, Text = "Cell", FontSize = 12, Bold = true, Underline = true });
            tab.Images.Add(new DCSUIImage { TabId = tab.Id, OriginY = 6, Width = 7, Height = 8 });
            // Each data item's Name matches its display item. The LED and the connection use "Plc"
            // sources. The textbox and checkbox use "Cfg" sources of type CfgItem and are marked
            // editable.
            tab.Items.Add(new DCSUIItemLed { Name = "Running", ItemOriginX = 9, UIData = new DCSUIData { Name = "Running", SourceType = "Plc", DataType = "Bool", ItemValue = "0" } });
            tab.Items.Add(new DCSUIItemTextBox { Name = "Speed", IsEditable = true, OriginX = 10, OriginY = 11, Width = 12, Height = 13, ItemValue = "", UIData = new DCSUIData { Name = "Speed", SourceType = "Cfg", DataType = "CfgItem", ItemValue = "" } });
            tab.Items.Add(new DCSUIItemCheckbox { Name = "Auto", IsEditable = true, ItemOriginY = 14, ItemValue = "", UIData = new DCSUIData { Name = "Auto", SourceType = "Cfg", DataType = "CfgItem", ItemValue = "" } });
            tab.Connections.Add(new DCSUIConnection { TabId = tab.Id, OriginX = 15, ConnectionState = "Open", UIData = new DCSUIData { Name = "Door", SourceType = "Plc", DataType = "Bool", ItemValue = "1" } });
            // Items link to their tab through the Tab object, while frames, labels, images and
            // connections carry only TabId.
            tab.Items.ForEach(item => item.Tab = tab);
            return tab;
        }

        [Fact]
        public void ProjectSavedToFileLoadsWhole()
        {
            string file = Path.Combine(this.dir, "Cell.xml");
            DcsProject project = new DcsProject("Cell", "C-1") { FilePath = this.dir, ImageString = "picture" };
            AS_State state = new AS_State { Name = "Idle" };
            // Only Entry and Transition stages are added, and the load keeps just these two. So
            // Load itself adds no missing stages.
            state.StageList.AddRange(new AS_Stage[] { new AS_EntryStage(), new AS_TransitionStage() });
            project.StateMachine.StateList.Add(state);
            project.Layout.Comments = "first layout";
            project.Layout.Tabs.Add(FullTab("Cell"));
            project.ConfigurationItems.Add(new AsCfgItem { Name = "Speed", DisplayName = "Speed", ValueType = "INTEGER", DefaultValue = "5" });
            string errdesc = "";

            Assert.True(DcsProject.Save(file, project));
            DcsProject loaded = DcsProject.Load(file, ref errdesc);

            Assert.Equal("", errdesc);
            // Every field that export writes must come back unchanged after Save and Load.
            Assert.Equal(Xml(project), Xml(loaded));
            // Stages come back as their concrete subtypes, not as the base AS_Stage.
            Assert.Equal(new[] { typeof(AS_EntryStage), typeof(AS_TransitionStage) }, loaded.StateMachine.StateList[0].StageList.Select(s => s.GetType()));
            DCSUITab tab = Assert.Single(loaded.Layout.Tabs);
            Assert.Equal(new[] { typeof(DCSUIItemLed), typeof(DCSUIItemTextBox), typeof(DCSUIItemCheckbox) }, tab.Items.Select(i => i.GetType()));
            // Loaded items point at the loaded tab object, not at a separate copy.
            Assert.All(tab.Items, item => Assert.Same(tab, item.Tab));
        }

        [Fact]
        public void NewProjectKeepsItsEmptyLayoutAndStateMachine()
        {
            string file = Path.Combine(this.dir, "Empty.xml");
            string errdesc = "";

            Assert.True(DcsProject.Save(file, new DcsProject("Empty")));
            DcsProject loaded = DcsProject.Load(file, ref errdesc);

            // A project made from a name alone names its layout and its state machine after
            // itself.
            Assert.Equal(("Empty", "Empty"), (loaded.Layout.Name, loaded.StateMachine.Name));
            Assert.Empty(loaded.Layout.Tabs);
            Assert.Empty(loaded.StateMachine.StateList);
        }

        /// <summary>
        /// Each case breaks one thing: a missing Name, an unparsable CreatedOn, a layout without
        /// Id, a stage of unknown Type, or a wrong root element. Errors in nested elements carry
        /// the nested class name. CreatedOn='0' is accepted.
        /// </summary>
        [Theory]
        [InlineData("<SupervisorProject CreatedOn='0' UpdatedOn='0'/>", "(DcsProject) Name attribute not found : SupervisorProject")]
        [InlineData("<SupervisorProject Name='P' CreatedOn='soon' UpdatedOn='0'/>", "(DcsProject) Bad / invalid value for CreatedOn : 'soon'")]
        [InlineData("<SupervisorProject Name='P' CreatedOn='0' UpdatedOn='0'><Layout Name='L'><Comments/></Layout></SupervisorProject>", "(DCSUILayout) Id attribute not found : Layout")]
        [InlineData("<SupervisorProject Name='P' CreatedOn='0' UpdatedOn='0'><StateMachine Name='M' DisplayName='M' Description=''><States><State Name='S'><Stage Type='Later'/></State></States></StateMachine></SupervisorProject>", "(AS_Stage) Bad / invalid value for Type : 'Later'")]
        [InlineData("<Project/>", "(DcsProject) Invalid node type : Project")]
        public void BadProjectFileIsReported(string xml, string expected)
        {
            string file = Path.Combine(this.dir, "Bad.xml");
            string errdesc = "";
            File.WriteAllText(file, xml);

            Assert.Null(DcsProject.Load(file, ref errdesc));
            Assert.Equal(expected, errdesc);
        }

        [Fact]
        public void MissingFileGivesNoProjectOrLayout()
        {
            string errdesc = "";

            Assert.Null(DcsProject.Load(Path.Combine(this.dir, "None.xml"), ref errdesc));
            // DcsProject's text for a missing file is checked exactly. The helper's text below is
            // checked only by its prefix.
            Assert.Equal("Unable to parse XML : unable to load file", errdesc);
            Assert.Null(DCSUIComponent.ImportExportHelper.ImportXmlFromFile(Path.Combine(this.dir, "None.xml"), ref errdesc));
            Assert.StartsWith("Unable to parse XML : ", errdesc);
        }

        [Fact]
        public void RepairStatesAddsTheMissingStagesInOrder()
        {
            DcsProject project = new DcsProject("Cell");
            AS_State empty = new AS_State { Name = "Empty" };
            AS_State partial = new AS_State { Name = "Partial" };
            // This state's stage list is null, not empty.
            AS_State unlisted = new AS_State { Name = "Unlisted", StageList = null };
            partial.StageList.Add(new AS_TransitionStage());
            project.StateMachine.StateList.AddRange(new[] { empty, partial, unlisted });

            // Only stages are added. The list of states stays as it was.
            project.RepairStates();

            // Expected order is Entry, Exit, Transition. The partial state, which held only a
            // Transition, must get Entry and Exit placed before it.
            DCS_StageType[] expected = { DCS_StageType.Entry, DCS_StageType.Exit, DCS_StageType.Transition };
            Assert.Equal(expected, empty.StageList.Select(s => s.Type));
            Assert.Equal(expected, partial.StageList.Select(s => s.Type));
            // A null stage list is left null, not created.
            Assert.Null(unlisted.StageList);
        }
    }
}
