/*
 * Builds a small project in memory and drives it through DCSUIManager. The project has a
 * configuration item Speed with default 5, and one tab holding an LED fed from a Plc source and an
 * editable textbox bound to Speed. The project is handed to the manager first, because each later
 * query, value update and edit names its layout "Cell" or its tab. Live values then come in as
 * DCSUIData and edits as a name-to-value map. The project is written to XML in the manager's
 * folder, and its layout is saved to the data service and loaded back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DCSUIComponent;

namespace CyraRo.Example
{
    /// <summary>
    /// A short run through the library: a project is opened, fed values, written and saved
    /// </summary>
    public class Program
    {
        /// <summary>
        /// Run the example
        /// </summary>
        public static void Main()
        {
            DCSUIManager manager = new DCSUIManager();
            // A folder of its own, so the listing shows this run's project only
            manager.DcsFilePath = Directory.CreateTempSubdirectory("cyraro-example").FullName;

            DcsProject project = new DcsProject("Cell") { FilePath = manager.DcsFilePath };
            project.ConfigurationItems.Add(new AsCfgItem { Name = "Speed", DisplayName = "Speed", ValueType = "INTEGER", DefaultValue = "5", Editable = true });
            DCSUITab tab = new DCSUITab { Name = "Main", DisplayName = "Main", LayoutName = "Cell" };
            tab.Items.Add(new DCSUIItemLed { Name = "Running", Tab = tab, UIData = new DCSUIData { Name = "Running", SourceType = "Plc", DataType = "Bool" } });
            // Its UIData name matches the configuration item Speed, the key read back and edited
            // below.
            tab.Items.Add(new DCSUIItemTextBox { Name = "Speed", Tab = tab, IsEditable = true, UIData = new DCSUIData { Name = "Speed", SourceType = "Cfg", DataType = "CfgItem" } });
            project.Layout.Tabs.Add(tab);

            manager.SetCurrentProject(project);
            Console.WriteLine("Opened: tabs " + manager.GetAvailableTabsForLayout("Cell").Count + ", Speed " + manager.GetUpdatedCfgItems("Cell")["Speed"]);

            // The update names the same Plc source as the Running LED's UIData.
            manager.UpdateDisplayItems(new List<DCSUIData> { new DCSUIData { Name = "Running", SourceType = "Plc", ItemValue = "1" } });
            // Index 0 works because Running is the tab's only LED.
            Console.WriteLine("Led Running shows: " + manager.GetAvailableItemLedsForTab(tab)[0].ItemValue);

            manager.UpdateEditableItems(new Dictionary<string, string> { { "Speed", "8" } }, "Cell");
            Console.WriteLine("Speed edited to: " + manager.GetUpdatedCfgItems("Cell")["Speed"]);

            bool written = manager.WriteProjectToFile(project, Path.Combine(manager.DcsFilePath, "Cell.xml"));
            Console.WriteLine("Project written: " + written + ", projects in the DCS folder: " + manager.GetProjects().Count);

            Console.WriteLine("Layout saved to the data service: " + manager.SaveUiDataToDb(project.Layout, false));
            manager.LoadUiDataFromDb();
            Console.WriteLine("Loaded back: layouts " + manager.GetAvailableLayouts().Count + ", leds on Main " + manager.GetAvailableItemLedsForTab(tab).Count);
        }
    }
}
