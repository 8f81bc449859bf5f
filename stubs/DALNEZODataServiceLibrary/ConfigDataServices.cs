// Stand-in for the maker's configuration data service and its database, which are not
// available here: the configuration table is held in memory.
using System.Collections.Generic;

namespace DALNEZODataServiceLibrary
{
    /// <summary>
    /// Configuration data of the components
    /// </summary>
    public class ConfigDataServices
    {
        private static readonly Dictionary<string, ConfigFieldCollection> _fields = new Dictionary<string, ConfigFieldCollection>();

        /// <summary>
        /// Add a configuration field of a component to the table
        /// </summary>
        /// <param name="componentName">Name of component</param>
        /// <param name="field">Field to add</param>
        public static void AddConfigField(string componentName, ConfigField field)
        {
            if (!_fields.ContainsKey(componentName))
            {
                _fields.Add(componentName, new ConfigFieldCollection());
            }
            _fields[componentName].Add(field);
        }

        /// <summary>
        /// Get the configuration fields of a component
        /// </summary>
        /// <param name="componentName">Name of component</param>
        /// <returns>Its fields; empty when it has none</returns>
        public static ConfigFieldCollection GetConfigForComponentDB(string componentName)
        {
            ConfigFieldCollection fields = null;
            ConfigFieldCollection rval = new ConfigFieldCollection();
            if (_fields.TryGetValue(componentName, out fields))
            {
                rval.AddRange(fields);
            }
            return rval;
        }
    }
}
