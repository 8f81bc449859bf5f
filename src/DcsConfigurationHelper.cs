using System;
using System.Collections.Generic;
using System.IO;
using DALNEZODataServiceLibrary;
using DALNEZOEventBusFoundation;
using DALNEZOApplicationLibrary;

namespace CyraRo
{
    /// <summary>
    /// Class to manage retrieval of DCS Configuration data
    /// </summary>
    public class DcsConfigurationHelper
    {
        #region construct

        /// <summary>
        /// Construct
        /// </summary>
        public DcsConfigurationHelper()
        {

        }

        #endregion

        #region static functions

        /// <summary>
        /// Get Configuration items for a selected component
        /// </summary>
        /// <param name="componentName">Name of component</param>
        /// <returns>Configuration Items</returns>
        public static List<AsCfgItem> GetCfgData(string componentName)
        {
            // Returns an empty list when the component has no configuration fields.
            List<AsCfgItem> rval = new List<AsCfgItem>();
            ConfigFieldCollection cfields = ConfigDataServices.GetConfigForComponentDB(componentName);
            AsCfgItem item = null;
            
            foreach (ConfigField cf in cfields)
            {
                item = new AsCfgItem();
                // The field label is used both as the key Name and as the DisplayName.
                item.Name = cf.Label;
                item.DisplayName = cf.Label;
                item.Editable = cf.Editable;
                item.ValueType = cf.ValueDataType.AsString();
                item.DefaultValue = cf.DefaultValue;
                // A LONG type from the data service is stored as INTEGER, whatever its case.
                if(item.ValueType.ToUpper() == "LONG")
                {
                    item.ValueType = "INTEGER";
                }
                rval.Add(item);
            }
            return rval;
        }

        /// <summary>
        /// Function to read configuration sample collection for the cell control
        /// </summary>
        /// <param name="fileName">File name to read (if empty will default)</param>
        /// <returns>File Contents</returns>
        public static AsCfgItemCollection ReadSampleConfiguration(string fileName)
        {
            // Both null and "" fall back to SampleConfiguration.xml in the system data directory.
            if (string.IsNullOrEmpty(fileName))
            {
                string p = ApplicationSetting.GetSystemDataDir();
                fileName = Path.Combine(p, "SampleConfiguration.xml");
            }
            if (File.Exists(fileName))
            {
                return WAIASXMLHelper.Load<AsCfgItemCollection>(fileName);
            }
            else
            {
                // A missing file gives an empty collection instead of an error.
                return new AsCfgItemCollection();
            }
        }

        /// <summary>
        /// Function to write configuration sample collection for the cell control
        /// </summary>
        /// <param name="items">Items to save</param>
        /// <param name="fileName">File Name to save to (if empty will default)</param>
        /// <returns>Return True if Saved OK; False otherwise</returns>
        public static bool WriteSampleConfiguration(AsCfgItemCollection items,string fileName)
        {
            // Uses the same default path as ReadSampleConfiguration, so the pair reads back what
            // was written.
            if (string.IsNullOrEmpty(fileName))
            {
                string p = ApplicationSetting.GetSystemDataDir();
                fileName = Path.Combine(p, "SampleConfiguration.xml");
            }
            return WAIASXMLHelper.Save<AsCfgItemCollection>(items, fileName);
        }

        #endregion
    }
}
