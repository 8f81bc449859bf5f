/*
 * Keeps an in-memory model of UI layouts: layouts, their tabs, each tab's frames, labels, images,
 * LED, textbox and checkbox items and connections, and the data sources whose values those items
 * show or edit. The model is filled either from the database through DCSUIDataServices
 * (LoadUiDataFromDb, ReLoadTabsForLayout) or from a project's layout object (SetLayoutInUiManager,
 * reached through SetCurrentProject or ReadLayoutFile). It is written back through SaveUiDataToDb,
 * or into the project through UpdateLayoutInCurrentProject and then the XML file writers. Per-tab
 * element lists live in dictionaries keyed by tab object, but most lookups walk the entries and
 * compare the key's Id, so a tab passed in only needs the right Id. Live values come in through
 * UpdateDisplayItems and are copied onto items by the per-tab getters; editable values come in
 * through UpdateEditableItems and go out through GetUpdatedCfgItems.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AS_DynamicCellSUpervisorData;
using DCSUIComponent;
using DALNEZODataServiceLibrary;

namespace CyraRo
{
    /// <summary>
    /// All collections are readonly and are only cleared or refilled, never replaced, so a list
    /// handed out by GetAvailableUIData, GetEditableItems or GetAvailableLayouts keeps tracking
    /// later changes.
    /// </summary>
    public class DCSUIManager: IDCSUIManager
    {
        #region Fields

        /// <summary>
        /// Project whose layout was last applied by SetCurrentProject; the ReLoad methods build
        /// their file path from it and SetLayoutInUiManager takes configuration defaults from it.
        /// It is null until a project is set.
        /// </summary>
        private DcsProject _currentProject;     

        /// <summary>
        /// Shared instance behind Instance; every constructor call overwrites it, so it refers to
        /// the most recently constructed manager.
        /// </summary>
        private static DCSUIManager _instance;

        #region UiData
        /// <summary>
        /// Live data sources. AddUiSource dedupes them by Name plus SourceType, the loaders by Id;
        /// UpdateDisplayItems writes fresh values into them, and the LED, textbox and connection
        /// getters copy those values onto items by UIData Id.
        /// </summary>
        private readonly List<DCSUIData> _sources = new List<DCSUIData>();       

        /// <summary>
        /// Tabs of all loaded layouts; a tab belongs to a layout only through its LayoutName
        /// string.
        /// </summary>
        private readonly List<DCSUITab> _tabs = new List<DCSUITab>();
        /// <summary>
        /// Keys are tab objects, but the Add, Get, Update and single-item Remove methods find an
        /// entry by comparing key Ids, while the Remove*ForTab helpers use the dictionary's own key
        /// lookup on the tab passed in. A tab with no elements may have no entry, and lookups then
        /// fall back to an empty list.
        /// </summary>
        private readonly Dictionary<DCSUITab, List<DCSUIItemLed>> _leds = new Dictionary<DCSUITab, List<DCSUIItemLed>>();
        private readonly Dictionary<DCSUITab, List<DCSUIItemTextBox>> _textboxs = new Dictionary<DCSUITab, List<DCSUIItemTextBox>>();
        private readonly Dictionary<DCSUITab, List<DCSUIItemCheckbox>> _checkboxs = new Dictionary<DCSUITab, List<DCSUIItemCheckbox>>();
        private readonly Dictionary<DCSUITab, List<DCSUIFrame>> _frames = new Dictionary<DCSUITab, List<DCSUIFrame>>();
        private readonly Dictionary<DCSUITab, List<DCSUILabel>> _labels = new Dictionary<DCSUITab, List<DCSUILabel>>();
        private readonly Dictionary<DCSUITab, List<DCSUIImage>> _images = new Dictionary<DCSUITab, List<DCSUIImage>>();
        private readonly Dictionary<DCSUITab, List<DCSUIConnection>> _connections = new Dictionary<DCSUITab, List<DCSUIConnection>>();

        #region Editable
        /// <summary>
        /// Data sources behind editable textboxes and behind every checkbox; deduplicated by Id and
        /// updated by name through UpdateEditableItems.
        /// </summary>
        private readonly List<DCSUIData> _editableSources = new List<DCSUIData>();
        #endregion

        /// <summary>
        /// Loaded layouts; AddLayout keeps names unique, and UpdateLayout finds entries by Id.
        /// </summary>
        private readonly List<DCSUILayout> _layouts = new List<DCSUILayout>();
        /// <summary>
        /// Editable textbox and checkbox items grouped by layout name. The loaders keep names
        /// unique within one layout's list, and GetUpdatedCfgItems depends on that because it adds
        /// the items to a dictionary keyed by name.
        /// </summary>
        private readonly Dictionary<string, List<DCSUIItem>> _editableItems = new Dictionary<string, List<DCSUIItem>>();
        #endregion
        #region Store
        private readonly List<DcsProject> _projects = new List<DcsProject>();
        #endregion
        #endregion

        #region Constructors
        /// <summary>
        /// Registers this object as the shared instance and resolves the default file folder; that
        /// call creates the folder on disk if it is missing, so constructing a manager touches the
        /// file system.
        /// </summary>
        public DCSUIManager()
        {
            _instance = this;
            DcsFilePath = GetDcsDefaultFilePath();
            AvailableComponents = new Dictionary<string, string>();
            AvailableCfgItems = new Dictionary<string, string>();
            AvailablePlcItems = new Dictionary<string, string>();
            AvailableEvents = new List<string>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Returns the stored instance or constructs one; because the constructor stores itself in
        /// _instance, the manager built here is reused by later calls.
        /// </summary>
        public static DCSUIManager Instance => _instance ?? (new DCSUIManager());

        public Dictionary<string, string> AvailableComponents { get; set; }
        public Dictionary<string, string> AvailableCfgItems { get; set; }
        public Dictionary<string, string> AvailablePlcItems { get; set; }
        public List<string> AvailableEvents { get; set; }

        /// <summary>
        /// Folder that GetProjects scans for project files; it starts as the folder made by
        /// GetDcsDefaultFilePath and can be replaced through the setter.
        /// </summary>
        public string DcsFilePath { get; set; }
        #endregion

        /// <summary>
        /// Copies ItemValue from incoming items onto known sources with the same SourceType and
        /// Name; incoming items with no known source are ignored, never added. Example: sources A
        /// and B of type T and items {B of type T = 5, C of type T = 7} update only B to 5. When
        /// two incoming items match one source, the first in the list wins.
        /// </summary>
        public void UpdateDisplayItems(List<DCSUIData> items)
        {
            // Null or empty input leaves every source unchanged.
            if (items == null || items.Count == 0) return;
            
            // update available ui data
            lock (_sources)
            {
                foreach (var source in _sources)
                {
                    var display = items.FirstOrDefault(d => d.SourceType == source.SourceType && d.Name == source.Name);
                    if (display != null)
                    {
                        source.ItemValue = display.ItemValue;
                    }
                }
            }
            
        }

        #region EditableItems
        /// <summary>
        /// Returns the stored list itself, not a copy, so callers see and can alter the manager's
        /// editable sources.
        /// </summary>
        public List<DCSUIData> GetEditableItems()
        {
            return (_editableSources);
        }
        /// <summary>
        /// Applies name-to-value pairs to the editable sources and, for the given layout only, to
        /// its editable items; names missing from data keep their old value. Example: data {Speed:
        /// 10} sets ItemValue 10 on the editable source named Speed and on the item named Speed in
        /// layoutName's list.
        /// </summary>
        public void UpdateEditableItems(Dictionary<string, string> data, string layoutName)
        {
            lock (_editableSources)
            {
                foreach (var d in _editableSources)
                {
                    string value;
                    if (data.TryGetValue(d.Name, out value))
                    {
                        d.ItemValue = value;
                    }
                }
            }

            lock (_editableItems)
            {
                foreach (var item in _editableItems)
                {
                    // Layout names are compared exactly, so case must match the name the loaders
                    // used as the key.
                    if (item.Key.Equals(layoutName))
                    {
                        var items = item.Value;
                        if (items == null) continue;
                        foreach (var editableitem in items)
                        {
                            string value;
                            if (data.TryGetValue(editableitem.Name, out value))
                            {
                                editableitem.ItemValue = value;
                            }
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// Builds a fresh Name-to-ItemValue map from the editable items stored for layoutName, or
        /// returns an empty map when the layout has none. The loop returns at the matching key, and
        /// dictionary keys are unique, so at most one list is read.
        /// </summary>
        public Dictionary<string, string> GetUpdatedCfgItems(string layoutName)
        {
            lock (_editableItems)
            {
                Dictionary<string, string> returnDictionary = new Dictionary<string, string>();
                foreach (var item in _editableItems)
                {
                    if (!item.Key.Equals(layoutName)) continue;
                    var items = item.Value;
                    if (items == null) continue;
                    foreach (var editableitem in items)
                    {
                        // Dictionary.Add throws on a repeated name; the loaders prevent that by
                        // adding only the first item of each name per layout.
                        returnDictionary.Add(editableitem.Name, editableitem.ItemValue);
                    }
                    return (returnDictionary);
                }
                return (returnDictionary);
            }
        }
        #endregion

        #region Read
        /// <summary>
        /// Returns the live list itself; its contents change as loaders and AddUiSource add
        /// sources.
        /// </summary>
        public List<DCSUIData> GetAvailableUIData()
        {
            return _sources;
        }
        /// <summary>
        /// Fills Tabs from _tabs for any layout whose Tabs list is empty, then returns the stored
        /// list itself. A layout whose Tabs list is already non-empty keeps it even if _tabs has
        /// changed since; Tabs must not be null.
        /// </summary>
        public List<DCSUILayout> GetAvailableLayouts()
        {
            foreach (var layout in _layouts)
            {
                if (layout.Tabs.Count == 0)
                    layout.Tabs = GetAvailableTabsForLayout(layout.Name);
            }
            return _layouts;
        }
        /// <summary>
        /// Returns a new list, but the tab objects in it are the ones held in _tabs; LayoutName
        /// must equal layoutName exactly, including case.
        /// </summary>
        public List<DCSUITab> GetAvailableTabsForLayout(string layoutName)
        {
            return _tabs.Where(tab => tab.LayoutName == layoutName).ToList();
        }
        /// <summary>
        /// Returns this tab's LEDs in a new list after refreshing each LED's ItemValue from the
        /// live source with the same Id as its UIData. LEDs without UIData or without a matching
        /// source keep their previous value. Example: an LED bound to a source that
        /// UpdateDisplayItems set to 1 comes back with ItemValue 1.
        /// </summary>
        public List<DCSUIItemLed> GetAvailableItemLedsForTab(DCSUITab tab)
        {
            var list = new List<DCSUIItemLed>();
            
            foreach (var tabled in _leds)
            {
                // Matching by key Id lets a different tab object with the same Id find the list.
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                foreach (var led in tabled.Value)
                {
                    if (led.UIData != null)
                    {
                        var ui = _sources.FirstOrDefault(s => s.Id == led.UIData.Id);
                        if (ui != null) led.ItemValue = ui.ItemValue;
                    }
                    list.Add(led);
                }
            }
            return list;
        }

        /// <summary>
        /// Same refresh as the LED getter; only live sources are consulted, so an editable textbox
        /// whose data exists only in _editableSources keeps its current value.
        /// </summary>
        public List<DCSUIItemTextBox> GetAvailableItemTextboxsForTab(DCSUITab tab)
        {
            var list = new List<DCSUIItemTextBox>();
            
            foreach (var tabled in _textboxs)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                foreach (var textbox in tabled.Value)
                {
                    if (textbox.UIData != null)
                    {
                        var ui = _sources.FirstOrDefault(s => s.Id == textbox.UIData.Id);
                        if (ui != null) textbox.ItemValue = ui.ItemValue;
                    }
                    list.Add(textbox);
                }
            }
            return list;
        }

        /// <summary>
        /// Returns the stored list for the tab itself, not a copy, and refreshes no values, so
        /// changes the caller makes to it change the manager's state. A tab with no entry gets a
        /// new empty list that is not stored.
        /// </summary>
        public List<DCSUIItemCheckbox> GetAvailableItemCheckboxsForTab(DCSUITab tab)
        {
            var list = new List<DCSUIItemCheckbox>();
            
            foreach (var tabled in _checkboxs)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                return tabled.Value;
            }

            return list;
        }
        /// <summary>
        /// Frames, labels and images are returned the same way as checkboxes: the stored list
        /// itself, or an unstored empty list.
        /// </summary>
        public List<DCSUIFrame> GetAvailableFramesForTab(DCSUITab tab)
        {
            var list = new List<DCSUIFrame>();
            
            foreach (var tabled in _frames)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                return tabled.Value;
            }
            return list;
        }
        public List<DCSUILabel> GetAvailableLabelForTab(DCSUITab tab)
        {
            var list = new List<DCSUILabel>();
            
            foreach (var tabled in _labels)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                return tabled.Value;
            }
            return list;
        }
        public List<DCSUIImage> GetAvailableImageForTab(DCSUITab tab)
        {
            var list = new List<DCSUIImage>();
            
            foreach (var tabled in _images)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                return tabled.Value;
            }
            return list;
        }

        /// <summary>
        /// The matching live source's ItemValue is copied into ConnectionState rather than into an
        /// item value, and the connections are returned in a new list.
        /// </summary>
        public List<DCSUIConnection> GetAvailableConnectionForTab(DCSUITab tab)
        {
            var list = new List<DCSUIConnection>();
            
            foreach (var tabled in _connections)
            {
                if (!tabled.Key.Id.Equals(tab.Id)) continue;
                foreach (var connection in tabled.Value)
                {
                    if (connection.UIData != null)
                    {
                        var ui = _sources.FirstOrDefault(s => s.Id == connection.UIData.Id);
                        if (ui != null) connection.ConnectionState = ui.ItemValue;
                    }
                    list.Add(connection);
                }
            }
            return list;
        }
        #endregion

        #region Add
        /// <summary>
        /// Registers a data source and returns the Id callers should bind to. Live sources are
        /// matched by Name and SourceType, so a second data object with the same pair is not stored
        /// and the first one's Id is returned; editable sources are matched by Id. Null input
        /// returns Guid.Empty.
        /// </summary>
        public Guid AddUiSource(DCSUIData data, bool editable = false)
        {
            Guid returnGuid;
            if (data == null) return (Guid.Empty);
            lock (_sources)
            {
                // The live path returns inside this lock, so the editable block below runs only
                // when editable is true.
                if (!editable)
                {
                    var source = _sources.FirstOrDefault(d => d.Name == data.Name && d.SourceType == data.SourceType);
                    if (source == null)
                    {
                        _sources.Add(data);
                        return data.Id;
                    }else
                        return source.Id;
                }
            }
            lock (_editableSources)
            {
                var sourceEditable = _editableSources.FirstOrDefault(d => d.Id == data.Id);
                if (sourceEditable == null)
                {
                    _editableSources.Add(data);
                    returnGuid = data.Id;
                }
                else
                    returnGuid = sourceEditable.Id;
            }
            return returnGuid;
        }
        /// <summary>
        /// A layout whose Name already exists is ignored; its tabs are not merged into the stored
        /// one.
        /// </summary>
        public void AddLayout(DCSUILayout layout)
        {
            if (layout == null || _layouts == null) return;
            lock (_layouts)
            {
                if (_layouts.All(l => l.Name != layout.Name))
                {
                    _layouts.Add(layout);
                }
            }
        }
        /// <summary>
        /// A tab counts as a duplicate only when both Name and LayoutName match, so one tab name
        /// may appear in several layouts.
        /// </summary>
        public void AddTab(DCSUITab newTab)
        {
            if ((newTab == null) || (_tabs == null)) return;
            lock (_tabs)
            {
                if (!_tabs.Any(t => t.Name == newTab.Name && t.LayoutName == newTab.LayoutName))
                {
                    _tabs.Add(newTab);
                }
            }
        }
        /// <summary>
        /// Appends the frame to the list of the tab with the same Id, creating and storing a list
        /// under this tab object when none exists. There is no duplicate check, so adding the same
        /// frame twice stores it twice. The label, image, LED, textbox, checkbox and connection
        /// adders follow the same pattern.
        /// </summary>
        public void AddFrameToTab(DCSUITab tab, DCSUIFrame frame)
        {
            if ((tab == null) || (frame == null)) return;
            lock (_frames)
            {
                var exists = false;
                var frames = new List<DCSUIFrame>();
                foreach (var tabled in _frames)
                {
                    if (!tabled.Key.Id.Equals(tab.Id)) continue;
                    frames = tabled.Value;
                    exists = true;
                    break;
                }
                // With no existing entry, frames is still the new list and is stored below; with
                // an entry, this adds straight into the stored list.
                frames.Add(frame);
                if (!exists)
                    _frames.Add(tab, frames);
            }
        }
        public void AddLabelToTab(DCSUITab tab, DCSUILabel label)
        {
            if ((tab == null) || (label == null)) return;
            lock (_labels)
            {
                var exists = false;
                var labels = new List<DCSUILabel>();
                foreach (var tabled in _labels)
                {
                    if (!tabled.Key.Id.Equals(tab.Id)) continue;
                    labels = tabled.Value;
                    exists = true;
                    break;
                }
                labels.Add(label);
                if (!exists)
                    _labels.Add(tab, labels);
            }
        }
        public void AddImageToTab(DCSUITab tab, DCSUIImage image)
        {
            if ((tab == null) || (image == null)) return;
            lock (_images)
            {
                var exists = false;
                var images = new List<DCSUIImage>();
                foreach (var tabled in _images)
                {
                    if (!tabled.Key.Id.Equals(tab.Id)) continue;
                    images = tabled.Value;
                    exists = true;
                    break;
                }
                images.Add(image);
                if (!exists)
                    _images.Add(tab, images);
            }
        }
        /// <summary>
        /// LEDs, textboxes and checkboxes carry their own Tab, which decides the list they join; an
        /// item with a null Tab is ignored.
        /// </summary>
        public void AddLedToTab(DCSUIItemLed led)
        {
            if ((led == null) || (led.Tab == null)) return;
            lock (_leds)
            {
                var exists = false;
                var leds = new List<DCSUIItemLed>(); 
                foreach (var tabled in _leds)
                {
                    if (!tabled.Key.Id.Equals(led.Tab.Id)) continue;
                    leds = tabled.Value;
                    exists = true;
                    break;
                }
                leds.Add(led);
                if (!exists)
                    _leds.Add(led.Tab, leds);
            }
        }

        public void AddTextboxToTab(DCSUIItemTextBox textbox)
        {
            if ((textbox == null) || (textbox.Tab == null)) return;
            lock (_textboxs)
            {
                var exists = false;
                var textboxs = new List<DCSUIItemTextBox>();
                foreach (var tabled in _textboxs)
                {
                    if (!tabled.Key.Id.Equals(textbox.Tab.Id)) continue;
                    textboxs = tabled.Value;
                    exists = true;
                    break;
                }
                textboxs.Add(textbox);
                if (!exists)
                    _textboxs.Add(textbox.Tab, textboxs);
            }
        }
        public void AddCheckboxToTab(DCSUIItemCheckbox checkbox)
        {
            if ((checkbox == null) || (checkbox.Tab == null)) return;
            lock (_checkboxs)
            {
                var exists = false;
                var checkboxs = new List<DCSUIItemCheckbox>();
                foreach (var tabled in _checkboxs)
                {
                    if (!tabled.Key.Id.Equals(checkbox.Tab.Id)) continue;
                    checkboxs = tabled.Value;
                    exists = true;
                    break;
                }
                checkboxs.Add(checkbox);
                if (!exists)
                    _checkboxs.Add(checkbox.Tab, checkboxs);
            }
        }

        public void AddConnectionToTab(DCSUITab tab, DCSUIConnection connection)
        {
            if ((tab == null) || (connection == null)) return;
            lock (_connections)
            {
                var exists = false;
                var connections = new List<DCSUIConnection>();
                foreach (var tabled in _connections)
                {
                    if (!tabled.Key.Id.Equals(tab.Id)) continue;
                    connections = tabled.Value;
                    exists = true;
                    break;
                }
                connections.Add(connection);
                if (!exists)
                    _connections.Add(tab, connections);
            }
        }

        #endregion

        #region Remove
        /// <summary>
        /// A live removal deletes every source with that Name and SourceType, not only the object
        /// passed in.
        /// </summary>
        public void RemoveUiSource(DCSUIData data, bool editable)
        {
            if (data == null) return;
            // Removed the way AddUiSource adds: live sources by name and source type, editable
            // sources by Id.
            if (!editable)
            {
                lock (_sources)
                {
                    _sources.RemoveAll(d => d.Name == data.Name && d.SourceType == data.SourceType);
                }
                return;
            }
            lock (_editableSources)
            {
                _editableSources.RemoveAll(d => d.Id == data.Id);
            }
        }
        /// <summary>
        /// Tabs are found by the layout's Name and removed, with their elements, before the layout
        /// itself; the layout is then removed with List.Remove, which uses the layout type's
        /// equality rather than Id or Name.
        /// </summary>
        public void RemoveLayout(DCSUILayout layout)
        {
            if (layout == null || _layouts == null) return;
            RemoveTabsForLayout(layout);
            lock (_layouts)
            {
                _layouts.Remove(layout);
            }
        }

        private void RemoveTabsForLayout(DCSUILayout layout)
        {
            if (layout == null) return;
            var tabs = GetAvailableTabsForLayout(layout.Name);
            foreach (var tab in tabs)
            {
                RemoveTab(tab);
            }
        }

        /// <summary>
        /// Drops the tab's entry from all seven element dictionaries, then removes the tab from
        /// _tabs. Those drops use dictionary key lookup, so they take effect only when the passed
        /// tab is equal, by the tab type's equality, to a stored key, unlike the Id matching used
        /// elsewhere.
        /// </summary>
        public void RemoveTab(DCSUITab tab)
        {
            if ((tab == null) || (_tabs == null)) return;
            lock (_tabs)
            {
                RemoveFramesForTab(tab);
                RemoveLabelsForTab(tab);
                RemoveImagesForTab(tab);
                RemoveLedsForTab(tab);
                RemoveTextboxsForTab(tab);
                RemoveCheckboxsForTab(tab);
                RemoveConnectionsForTab(tab);
                _tabs.Remove(tab);
            }
        }

        /// <summary>
        /// Finds the frame's list through frame.TabId and removes the frame from it; when no tab
        /// matches, the removal runs on a throwaway empty list and changes nothing. Label, image
        /// and connection removal work the same way, while LED, textbox and checkbox removal locate
        /// the tab through item.Tab.Id.
        /// </summary>
        public void RemoveFrame(DCSUIFrame frame)
        {
            if (frame == null) return;
            lock (_frames)
            {
                var frames = new List<DCSUIFrame>();
                foreach (var tabled in _frames)
                {
                    if (!tabled.Key.Id.Equals(frame.TabId)) continue;
                    frames = tabled.Value;
                    break;
                }
                frames.Remove(frame);
            }
        }
        /// <summary>
        /// Drops the whole list for the tab; it is called only from RemoveTab.
        /// </summary>
        private void RemoveFramesForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_frames)
            {                
                _frames.Remove(tab);
            }
        }
        public void RemoveLabel(DCSUILabel label)
        {
            if (label == null) return;
            lock (_labels)
            {
                var labels = new List<DCSUILabel>();
                foreach (var tabled in _labels)
                {
                    if (!tabled.Key.Id.Equals(label.TabId)) continue;
                    labels = tabled.Value;
                    break;
                }
                labels.Remove(label);
            }
        }
        private void RemoveLabelsForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_labels)
            {
                _labels.Remove(tab);
            }
        }
        public void RemoveImage(DCSUIImage image)
        {
            if (image == null) return;
            lock (_images)
            {
                var images = new List<DCSUIImage>();
                foreach (var tabled in _images)
                {
                    if (!tabled.Key.Id.Equals(image.TabId)) continue;
                    images = tabled.Value;
                    break;
                }
                images.Remove(image);
            }
        }
        private void RemoveImagesForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_images)
            {
                _images.Remove(tab);
            }
        }
        public void RemoveLedFromTab(DCSUIItemLed led)
        {
            if ((led == null) || (led.Tab == null)) return;
            lock (_leds)
            {
                var leds = new List<DCSUIItemLed>();
                foreach (var tabled in _leds)
                {
                    if (!tabled.Key.Id.Equals(led.Tab.Id)) continue;
                    leds = tabled.Value;
                    break;
                }
                leds.Remove(led);
            }
        }
        private void RemoveLedsForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_leds)
            {
                _leds.Remove(tab);
            }
        }

        public void RemoveTextboxFromTab(DCSUIItemTextBox textbox)
        {
            if ((textbox == null) || (textbox.Tab == null)) return;
            lock (_textboxs)
            {
                var textboxs = new List<DCSUIItemTextBox>();
                foreach (var tabled in _textboxs)
                {
                    if (!tabled.Key.Id.Equals(textbox.Tab.Id)) continue;
                    textboxs = tabled.Value;
                    break;
                }
                textboxs.Remove(textbox);
            }
        }
        private void RemoveTextboxsForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_textboxs)
            {
                _textboxs.Remove(tab);
            }
        }
        public void RemoveCheckboxFromTab(DCSUIItemCheckbox checkbox)
        {
            if ((checkbox == null) || (checkbox.Tab == null)) return;
            lock (_checkboxs)
            {
                var checkboxs = new List<DCSUIItemCheckbox>();
                foreach (var tabled in _checkboxs)
                {
                    if (!tabled.Key.Id.Equals(checkbox.Tab.Id)) continue;
                    checkboxs = tabled.Value;
                    break;
                }
                checkboxs.Remove(checkbox);
            }
        }
        private void RemoveCheckboxsForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_checkboxs)
            {
                _checkboxs.Remove(tab);
            }
        }
        public void RemoveConnection(DCSUIConnection connection)
        {
            if (connection == null) return;
            lock (_connections)
            {
                var connections = new List<DCSUIConnection>();
                foreach (var tabled in _connections)
                {
                    if (!tabled.Key.Id.Equals(connection.TabId)) continue;
                    connections = tabled.Value;
                    break;
                }
                connections.Remove(connection);
            }
        }
        private void RemoveConnectionsForTab(DCSUITab tab)
        {
            if (tab == null) return;
            lock (_connections)
            {
                _connections.Remove(tab);
            }
        }
        #endregion

        #region Update
        /// <summary>
        /// Copies descriptive fields onto the stored layout with the same Id; an unknown Id changes
        /// nothing. Tabs link to a layout through LayoutName, which is not touched here, so a
        /// rename leaves existing tabs under the old name.
        /// </summary>
        public void UpdateLayout(DCSUILayout layout)
        {
            if (layout == null || _layouts == null) return;
            lock (_layouts)
            {
                foreach (var layoutitem in _layouts)
                {
                    if (layoutitem.Id != layout.Id) continue;
                    layoutitem.Name = layout.Name;
                    layoutitem.Comments = layout.Comments;
                    layoutitem.CreatedBy = layout.CreatedBy;
                    layoutitem.CreatedOn = layout.CreatedOn;
                    layoutitem.UpdatedOn = layout.UpdatedOn;
                    layoutitem.ImageString = layout.ImageString;
                    break;
                }
            }
        }
        /// <summary>
        /// Only Name and DisplayName are copied; LayoutName stays, so the tab remains in its
        /// layout.
        /// </summary>
        public void UpdateTab(DCSUITab tab)
        {
            if ((tab == null) || (_tabs == null)) return;
            lock (_tabs)
            {
                foreach (var tabitem in _tabs)
                {
                    if (tabitem.Id != tab.Id) continue;
                    tabitem.Name = tab.Name;
                    tabitem.DisplayName = tab.DisplayName;
                    break;
                }
            }
        }
        /// <summary>
        /// Finds the stored list through frame.TabId, then the stored frame with the same Id, and
        /// copies position and size. When the passed object is the stored one, the copy changes
        /// nothing. The label, image, LED, textbox, checkbox and connection updates use the same
        /// two-step lookup and differ only in the fields they copy.
        /// </summary>
        public void UpdateFrame(DCSUIFrame frame)
        {
            if (frame == null) return;
            lock (_frames)
            {
                var frames = new List<DCSUIFrame>();
                foreach (var tabled in _frames)
                {
                    if (!tabled.Key.Id.Equals(frame.TabId)) continue;
                    frames = tabled.Value;
                    break;
                }
                foreach (var frameitem in frames)
                {
                    if (frameitem.Id != frame.Id) continue;
                    frameitem.OriginX = frame.OriginX;
                    frameitem.OriginY = frame.OriginY;
                    frameitem.Width = frame.Width;
                    frameitem.Height = frame.Height;
                    break;
                }
            }
        }
        /// <summary>
        /// Copies position, text and font style; other label fields stay as stored.
        /// </summary>
        public void UpdateLabel(DCSUILabel label)
        {
            if (label == null) return;
            lock (_labels)
            {
                var labels = new List<DCSUILabel>();
                foreach (var tabled in _labels)
                {
                    if (!tabled.Key.Id.Equals(label.TabId)) continue;
                    labels = tabled.Value;
                    break;
                }
                foreach (var labelitem in labels)
                {
                    if (labelitem.Id != label.Id) continue;
                    labelitem.OriginX = label.OriginX;
                    labelitem.OriginY = label.OriginY;
                    labelitem.Text = label.Text;
                    labelitem.FontSize = label.FontSize;
                    labelitem.Bold = label.Bold;
                    labelitem.Italic = label.Italic;
                    labelitem.Underline = label.Underline;
                    break;
                }
            }
        }
        public void UpdateImage(DCSUIImage image)
        {
            if (image == null) return;
            lock (_images)
            {
                var images = new List<DCSUIImage>();
                foreach (var tabled in _images)
                {
                    if (!tabled.Key.Id.Equals(image.TabId)) continue;
                    images = tabled.Value;
                    break;
                }
                foreach (var imageitem in images)
                {
                    if (imageitem.Id != image.Id) continue;
                    imageitem.OriginX = image.OriginX;
                    imageitem.OriginY = image.OriginY;
                    imageitem.Width = image.Width;
                    imageitem.Height = image.Height;
                    break;
                }
            }
        }
        /// <summary>
        /// Only the LED's position is copied.
        /// </summary>
        public void UpdateLed(DCSUIItemLed led)
        {
            if ((led == null) || (led.Tab == null)) return;
            lock (_leds)
            {
                var leds = new List<DCSUIItemLed>();
                foreach (var tabled in _leds)
                {
                    if (!tabled.Key.Id.Equals(led.Tab.Id)) continue;
                    leds = tabled.Value;
                    break;
                }
                foreach (var leditem in leds)
                {
                    if (leditem.Id != led.Id) continue;
                    leditem.ItemOriginX = led.ItemOriginX;
                    leditem.ItemOriginY = led.ItemOriginY;
                    break;
                }
            }
        }

        /// <summary>
        /// Copies position and size from the passed textbox onto the stored one; its value and
        /// binding stay as stored.
        /// </summary>
        public void UpdateTextbox(DCSUIItemTextBox textbox)
        {
            if ((textbox == null) || (textbox.Tab == null)) return;
            lock (_textboxs)
            {
                var textboxs = new List<DCSUIItemTextBox>();
                foreach (var tabled in _textboxs)
                {
                    if (!tabled.Key.Id.Equals(textbox.Tab.Id)) continue;
                    textboxs = tabled.Value;
                    break;
                }
                foreach (var textboxitem in textboxs)
                {
                    if (textboxitem.Id != textbox.Id) continue;
                    textboxitem.OriginX = textbox.ItemOriginX;
                    textboxitem.OriginY = textbox.ItemOriginY;
                    textboxitem.Width = textbox.Width;
                    textboxitem.Height = textbox.Height;
                    break;
                }
            }
        }
        public void UpdateCheckbox(DCSUIItemCheckbox checkbox)
        {
            if ((checkbox == null) || (checkbox.Tab == null)) return;
            lock (_checkboxs)
            {
                var checkboxs = new List<DCSUIItemCheckbox>();
                foreach (var tabled in _checkboxs)
                {
                    if (!tabled.Key.Id.Equals(checkbox.Tab.Id)) continue;
                    checkboxs = tabled.Value;
                    break;
                }
                foreach (var checkboxitem in checkboxs)
                {
                    if (checkboxitem.Id != checkbox.Id) continue;
                    checkboxitem.ItemOriginX = checkbox.ItemOriginX;
                    checkboxitem.ItemOriginY = checkbox.ItemOriginY;
                    break;
                }
            }
        }
        /// <summary>
        /// Only position is copied; ConnectionState is set from live sources by
        /// GetAvailableConnectionForTab.
        /// </summary>
        public void UpdateConnection(DCSUIConnection connection)
        {
            if (connection == null) return;
            lock (_connections)
            {
                var connections = new List<DCSUIConnection>();
                foreach (var tabled in _connections)
                {
                    if (!tabled.Key.Id.Equals(connection.TabId)) continue;
                    connections = tabled.Value;
                    break;
                }
                foreach (var connectionitem in connections)
                {
                    if (connectionitem.Id != connection.Id) continue;
                    connectionitem.OriginX = connection.OriginX;
                    connectionitem.OriginY = connection.OriginY;
                    break;
                }
            }
        }
        #endregion

        #region Load/Save
        /// <summary>
        /// The order matters: layouts and tabs are reloaded before the element dictionaries are
        /// cleared and refilled per tab. _connections and the source lists are not cleared here, so
        /// entries for them from a previous load stay.
        /// </summary>
        public void LoadUiDataFromDb()
        {
            // layout            
            _layouts.Clear();
            // Each loader clears its own list again before filling it, so calling one alone does
            // not leave duplicates behind.
            LoadDCSUILayouts();
            _tabs.Clear();
            LoadDCSUITabs();
            _frames.Clear();
            _labels.Clear();
            _images.Clear();
            _leds.Clear();
            _textboxs.Clear();
            _checkboxs.Clear();
            // Cleared so the textbox and checkbox loaders rebuild the per-layout lists from
            // scratch rather than appending to lists from an earlier load.
            _editableItems.Clear();

            // The element loaders store lists with Dictionary.Add keyed by tab, so they depend on
            // the clears above; loading the same tab object twice without a clear would throw.
            foreach (var tab in _tabs)
            {
                LoadDCSUIFrames(tab);
                LoadDCSUILabels(tab);
                LoadDCSUIImages(tab);
                LoadDCSUIItemLeds(tab);
                LoadDCSUIItemTextboxs(tab);
                LoadDCSUIItemCheckboxs(tab);
            }
        }
        /// <summary>
        /// A null or empty service result leaves _layouts empty.
        /// </summary>
        private void LoadDCSUILayouts()
        {
            _layouts.Clear();
            var layouts = DALNEZODataServiceLibrary.DCSUIDataServices.GetAvailableLayouts();
            if ((layouts == null) || (layouts.Count == 0)) return;
            _layouts.AddRange(layouts);
        }
        private void LoadDCSUITabs()
        {
            _tabs.Clear();
            var tabs = DALNEZODataServiceLibrary.DCSUIDataServices.GetAvailableTabs();
            if ((tabs == null) || (tabs.Count == 0)) return;
            _tabs.AddRange(tabs);
        }
        /// <summary>
        /// Adds each LED's data to the live sources when no source with that Id exists, so
        /// UpdateDisplayItems can reach it later, then stores the list under the tab. A null or
        /// empty result stores nothing, and the tab then has no LED entry.
        /// </summary>
        private void LoadDCSUIItemLeds(DCSUITab tab)
        {
            if (tab == null) return;
            var leds = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllItemLedsForTab(tab);
            if ((leds == null) || (leds.Count == 0)) return;
            foreach(var led in leds)
            {
                var uidata = led.UIData;
                if (uidata != null)
                {
                    // check if exists, else add
                    var source = _sources.FirstOrDefault(d => d.Id == uidata.Id);
                    if (source == null)
                    {
                        _sources.Add(uidata);
                    }
                }
            }
            _leds.Add(tab, leds);
        }

        /// <summary>
        /// Sorts each textbox's data into live or editable sources according to IsEditable, and
        /// records editable textboxes under their layout's name.
        /// </summary>
        private void LoadDCSUIItemTextboxs(DCSUITab tab)
        {
            if (tab == null) return;
            var textboxs = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllItemTextboxsForTab(tab);
            if ((textboxs == null) || (textboxs.Count == 0)) return;
            foreach (var textbox in textboxs)
            {
                var uidata = textbox.UIData;
                if (uidata != null)
                {
                    // check if exists, else add
                    var source = _sources.FirstOrDefault(d => d.Id == uidata.Id);
                    // A non-editable textbox with a new Id goes to _sources. Every other case
                    // reaches the else branch, which adds to _editableSources only for an editable
                    // textbox whose Id is not there yet; a non-editable textbox whose Id is
                    // already live adds nothing. An editable textbox is added to editable sources
                    // even if its Id is also a live source.
                    if ((source == null) && (!textbox.IsEditable))
                    {
                        _sources.Add(uidata);
                    }
                    else
                    {
                        var source1 = _editableSources.FirstOrDefault(d => d.Id == uidata.Id);
                        if ((source1 == null) && textbox.IsEditable)
                        {
                            _editableSources.Add(uidata);                                                        
                        }
                    }
                    // Editable textboxes join the list for tab.LayoutName, created on first use;
                    // an item whose name is already in that list is skipped. Example: two editable
                    // textboxes named Speed on different tabs of one layout give one Speed entry,
                    // the first one loaded.
                    if (textbox.IsEditable)
                    {
                        List<DCSUIItem> editableItems = null;
                        _editableItems.TryGetValue(tab.LayoutName, out editableItems);
                        if (editableItems == null)
                        {
                            editableItems = new List<DCSUIItem>() {textbox};
                            _editableItems.Add(tab.LayoutName, editableItems);
                        }
                        else
                        {
                            var item = editableItems.FirstOrDefault(i => i.Name == textbox.Name);
                            if (item == null)
                            {
                                editableItems.Add(textbox);
                            }
                        }
                    }
                    
                }
            }
            _textboxs.Add(tab, textboxs);
        }

        /// <summary>
        /// Every checkbox's data goes to the editable sources whatever its IsEditable flag, and
        /// only editable checkboxes join _editableItems. Checkbox data is not added to the live
        /// sources here, so UpdateDisplayItems does not change it.
        /// </summary>
        private void LoadDCSUIItemCheckboxs(DCSUITab tab)
        {
            if (tab == null) return;
            var checkboxs = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllItemCheckboxsForTab(tab);
            if ((checkboxs == null) || (checkboxs.Count == 0)) return;
            foreach (var checkbox in checkboxs)
            {
                var uidata = checkbox.UIData;
                if (uidata != null)
                {
                    // check if exists, else add
                    var source1 = _editableSources.FirstOrDefault(d => d.Id == uidata.Id);
                    if (source1 == null)
                    {
                        _editableSources.Add(uidata);
                    }
                }
                // Unlike in the textbox loader, this runs even when the checkbox has no UIData.
                if (checkbox.IsEditable)
                {
                    List<DCSUIItem> editableItems = null;
                    _editableItems.TryGetValue(tab.LayoutName, out editableItems);
                    if (editableItems == null)
                    {
                        editableItems = new List<DCSUIItem>() { checkbox };
                        _editableItems.Add(tab.LayoutName, editableItems);
                    }
                    else
                    {
                        var item = editableItems.FirstOrDefault(i => i.Name == checkbox.Name);
                        if (item == null)
                        {
                            editableItems.Add(checkbox);
                        }
                    }
                }
            }
            _checkboxs.Add(tab, checkboxs);
        }

        /// <summary>
        /// Frames, labels and images carry no data source, so these loaders only store the list; an
        /// empty result leaves the tab without an entry.
        /// </summary>
        private void LoadDCSUIFrames(DCSUITab tab)
        {
            if (tab == null) return;
            var frames = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllFramesForTab(tab);
            if ((frames == null) || (frames.Count == 0)) return;
            _frames.Add(tab,frames);
        }

        private void LoadDCSUILabels(DCSUITab tab)
        {
            if (tab == null) return;
            var labels = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllLabelsForTab(tab);
            if ((labels == null) || (labels.Count == 0)) return;
            _labels.Add(tab, labels);
        }

        private void LoadDCSUIImages(DCSUITab tab)
        {
            if (tab == null) return;
            var images = DALNEZODataServiceLibrary.DCSUIDataServices.GetAllImagesForTab(tab);
            if ((images == null) || (images.Count == 0)) return;
            _images.Add(tab, images);
        }

        /// <summary>
        /// Writes the layout and its in-memory tabs and elements. The layout is updated or created
        /// according to isUpdate and takes the Id the service returns; Guid.Empty means failure and
        /// nothing else is written. A false return after that point leaves the earlier writes in
        /// the database, since nothing is undone here.
        /// </summary>
        public bool SaveUiDataToDb(DCSUILayout layout, bool isUpdate)
        {
            if (layout == null) return (false);
            //save layout
            var returnResult = isUpdate?DALNEZODataServiceLibrary.DCSUIDataServices.UpdateDCSUILayout(layout):DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUILayout(layout);
            if (returnResult == Guid.Empty) return (false);
            layout.Id = returnResult;

            // On update, database tabs of this layout whose Id is no longer in _tabs are deleted;
            // this compares current Ids, so it runs before the loop below reassigns tab Ids.
            if (isUpdate)
            {
                // remove tabs from db that are not contained in currentTabs list
                var oldTabs = DALNEZODataServiceLibrary.DCSUIDataServices.GetAvailableTabsForLayout(layout.Name);
                foreach (var tab in oldTabs)
                {
                    if (!_tabs.Any(t => t.Id == tab.Id))
                    {
                        DALNEZODataServiceLibrary.DCSUIDataServices.RemoveDCSUITab(tab);
                    }
                }
            }
            //save tabs
            foreach (var tab in _tabs)
            {
                // Layout names are compared here without regard to case, through ToUpper, while
                // GetAvailableTabsForLayout compares exactly. Example: a tab with LayoutName line1
                // is saved with layout Line1.
                if (tab.LayoutName.ToUpper() != layout.Name.ToUpper()) continue;
                var returnResultTab = DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUITab(tab);
                if (returnResultTab == Guid.Empty) return (false);
                // The tab takes the Id the service returns; the element loops below find lists by
                // key Id, which matches this new Id only when the dictionary key is this same tab
                // object.
                tab.Id = returnResultTab;
                tab.LayoutId = layout.Id;

                // save frames for tab
                foreach (var frametab in _frames)
                {
                    var tabguid = frametab.Key.Id;
                    if (!tabguid.Equals(tab.Id)) continue;
                    var frames = frametab.Value;
                    foreach (var frame in frames)
                    {
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUIFrame(frame);
                    }
                }

                // save labels for tab
                foreach (var labeltab in _labels)
                {
                    var tabguid = labeltab.Key.Id;
                    if (!tabguid.Equals(tab.Id)) continue;
                    var labels = labeltab.Value;
                    foreach (var label in labels)
                    {
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUILabel(label);
                    }
                }
                // save images for tab
                foreach (var imagetab in _images)
                {
                    var tabguid = imagetab.Key.Id;
                    if (!tabguid.Equals(tab.Id)) continue;
                    var images = imagetab.Value;
                    foreach (var image in images)
                    {
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUIImage(image);
                    }
                }

                // save leds for tab
                foreach (var ledtab in _leds)
                {
                    var tabguid = ledtab.Key.Id;
                    if (!tabguid.Equals(tab.Id)) continue;
                    var leds = ledtab.Value;
                    foreach (var led in leds)
                    {
                        // An LED, textbox or checkbox without data or tab stops the whole save
                        // with false; frames, labels and images are written without checking the
                        // service result.
                        if ((led.UIData == null) || (led.Tab == null)) return (false);
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUIItem(led);
                    }
                }

                // save textboxs for tab
                foreach (var textboxtab in _textboxs)
                {
                    var tabguid = textboxtab.Key.Id;
                    if (!tabguid.Equals(tab.Id)) continue;
                    var textboxs = textboxtab.Value;
                    foreach (var textbox in textboxs)
                    {
                        if ((textbox.UIData == null) || (textbox.Tab == null)) return (false);
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUIItem(textbox);
                    }
                }

                // save checkboxs for tab
                foreach (var checkboxtab in _checkboxs)
                {
                    if (!checkboxtab.Key.Id.Equals(tab.Id)) continue;
                    var checkboxs = checkboxtab.Value;
                    foreach (var checkbox in checkboxs)
                    {
                        if ((checkbox.UIData == null) || (checkbox.Tab == null)) return (false);
                        DALNEZODataServiceLibrary.DCSUIDataServices.CreateDCSUIItem(checkbox);
                    }
                }
            }
            return (true);
        }
        /// <summary>
        /// Removes the layout from memory first, then from the database; the in-memory removal
        /// stands even when the database call returns false.
        /// </summary>
        public bool DeleteLayoutFromDb(DCSUILayout layout)
        {
            RemoveLayout(layout);
            return (DCSUIDataServices.RemoveDCSUILayout(layout));
        }
        /// <summary>
        /// Returns false only for a null layout; the database results are not checked.
        /// </summary>
        public bool ReLoadTabsForLayout(DCSUILayout layout)
        {
            if (layout == null) return (false);
            // Tabs are matched by exact LayoutName and removed with all their element entries
            // before the reload.
            var tabs = GetAvailableTabsForLayout(layout.Name);
            foreach (var tab in tabs)
            {
                RemoveTab(tab);
            }

            
            // The reloaded tabs are set on the layout and added back to _tabs.
            layout.Tabs = DCSUIDataServices.GetAvailableTabsForLayout(layout.Name);
            // The element loaders below also register data sources; sources from the removed tabs
            // stay, and ones with an existing Id are not added again.
            _tabs.AddRange(layout.Tabs);
            foreach (var tab in layout.Tabs)
            {
                LoadDCSUIFrames(tab);
                LoadDCSUILabels(tab);
                LoadDCSUIImages(tab);
                LoadDCSUIItemLeds(tab);
                LoadDCSUIItemTextboxs(tab);
                LoadDCSUIItemCheckboxs(tab);
            }
            return (true);
        }

        #endregion

        #region File
        /// <summary>
        /// Builds the path Automation Server System, then DCS Files, under the user's Personal
        /// folder, creating each level only when Directory.Exists reports it missing.
        /// </summary>
        private string GetDcsDefaultFilePath()
        {
            string filepath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Automation Server System");
            if (!Directory.Exists(filepath))
                Directory.CreateDirectory(filepath);
            filepath = Path.Combine(filepath, "DCS Files");
            if (!Directory.Exists(filepath))
                Directory.CreateDirectory(filepath);
            return (filepath);

        }
        /// <summary>
        /// Loads every *.xml file directly in DcsFilePath, not in subfolders, as a project; files
        /// that fail to load or load as null are skipped. An empty path returns an empty list,
        /// while a path to a missing folder makes GetFiles throw DirectoryNotFoundException.
        /// </summary>
        public List<DcsProject> GetProjects()
        {
            var returnList = new List<DcsProject>();
            if (string.IsNullOrEmpty(DcsFilePath)) return (returnList);
            var dcsDirInfo = new DirectoryInfo(DcsFilePath) ;
            var prjFiles = dcsDirInfo.GetFiles("*.xml");
            foreach (var prjFile in prjFiles)
            {
                var project = ReadProjectFile(prjFile.FullName);
                if (project != null)
                {
                    returnList.Add(project);
                }
            }
            return (returnList);
        }

        /// <summary>
        /// RepairStates runs on the passed project before saving, so that object is changed even
        /// when the save then fails; the result is DcsProject.Save's return value.
        /// </summary>
        public bool WriteProjectToFile(DcsProject project, string filename)
        {
            if ((project == null) || (string.IsNullOrEmpty(filename))) return (false);            
            project.RepairStates();
            return(DcsProject.Save(filename, project));
        }
        /// <summary>
        /// Any exception while loading yields null, and the error text Load fills in is discarded,
        /// so callers see only null.
        /// </summary>
        public DcsProject ReadProjectFile(string filename)
        {
            try
            {
                string error = "";
                var project = DcsProject.Load(filename, ref error);
                return (project);
            }
            catch (Exception)
            {
                return (null);
            }
        }

        // dcs state machine files
        public AS_StateMachine ReLoadStateMachine()
        {
            if (_currentProject == null) return (null);
            // The project file is expected as ProjectName.xml in FilePath; the file is read again on
            // each call, so edits not yet saved are not seen.
            var filename = Path.Combine(_currentProject.FilePath, _currentProject.ProjectName + ".xml");
            var project = ReadProjectFile(filename);
            if (project != null)
            {
                return (project.StateMachine);
            }
            return (null);
        }
        /// <summary>
        /// Reads the current project's file again and returns the layout from it, not the one held
        /// in memory; null when no project is set or the file cannot be read.
        /// </summary>
        public DCSUILayout ReLoadLayout()
        {
            if (_currentProject == null) return (null);
            var filename = Path.Combine(_currentProject.FilePath, _currentProject.ProjectName + ".xml");
            var project = ReadProjectFile(filename);
            if (project != null)
            {
                return (project.Layout);
            }
            return (null);
        }
        public DcsProject GetCurrentProject()
        {
            return (_currentProject);
        }
        /// <summary>
        /// The project is stored before its layout is applied because SetLayoutInUiManager reads
        /// _currentProject for configuration defaults. Passing null clears the current project but
        /// leaves the in-memory layout data as it was.
        /// </summary>
        public void SetCurrentProject(DcsProject project)
        {            
            _currentProject = project;
            if (project == null) return;

            // set layout in UiManager
            SetLayoutInUiManager(project.Layout);
        }

        /// <summary>
        /// Replaces all in-memory layout state with the given layout: every collection, including
        /// live and editable sources and connections, is cleared and then refilled from the
        /// layout's tabs, so only this layout remains in _layouts. A null layout returns false and
        /// changes nothing.
        /// </summary>
        public bool SetLayoutInUiManager(DCSUILayout layout)
        {
            if (layout == null) return (false);

            _layouts.Clear();
            _tabs.Clear();
            _frames.Clear();
            _labels.Clear();
            _images.Clear();
            _leds.Clear();
            _textboxs.Clear();
            _checkboxs.Clear();
            _connections.Clear();
            _editableItems.Clear();
            _sources.Clear();
            _editableSources.Clear();

            _layouts.Add(layout);
            var tabs = layout.Tabs;
            // layout.Tabs must not be null; every tab, even one with no elements, gets an entry in
            // each element dictionary.
            if (tabs.Count > 0)
                _tabs.AddRange(tabs);
            foreach (var tab in tabs)
            {
                // Tab lists are copied into new lists, so adding or removing through the manager
                // leaves the tab's own lists alone until UpdateLayoutInCurrentProject copies them
                // back. The element objects are shared, so Update* changes reach the project's
                // objects at once.
                var frames = new List<DCSUIFrame>();
                frames.AddRange(tab.Frames);
                _frames.Add(tab, frames);
                var labels = new List<DCSUILabel>();
                labels.AddRange(tab.Labels);
                _labels.Add(tab, labels);
                var images = new List<DCSUIImage>();
                images.AddRange(tab.Images);
                _images.Add(tab, images);

                var connections = new List<DCSUIConnection>();
                foreach (var connection in tab.Connections)
                {
                    connections.Add(connection);
                    var uidata = connection.UIData;
                    if (uidata != null)
                    {
                        // check if exists, else add
                        var source = _sources.FirstOrDefault(d => d.Id == uidata.Id);
                        if (source == null)
                        {
                            // A new source gets its configuration default before it is stored; a
                            // source already present keeps its value.
                            SetDefaultValue(uidata, _currentProject);
                            _sources.Add(uidata);
                        }
                    }
                }
                _connections.Add(tab, connections);


                var items = tab.Items;
                var leds = new List<DCSUIItemLed>();
                var textboxs = new List<DCSUIItemTextBox>();
                var checkboxs = new List<DCSUIItemCheckbox>();
                foreach (var item in items)
                {
                    if (item is DCSUIItemLed)
                    {
                        var led = item as DCSUIItemLed;
                        leds.Add(led);
                        var uidata = led.UIData;
                        if (uidata != null)
                        {
                            // check if exists, else add
                            var source = _sources.FirstOrDefault(d => d.Id == uidata.Id);
                            if (source == null)
                            {
                                SetDefaultValue(uidata, _currentProject);
                                _sources.Add(uidata);
                            }
                        }                        
                    }
                    else if (item is DCSUIItemTextBox)
                    {
                        var textboxitem = item as DCSUIItemTextBox;
                        textboxs.Add(textboxitem);
                        var uidata = textboxitem.UIData;
                        if (uidata != null)
                        {
                            // check if exists, else add
                            var source = _sources.FirstOrDefault(d => d.Id == uidata.Id);
                            // Same split as the database textbox loader, except that a newly added
                            // editable source also passes its defaulted ItemValue to the textbox,
                            // so the item starts with the default.
                            if ((source == null) && (!textboxitem.IsEditable))
                            {
                                SetDefaultValue(uidata, _currentProject);
                                _sources.Add(uidata);
                            }else
                            {
                                var source1 = _editableSources.FirstOrDefault(d => d.Id == uidata.Id);
                                if ((source1 == null) && textboxitem.IsEditable)
                                {
                                    SetDefaultValue(uidata, _currentProject);
                                    _editableSources.Add(uidata);
                                    textboxitem.ItemValue = uidata.ItemValue;
                                }
                            }
                        }                        
                        // Editable textboxes are grouped by layout name with first-name-wins,
                        // exactly as in the database loader.
                        if (textboxitem.IsEditable)
                        {
                            List<DCSUIItem> editableItems = null;
                            _editableItems.TryGetValue(tab.LayoutName, out editableItems);
                            if (editableItems == null)
                            {
                                editableItems = new List<DCSUIItem>() { textboxitem };
                                _editableItems.Add(tab.LayoutName, editableItems);
                            }
                            else
                            {
                                var item2 = editableItems.FirstOrDefault(i => i.Name == textboxitem.Name);
                                if (item2 == null)
                                {
                                    editableItems.Add(textboxitem);
                                }
                            }
                        }
                    }
                    else if (item is DCSUIItemCheckbox)
                    {
                        // As in the database loader, checkbox data always goes to the editable
                        // sources, and only editable checkboxes join _editableItems.
                        var checkboxitem = item as DCSUIItemCheckbox;
                        checkboxs.Add(checkboxitem);
                        var uidata = checkboxitem.UIData;
                        if (uidata != null)
                        {
                            // check if exists, else add
                            var source1 = _editableSources.FirstOrDefault(d => d.Id == uidata.Id);
                            if (source1 == null)
                            {
                                SetDefaultValue(uidata, _currentProject);
                                _editableSources.Add(uidata);
                            }
                        }
                        if (checkboxitem.IsEditable)
                        {
                            List<DCSUIItem> editableItems = null;
                            _editableItems.TryGetValue(tab.LayoutName, out editableItems);
                            if (editableItems == null)
                            {
                                editableItems = new List<DCSUIItem>() { checkboxitem };
                                _editableItems.Add(tab.LayoutName, editableItems);
                            }
                            else
                            {
                                var item2 = editableItems.FirstOrDefault(i => i.Name == checkboxitem.Name);
                                if (item2 == null)
                                {
                                    editableItems.Add(checkboxitem);
                                }
                            }
                        }
                    }
                }
                _leds.Add(tab, leds);
                _textboxs.Add(tab, textboxs);
                _checkboxs.Add(tab, checkboxs);
            }
            return (true);
        }

        /// <summary>
        /// Only data whose DataType is exactly CfgItem is changed: its ItemValue becomes the
        /// DefaultValue of the first configuration item with the same Name. No match, null data or
        /// a null project leaves it unchanged.
        /// </summary>
        private void SetDefaultValue(DCSUIData data, DcsProject project)
        {
            if ((data == null) || (project == null)) return;
            if (data.DataType != "CfgItem") return;
            var cfgItems = project.ConfigurationItems;
            var cfgItem = cfgItems.FirstOrDefault(it => it.Name == data.Name);
            if (cfgItem != null)
            {
                data.ItemValue = cfgItem.DefaultValue;
            }
        }

        /// <summary>
        /// Rebuilds in-memory state from the current project's layout, dropping element additions
        /// and removals made since the last UpdateLayoutInCurrentProject and resetting
        /// configuration sources to their defaults. Property changes made through Update* are kept,
        /// because the element objects are shared with the project.
        /// </summary>
        public bool ResetLayoutInUiManager()
        {
            if ((_currentProject == null) || (_currentProject.Layout == null)) return (false);
            return (SetLayoutInUiManager(_currentProject.Layout));
        }
        /// <summary>
        /// Copies the manager's per-tab lists back into the current project's layout, matching tabs
        /// by Id. Only tabs already in that layout whose LayoutName matches its name, ignoring
        /// case, are written; tabs present only in _tabs are not added to it. Items are rebuilt as
        /// LEDs, then textboxes, then checkboxes, so any earlier mixed order in tab.Items is not
        /// kept.
        /// </summary>
        public bool UpdateLayoutInCurrentProject()
        {
            if ((_currentProject == null) || (_currentProject.Layout == null)) return (false);
            foreach (var tab in _currentProject.Layout.Tabs)
            {
                if (tab.LayoutName.ToUpper() != _currentProject.Layout.Name.ToUpper()) continue;
                // Each list is cleared before refilling, so a tab with no entry in a dictionary
                // ends with an empty list.
                tab.Frames.Clear();
                // add frames for tab
                foreach (var frametab in _frames)
                {
                    if (!frametab.Key.Id.Equals(tab.Id)) continue;
                    var frames = frametab.Value;
                    if (frames.Count > 0)
                    {
                        tab.Frames.AddRange(frames);
                    }
                }
                // add labels for tab

                tab.Labels.Clear();
                foreach (var labeltab in _labels)
                {
                    if (!labeltab.Key.Id.Equals(tab.Id)) continue;
                    var labels = labeltab.Value;
                    if (labels.Count > 0)
                    {
                        tab.Labels.AddRange(labels);
                    }
                }
                // add images for tab

                tab.Images.Clear();
                foreach (var imagetab in _images)
                {
                    if (!imagetab.Key.Id.Equals(tab.Id)) continue;
                    var images = imagetab.Value;
                    if (images.Count > 0)
                    {
                        tab.Images.AddRange(images);
                    }
                }
                // add leds/textboxs/checkboxs for tab

                tab.Items.Clear();
                foreach (var ledtab in _leds)
                {
                    if (!ledtab.Key.Id.Equals(tab.Id)) continue;
                    var leds = ledtab.Value;
                    if (leds.Count > 0)
                    {
                        tab.Items.AddRange(leds);
                    }
                }
                foreach (var textboxtab in _textboxs)
                {
                    if (!textboxtab.Key.Id.Equals(tab.Id)) continue;
                    var textboxs = textboxtab.Value;
                    if (textboxs.Count > 0)
                    {
                        tab.Items.AddRange(textboxs);
                    }
                }
                foreach (var checkboxtab in _checkboxs)
                {
                    if (!checkboxtab.Key.Id.Equals(tab.Id)) continue;
                    var checkboxs = checkboxtab.Value;
                    if (checkboxs.Count > 0)
                    {
                        tab.Items.AddRange(checkboxs);
                    }
                }

                // add connections for tab
                tab.Connections.Clear();
                foreach (var connectionstab in _connections)
                {
                    if (!connectionstab.Key.Id.Equals(tab.Id)) continue;
                    var connections = connectionstab.Value;
                    if (connections.Count > 0)
                    {
                        tab.Connections.AddRange(connections);
                    }
                }
            }            
            return (true);
            
        }

        // dcs state machine files
        
        public AS_StateMachine ReadStateMachineFile(string filename)
        {
            // A file that imports as null gives an empty state machine named after the file name
            // without extension, for example Cell1 for Cell1.xml; an exception gives null, so
            // callers can tell an unreadable file from an empty import.
            try
            {
                var file = Path.GetFileNameWithoutExtension(filename);
                string error = "";
                var stateMachine = AS_DynamicCellSUpervisorData.ImportExportHelper.ImportXmlFromFile(filename, ref error);
                if (stateMachine == null)
                {
                    stateMachine = new AS_StateMachine(file);                    
                }
                return (stateMachine);
            }
            catch (Exception)
            {
                return (null);
            }
        }
        public bool WriteStateMachineToFile(AS_StateMachine stateMachine, string filename)
        {
            // Returns false without writing for a null machine or an empty file name; otherwise
            // the exporter's result.
            if ((stateMachine == null) || (string.IsNullOrEmpty(filename))) return (false);
            return (AS_DynamicCellSUpervisorData.ImportExportHelper.ExportXmlAsFile(stateMachine, filename));
        }

        // layout files
        public DCSUILayout ReadLayoutFile(string filename)
        {
            // Besides returning the layout, this makes a new project from the file's folder and
            // name the current project, which rebuilds all in-memory layout state through
            // SetCurrentProject. A null import gives an empty layout named after the file, and an
            // exception during import returns null before the current project is touched.
            try
            {
                var path = Path.GetDirectoryName(filename);
                var file = Path.GetFileNameWithoutExtension(filename);
                string error = "";
                var layout = DCSUIComponent.ImportExportHelper.ImportXmlFromFile(filename, ref error);
                if (layout == null)
                {
                    layout = new DCSUILayout(file);
                }
                var project = new DcsProject(file){Layout = layout, FilePath = path};
                SetCurrentProject(project);
                return (layout);
            }
            catch (Exception)
            {
                return (null);
            }
        }
        public bool WriteLayoutToFile(DCSUILayout layout, string filename)
        {
            // Returns false without writing for a null layout or an empty file name; otherwise the
            // exporter's result.
            if ((layout == null) || (string.IsNullOrEmpty(filename))) return (false);
            return (DCSUIComponent.ImportExportHelper.ExportXmlAsFile(layout, filename));
        }
        #endregion

    }
}
