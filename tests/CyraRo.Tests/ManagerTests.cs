/*
 * Tests DCSUIManager, which holds the layouts, tabs, display elements and data sources of the
 * current project. The tests cover opening a project, pushing live PLC values to display items,
 * keeping live and editable data sources, and editable configuration values keyed by project name.
 * They also cover manager edits reaching the project, layout and tab upkeep, saving to and loading
 * from the UI data service, and reading and writing project, state machine and layout files. Each
 * test gets a new manager whose DcsFilePath is its own temporary folder. Projects come from
 * Project, which reuses ProjectFileTests.FullTab, so every tab starts with exactly one element of
 * each kind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AS_DynamicCellSUpervisorData;
using DALNEZODataServiceLibrary;
using DCSUIComponent;
using Xunit;

namespace CyraRo.Tests
{
    public class ManagerTests : IDisposable
    {
        private readonly string dir = Directory.CreateTempSubdirectory("cyraro").FullName;
        private readonly DCSUIManager manager = new DCSUIManager();

        public ManagerTests()
        {
            // DcsFilePath is the folder GetProjects scans, so each test sees only its own files.
            this.manager.DcsFilePath = this.dir;
        }

        public void Dispose()
        {
            Directory.Delete(this.dir, true);
        }

        private DcsProject Project(string name)
        {
            // The project's FilePath is the same folder the manager uses.
            DcsProject project = new DcsProject(name) { FilePath = this.dir };
            // The single configuration item "Speed" with default "5" is the value the
            // editable-value tests read back.
            project.ConfigurationItems.Add(new AsCfgItem { Name = "Speed", DisplayName = "Speed", ValueType = "INTEGER", DefaultValue = "5", Editable = true });
            // FullTab takes the project name as its layout name, so
            // GetAvailableTabsForLayout(name) finds this tab.
            project.Layout.Tabs.Add(ProjectFileTests.FullTab(name));
            return project;
        }

        /// <summary>
        /// Frames, labels, images, leds, textboxes, checkboxes and connections the manager holds for a tab
        /// </summary>
        private static int[] Counts(DCSUIManager manager, DCSUITab tab)
        {
            // A FullTab tab gives seven ones. A tab loaded back from the data service shows zero
            // in the last slot, because connections do not come back from the service.
            return new[]
            {
                manager.GetAvailableFramesForTab(tab).Count, manager.GetAvailableLabelForTab(tab).Count,
                manager.GetAvailableImageForTab(tab).Count, manager.GetAvailableItemLedsForTab(tab).Count,
                manager.GetAvailableItemTextboxsForTab(tab).Count, manager.GetAvailableItemCheckboxsForTab(tab).Count,
                manager.GetAvailableConnectionForTab(tab).Count,
            };
        }

        private static List<DCSUIData> Plc(string name, string value)
        {
            // Returns a one-element list. Callers take [0] for a single data item, or concatenate
            // lists to build one batch for UpdateDisplayItems.
            return new List<DCSUIData> { new DCSUIData { Name = name, SourceType = "Plc", ItemValue = value } };
        }

        [Fact]
        public void OpeningAProjectShowsItsLayoutAndTabs()
        {
            DcsProject project = this.Project("Open");

            this.manager.SetCurrentProject(project);

            // The manager returns the project's own layout object, not a copy.
            Assert.Same(project.Layout, Assert.Single(this.manager.GetAvailableLayouts()));
            DCSUITab tab = Assert.Single(this.manager.GetAvailableTabsForLayout("Open"));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, Counts(this.manager, tab));
            // The frame is added only in the manager, so the project's tab still has one frame.
            this.manager.AddFrameToTab(tab, new DCSUIFrame { TabId = tab.Id });
            // Reset reloads from the current project and drops the added frame, so the count goes
            // back to one.
            Assert.True(this.manager.ResetLayoutInUiManager());
            Assert.Single(this.manager.GetAvailableFramesForTab(tab));
        }

        [Fact]
        public void LiveValuesReachLedsTextboxesAndConnections()
        {
            this.manager.SetCurrentProject(this.Project("Live"));
            DCSUITab tab = this.manager.GetAvailableTabsForLayout("Live")[0];
            // The textbox is bound to a PLC value named "Count". It is added both as a display
            // item and as a data source.
            DCSUIItemTextBox count = new DCSUIItemTextBox { Tab = tab, UIData = Plc("Count", "")[0] };
            this.manager.AddTextboxToTab(count);
            this.manager.AddUiSource(count.UIData);

            // One batch updates three items by name. "Running" reaches FullTab's LED, "Door"
            // reaches its connection, and "Count" reaches the new textbox.
            this.manager.UpdateDisplayItems(Plc("Running", "1").Concat(Plc("Door", "Closed")).Concat(Plc("Count", "12")).ToList());

            Assert.Equal("1", this.manager.GetAvailableItemLedsForTab(tab)[0].ItemValue);
            Assert.Equal("Closed", this.manager.GetAvailableConnectionForTab(tab)[0].ConnectionState);
            // The manager keeps the textbox object it was given, so the update writes into the
            // caller's instance.
            Assert.Same(count, this.manager.GetAvailableItemTextboxsForTab(tab).Last());
            Assert.Equal("12", count.ItemValue);
            // The live source is removed by name using a fresh object. After that, a new "Running"
            // value no longer reaches the LED, which keeps "1".
            this.manager.RemoveUiSource(Plc("Running", null)[0], false);
            this.manager.UpdateDisplayItems(Plc("Running", "0"));
            Assert.Equal("1", this.manager.GetAvailableItemLedsForTab(tab)[0].ItemValue);
            Assert.DoesNotContain(this.manager.GetAvailableUIData(), d => d.Name == "Running");
        }

        [Fact]
        public void SourcesAreKeptOnceAndRemovedByTheirKey()
        {
            DCSUIData live = Plc("Running", "1")[0];
            DCSUIData editable = new DCSUIData { Name = "Speed", DataType = "CfgItem" };

            // AddUiSource returns the Id of the source it keeps.
            Assert.Equal(live.Id, this.manager.AddUiSource(live));
            // A second live source with the same name is not added. The call returns the first
            // source's Id.
            Assert.Equal(live.Id, this.manager.AddUiSource(Plc("Running", "0")[0]));
            // Passing true puts the source in the separate editable list. Adding it twice returns
            // the same Id.
            Assert.Equal(editable.Id, this.manager.AddUiSource(editable, true));
            Assert.Equal(editable.Id, this.manager.AddUiSource(editable, true));
            // A null source is rejected and returns Guid.Empty.
            Assert.Equal(Guid.Empty, this.manager.AddUiSource(null));

            Assert.Same(live, Assert.Single(this.manager.GetAvailableUIData()));
            Assert.Same(editable, Assert.Single(this.manager.GetEditableItems()));
            // An editable source is removed by Id, even when the name differs.
            this.manager.RemoveUiSource(new DCSUIData { Id = editable.Id, Name = "Other" }, true);
            // The flag picks the list: removing "Running" with true targets the editable list, so
            // the live "Running" stays.
            this.manager.RemoveUiSource(Plc("Running", null)[0], true);
            Assert.Empty(this.manager.GetEditableItems());
            Assert.Single(this.manager.GetAvailableUIData());
        }

        [Fact]
        public void EditableValuesStartFromConfigurationDefaults()
        {
            // Opening the project seeds editable values from its configuration defaults, keyed by
            // project name.
            this.manager.SetCurrentProject(this.Project("Edit"));

            Assert.Equal("5", this.manager.GetUpdatedCfgItems("Edit")["Speed"]);
            Assert.Contains(this.manager.GetEditableItems(), d => d.Name == "Speed" && d.ItemValue == "5");
            // "Auto" is not a configuration item, yet it is stored next to "Speed".
            this.manager.UpdateEditableItems(new Dictionary<string, string> { { "Speed", "9" }, { "Auto", "True" } }, "Edit");

            Assert.Equal(new Dictionary<string, string> { { "Speed", "9" }, { "Auto", "True" } }, this.manager.GetUpdatedCfgItems("Edit"));
            Assert.Contains(this.manager.GetEditableItems(), d => d.Name == "Speed" && d.ItemValue == "9");
            // The project key is case-sensitive, so "edit" finds nothing and gives an empty
            // dictionary.
            Assert.Empty(this.manager.GetUpdatedCfgItems("edit"));
        }

        [Fact]
        public void EditsInTheManagerReachTheProject()
        {
            DcsProject project = this.Project("Edit");
            this.manager.SetCurrentProject(project);
            DCSUITab tab = project.Layout.Tabs[0];
            // Takes a snapshot in FullTab order: LED, textbox, checkbox.
            DCSUIItem[] items = tab.Items.ToArray();
            DCSUIItemTextBox textbox = (DCSUIItemTextBox)items[1];

            this.manager.AddFrameToTab(tab, new DCSUIFrame { TabId = tab.Id });
            // The label is matched by Id, and its Text is replaced from the passed object.
            this.manager.UpdateLabel(new DCSUILabel { Id = tab.Labels[0].Id, TabId = tab.Id, Text = "Renamed" });
            this.manager.UpdateImage(new DCSUIImage { Id = tab.Images[0].Id, TabId = tab.Id, Width = 70 });
            this.manager.AddLedToTab(new DCSUIItemLed { Tab = tab, Name = "Alarm" });
            // The update sets ItemOriginX/Y on a new object with the textbox's Id. The original
            // textbox is expected to show those values as OriginX/OriginY.
            this.manager.UpdateTextbox(new DCSUIItemTextBox { Id = textbox.Id, Tab = tab, ItemOriginX = 40, ItemOriginY = 41, Width = 50, Height = 51 });
            this.manager.RemoveCheckboxFromTab((DCSUIItemCheckbox)items[2]);
            this.manager.RemoveConnection(tab.Connections[0]);
            // None of the manager edits above reach the project's tab until this call copies them
            // back.
            Assert.True(this.manager.UpdateLayoutInCurrentProject());

            // One frame comes from FullTab and one was added.
            Assert.Equal(2, tab.Frames.Count);
            Assert.Equal("Renamed", tab.Labels[0].Text);
            Assert.Equal(70, tab.Images[0].Width);
            // The new LED "Alarm" is expected ahead of the textbox "Speed", not at the end. The
            // removed checkbox "Auto" is gone.
            Assert.Equal(new[] { "Running", "Alarm", "Speed" }, tab.Items.Select(i => i.Name));
            Assert.Equal((40, 41, 50, 51), (textbox.OriginX, textbox.OriginY, textbox.Width, textbox.Height));
            Assert.Empty(tab.Connections);
        }

        [Fact]
        public void LayoutsAndTabsAreAddedUpdatedAndRemoved()
        {
            DCSUILayout layout = new DCSUILayout("Second");
            DCSUITab tab = new DCSUITab { Name = "Extra", LayoutName = "Second" };

            this.manager.AddLayout(layout);
            // A second layout with the same name is not added.
            this.manager.AddLayout(new DCSUILayout("Second"));
            this.manager.AddTab(tab);
            // UpdateLayout and UpdateTab match by Id. The passed tab has no LayoutName, yet the
            // update still lands on the tab inside the layout.
            this.manager.UpdateLayout(new DCSUILayout("Second") { Id = layout.Id, Comments = "changed" });
            this.manager.UpdateTab(new DCSUITab { Id = tab.Id, Name = "Extra", DisplayName = "Shown" });

            Assert.Equal("changed", Assert.Single(this.manager.GetAvailableLayouts()).Comments);
            Assert.Equal("Shown", Assert.Single(layout.Tabs).DisplayName);
            // Removing a layout also removes its tabs from the manager.
            this.manager.RemoveLayout(layout);
            Assert.Empty(this.manager.GetAvailableLayouts());
            Assert.Empty(this.manager.GetAvailableTabsForLayout("Second"));
        }

        [Fact]
        public void LayoutSavedToTheDataServiceLoadsBack()
        {
            // The name gets a random suffix because the data service keeps its contents between
            // tests.
            string name = "Stored" + Guid.NewGuid().ToString("N");
            DcsProject project = this.Project(name);
            this.manager.SetCurrentProject(project);
            // A second manager proves that the loaded data comes from the service, not from memory
            // shared with the first manager.
            DCSUIManager other = new DCSUIManager();

            Assert.True(this.manager.SaveUiDataToDb(project.Layout, false));
            other.LoadUiDataFromDb();

            DCSUILayout layout = other.GetAvailableLayouts().Single(l => l.Name == name);
            DCSUITab tab = Assert.Single(other.GetAvailableTabsForLayout(name));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0 }, Counts(other, tab));
            // Reloading a layout's tabs from the service gives the same element counts.
            Assert.True(other.ReLoadTabsForLayout(layout));
            tab = Assert.Single(other.GetAvailableTabsForLayout(name));
            Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 0 }, Counts(other, tab));
            // A second save, with true, leaves one tab and one image in the service rather than
            // duplicates.
            Assert.True(other.SaveUiDataToDb(layout, true));
            Assert.Single(DCSUIDataServices.GetAvailableTabsForLayout(name));
            Assert.Single(DCSUIDataServices.GetAllImagesForTab(tab));
            // Deleting the layout also removes its tabs from the service.
            Assert.True(other.DeleteLayoutFromDb(layout));
            other.LoadUiDataFromDb();
            Assert.DoesNotContain(other.GetAvailableLayouts(), l => l.Name == name);
            Assert.Empty(DCSUIDataServices.GetAvailableTabsForLayout(name));
            // Saving with true fails for a layout the service has never stored.
            Assert.False(other.SaveUiDataToDb(new DCSUILayout("Never" + name), true));
        }

        [Fact]
        public void ProjectFilesInTheDcsFolderReadBack()
        {
            DcsProject project = this.Project("Cell");
            // The state is added with no stages.
            project.StateMachine.StateList.Add(new AS_State { Name = "Idle" });
            // Notes.xml is not a project file. GetProjects returns one project, so such files are
            // skipped.
            File.WriteAllText(Path.Combine(this.dir, "Notes.xml"), "<Notes/>");

            Assert.True(this.manager.WriteProjectToFile(project, Path.Combine(this.dir, "Cell.xml")));
            DcsProject listed = Assert.Single(this.manager.GetProjects());
            this.manager.SetCurrentProject(project);

            Assert.Equal("Cell", listed.ProjectName);
            // The listed copy's state has three stages although none were added, so listing fills
            // in missing stages.
            Assert.Equal(3, listed.StateMachine.StateList[0].StageList.Count);
            Assert.Same(project, this.manager.GetCurrentProject());
            // Both reloads return parts of the current project: its state machine and its layout.
            Assert.Equal("Idle", Assert.Single(this.manager.ReLoadStateMachine().StateList).Name);
            Assert.Equal("Main", Assert.Single(this.manager.ReLoadLayout().Tabs).Name);
            // A missing project file gives null.
            Assert.Null(this.manager.ReadProjectFile(Path.Combine(this.dir, "Missing.xml")));
        }

        [Fact]
        public void StateMachineFileReadsBackOrStartsEmpty()
        {
            string file = Path.Combine(this.dir, "Line.xml");
            // The constructor takes name, display name, description and state list, in the order
            // the assertion below checks.
            AS_StateMachine machine = new AS_StateMachine("Line", "Line 1", "Packing", new List<AS_State> { new AS_State { Name = "Run" } });

            Assert.True(this.manager.WriteStateMachineToFile(machine, file));
            AS_StateMachine read = this.manager.ReadStateMachineFile(file);
            // For a missing file, the read gives a new, empty state machine named after the file
            // without its extension.
            AS_StateMachine missing = this.manager.ReadStateMachineFile(Path.Combine(this.dir, "Spare.xml"));

            Assert.Equal(("Line", "Line 1", "Packing", "Run"), (read.Name, read.DisplayName, read.Description, read.StateList.Single().Name));
            Assert.Equal("Spare", missing.Name);
            Assert.Empty(missing.StateList);
            // Writing a null state machine returns false instead of throwing.
            Assert.False(this.manager.WriteStateMachineToFile(null, file));
        }

        [Fact]
        public void LayoutFileOpensAsTheCurrentProject()
        {
            string file = Path.Combine(this.dir, "Panel.xml");
            DCSUILayout layout = this.Project("Panel").Layout;

            // The layout carries the tab built by FullTab.
            Assert.True(this.manager.WriteLayoutToFile(layout, file));
            // Reading a layout file also makes a current project named "Panel", whose FilePath is
            // the file's folder and whose layout is the read object.
            DCSUILayout read = this.manager.ReadLayoutFile(file);

            // The layout's Id survives the round trip through the file.
            Assert.Equal(layout.Id, read.Id);
            Assert.Equal(("Panel", this.dir), (this.manager.GetCurrentProject().ProjectName, this.manager.GetCurrentProject().FilePath));
            Assert.Same(read, this.manager.GetCurrentProject().Layout);
            Assert.Single(this.manager.GetAvailableTabsForLayout("Panel"));
            // For a missing file, the read gives an empty layout named after the file.
            DCSUILayout missing = this.manager.ReadLayoutFile(Path.Combine(this.dir, "Blank.xml"));
            Assert.Equal("Blank", missing.Name);
            Assert.Empty(missing.Tabs);
        }
    }
}
