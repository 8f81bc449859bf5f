using System;
using System.Collections.Generic;
using DCSUIComponent;

namespace CyraRo
{
    /// <summary>
    /// A interface to manage the User Interface System.
    /// Operation to load from DB and save to DB,
    /// Operation the source,Available all of source will define.
    /// For the follow Interface Object: 
    /// The DCSUILayout, The DCSUITab, The DCSUIFrame
    /// The DCSUILabel,The DCSUIImage, The DCSUIItemCheckbox
    /// The DCSUIItemCheckbox, The DCSUIItemTextbox,The DCSUIItemIed
    /// The editable attribute control will be add in the next version,if need.
    /// For the Source such as CfgItems and plcdata, This version will declear for edit
    /// The available events is declear trigered in the Event sources.
    /// </summary>
    public interface IDCSUIManager
    {
        /// <summary>
        /// Provide for Avaliable UiComponent type in UiEditor.
        /// </summary>
        Dictionary<string,string> AvailableComponents{get;set;}

        /// <summary>
        /// All CfgItems for Dcs/cell
        /// </summary>
        Dictionary<string, string> AvailableCfgItems { get; set; }

        /// <summary>
        /// All PlcData that avaliable in the projecty to dynamic show.
        /// </summary>
        Dictionary<string, string> AvailablePlcItems { get; set; }

        /// <summary>
        /// All avaliable Events for Event Driven Item(Such as the Button,DataTable)
        /// </summary>
        List<string> AvailableEvents { get; set; }

         /// <summary>
         /// Results are keyed by name, so a layout returns at most one value per config item.
         /// </summary>
         Dictionary<string, string> GetUpdatedCfgItems(string layoutName);

         void UpdateDisplayItems(List<DCSUIData> items);


        List<DCSUIData> GetEditableItems();

         /// <summary>
         /// Config items are grouped per layout, so layoutName picks which set the data applies to.
         /// </summary>
         void UpdateEditableItems(Dictionary<string, string> data, string layoutName);


        List<DCSUIData> GetAvailableUIData();

        /// <summary>
        /// Get all the layouts.
        /// </summary>
        List<DCSUILayout> GetAvailableLayouts();

        List<DCSUITab> GetAvailableTabsForLayout(string layoutName);

        List<DCSUIItemLed> GetAvailableItemLedsForTab(DCSUITab tab);

        List<DCSUIItemTextBox> GetAvailableItemTextboxsForTab(DCSUITab tab);

        List<DCSUIItemCheckbox> GetAvailableItemCheckboxsForTab(DCSUITab tab);

        List<DCSUIFrame> GetAvailableFramesForTab(DCSUITab tab);

        List<DCSUILabel> GetAvailableLabelForTab(DCSUITab tab);

        List<DCSUIImage> GetAvailableImageForTab(DCSUITab tab);

        List<DCSUIConnection> GetAvailableConnectionForTab(DCSUITab tab);

        /// <summary>
        /// Add a new DCSUIData to the available list source,by default the uiSource is not editable.
        /// </summary>
        Guid AddUiSource(DCSUIData data,bool editable=false);

        void AddLayout(DCSUILayout layout);

        void AddTab(DCSUITab newTab);

        void AddFrameToTab(DCSUITab tab, DCSUIFrame frame);

        void AddLabelToTab(DCSUITab tab, DCSUILabel label);

        void AddImageToTab(DCSUITab tab, DCSUIImage image);

        /// <summary>
        /// No tab is passed, unlike frames, labels and images, so a led has to carry its own tab to
        /// be placed.
        /// </summary>
        void AddLedToTab(DCSUIItemLed led);

        /// <summary>
        /// As with leds, the textbox itself has to identify its tab.
        /// </summary>
        void AddTextboxToTab(DCSUIItemTextBox textbox);

        /// <summary>
        /// As with leds, the checkbox itself has to identify its tab.
        /// </summary>
        void AddCheckboxToTab(DCSUIItemCheckbox checkbox);

        void AddConnectionToTab(DCSUITab tab, DCSUIConnection connection);


        /// <summary>
        /// editable has no default here, unlike AddUiSource, so every caller has to state it.
        /// </summary>
        void RemoveUiSource(DCSUIData data, bool editable);

        void RemoveLayout(DCSUILayout layout);

        void RemoveTab(DCSUITab tab);

        void RemoveFrame(DCSUIFrame frame);

        void RemoveLabel(DCSUILabel label);

        void RemoveImage(DCSUIImage image);

        /// <summary>
        /// Removal takes only the item, so the item has to identify its tab here as well.
        /// </summary>
        void RemoveLedFromTab(DCSUIItemLed led);

        void RemoveTextboxFromTab(DCSUIItemTextBox textbox);

        void RemoveCheckboxFromTab(DCSUIItemCheckbox checkbox);

        void RemoveConnection(DCSUIConnection connection);

        void UpdateLayout(DCSUILayout layout);

        void UpdateTab(DCSUITab tab);

        void UpdateFrame(DCSUIFrame frame);

        void UpdateLabel(DCSUILabel label);

        void UpdateImage(DCSUIImage image);

        void UpdateLed(DCSUIItemLed led);

        void UpdateTextbox(DCSUIItemTextBox textbox);

        void UpdateCheckbox(DCSUIItemCheckbox checkbox);

        void UpdateConnection(DCSUIConnection connection);

        void LoadUiDataFromDb();

        /// <summary>
        /// isUpdate is passed by the caller; this signature gives no other way to tell whether the
        /// layout already exists in the database.
        /// </summary>
        bool SaveUiDataToDb(DCSUILayout layout, bool isUpdate);

        bool DeleteLayoutFromDb(DCSUILayout layout);

        bool ReLoadTabsForLayout(DCSUILayout layout);

        List<DcsProject> GetProjects();

        /// <summary>
        /// Success is reported through the return value, so callers should check it before treating
        /// the file as written.
        /// </summary>
        bool WriteProjectToFile(DcsProject project, string filename);

        DcsProject ReadProjectFile(string filename);

        DcsProject GetCurrentProject();

        void SetCurrentProject(DcsProject project);

        bool UpdateLayoutInCurrentProject();

        bool SetLayoutInUiManager(DCSUILayout layout);

        /// <summary>
        /// The state machine type comes from the AS_DynamicCellSUpervisorData namespace, not
        /// DCSUIComponent, so it is named in full here and in the two state machine file methods
        /// below.
        /// </summary>
        AS_DynamicCellSUpervisorData.AS_StateMachine ReLoadStateMachine();

        DCSUILayout ReLoadLayout();

        bool WriteStateMachineToFile(AS_DynamicCellSUpervisorData.AS_StateMachine stateMachine,string filename);

        AS_DynamicCellSUpervisorData.AS_StateMachine ReadStateMachineFile(string filename);

        bool WriteLayoutToFile(DCSUILayout layout, string filename);

        DCSUILayout ReadLayoutFile(string filename);
    }
}
