// Stand-in for the maker's layout data service and its database, which are not available
// here: a static in-memory store holding the objects it is given.
using System;
using System.Collections.Generic;
using System.Linq;
using DCSUIComponent;

namespace DALNEZODataServiceLibrary
{
    /// <summary>
    /// Stores layouts, tabs and the elements of the tabs
    /// </summary>
    public class DCSUIDataServices
    {
        private static readonly List<DCSUILayout> _layouts = new List<DCSUILayout>();
        private static readonly List<DCSUITab> _tabs = new List<DCSUITab>();
        private static readonly List<DCSUIFrame> _frames = new List<DCSUIFrame>();
        private static readonly List<DCSUILabel> _labels = new List<DCSUILabel>();
        private static readonly List<DCSUIImage> _images = new List<DCSUIImage>();
        private static readonly List<DCSUIItem> _items = new List<DCSUIItem>();

        /// <summary>
        /// Store an object, replacing one with the same Id
        /// </summary>
        /// <returns>Its Id; Guid.Empty for null</returns>
        private static Guid Store<T>(List<T> list, T value, Func<T, Guid> id) where T : class
        {
            if (value == null)
            {
                return Guid.Empty;
            }
            list.RemoveAll(stored => id(stored) == id(value));
            list.Add(value);
            return id(value);
        }

        /// <summary>
        /// Items of a kind on a tab
        /// </summary>
        private static List<T> ItemsForTab<T>(DCSUITab tab) where T : DCSUIItem
        {
            return _items.OfType<T>().Where(item => item.Tab.Id == tab.Id).ToList();
        }

        /// <summary>
        /// Store a new layout
        /// </summary>
        public static Guid CreateDCSUILayout(DCSUILayout layout)
        {
            return Store(_layouts, layout, stored => stored.Id);
        }

        /// <summary>
        /// Replace the stored layout with the same Id
        /// </summary>
        /// <returns>Its Id; Guid.Empty when none is stored</returns>
        public static Guid UpdateDCSUILayout(DCSUILayout layout)
        {
            if ((layout == null) || !_layouts.Any(stored => stored.Id == layout.Id))
            {
                return Guid.Empty;
            }
            return Store(_layouts, layout, stored => stored.Id);
        }

        /// <summary>
        /// Remove a layout with its tabs and their elements
        /// </summary>
        /// <returns>True if it was stored</returns>
        public static bool RemoveDCSUILayout(DCSUILayout layout)
        {
            if ((layout == null) || (_layouts.RemoveAll(stored => stored.Id == layout.Id) == 0))
            {
                return false;
            }
            foreach (DCSUITab tab in GetAvailableTabsForLayout(layout.Name))
            {
                RemoveDCSUITab(tab);
            }
            return true;
        }

        /// <summary>
        /// Store a tab
        /// </summary>
        public static Guid CreateDCSUITab(DCSUITab tab)
        {
            return Store(_tabs, tab, stored => stored.Id);
        }

        /// <summary>
        /// Remove a tab with its elements
        /// </summary>
        /// <returns>True if it was stored</returns>
        public static bool RemoveDCSUITab(DCSUITab tab)
        {
            if (tab == null)
            {
                return false;
            }
            _frames.RemoveAll(frame => frame.TabId == tab.Id);
            _labels.RemoveAll(label => label.TabId == tab.Id);
            _images.RemoveAll(image => image.TabId == tab.Id);
            _items.RemoveAll(item => item.Tab.Id == tab.Id);
            return _tabs.RemoveAll(stored => stored.Id == tab.Id) > 0;
        }

        /// <summary>
        /// Store a frame
        /// </summary>
        public static Guid CreateDCSUIFrame(DCSUIFrame frame)
        {
            return Store(_frames, frame, stored => stored.Id);
        }

        /// <summary>
        /// Store a label
        /// </summary>
        public static Guid CreateDCSUILabel(DCSUILabel label)
        {
            return Store(_labels, label, stored => stored.Id);
        }

        /// <summary>
        /// Store an image
        /// </summary>
        public static Guid CreateDCSUIImage(DCSUIImage image)
        {
            return Store(_images, image, stored => stored.Id);
        }

        /// <summary>
        /// Store a led, textbox or checkbox
        /// </summary>
        public static Guid CreateDCSUIItem(DCSUIItem item)
        {
            return Store(_items, item, stored => stored.Id);
        }

        /// <summary>
        /// All stored layouts
        /// </summary>
        public static List<DCSUILayout> GetAvailableLayouts()
        {
            return new List<DCSUILayout>(_layouts);
        }

        /// <summary>
        /// All stored tabs
        /// </summary>
        public static List<DCSUITab> GetAvailableTabs()
        {
            return new List<DCSUITab>(_tabs);
        }

        /// <summary>
        /// The stored tabs of a layout
        /// </summary>
        public static List<DCSUITab> GetAvailableTabsForLayout(string layoutName)
        {
            return _tabs.Where(tab => tab.LayoutName == layoutName).ToList();
        }

        /// <summary>
        /// The stored frames of a tab
        /// </summary>
        public static List<DCSUIFrame> GetAllFramesForTab(DCSUITab tab)
        {
            return _frames.Where(frame => frame.TabId == tab.Id).ToList();
        }

        /// <summary>
        /// The stored labels of a tab
        /// </summary>
        public static List<DCSUILabel> GetAllLabelsForTab(DCSUITab tab)
        {
            return _labels.Where(label => label.TabId == tab.Id).ToList();
        }

        /// <summary>
        /// The stored images of a tab
        /// </summary>
        public static List<DCSUIImage> GetAllImagesForTab(DCSUITab tab)
        {
            return _images.Where(image => image.TabId == tab.Id).ToList();
        }

        /// <summary>
        /// The stored leds of a tab
        /// </summary>
        public static List<DCSUIItemLed> GetAllItemLedsForTab(DCSUITab tab)
        {
            return ItemsForTab<DCSUIItemLed>(tab);
        }

        /// <summary>
        /// The stored textboxes of a tab
        /// </summary>
        public static List<DCSUIItemTextBox> GetAllItemTextboxsForTab(DCSUITab tab)
        {
            return ItemsForTab<DCSUIItemTextBox>(tab);
        }

        /// <summary>
        /// The stored checkboxes of a tab
        /// </summary>
        public static List<DCSUIItemCheckbox> GetAllItemCheckboxsForTab(DCSUITab tab)
        {
            return ItemsForTab<DCSUIItemCheckbox>(tab);
        }
    }
}
