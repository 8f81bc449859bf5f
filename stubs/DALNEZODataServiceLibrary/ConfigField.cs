// Stand-in for the maker's data service library, which is not available here: a
// configuration field of a component.
using DALNEZOEventBusFoundation;

namespace DALNEZODataServiceLibrary
{
    /// <summary>
    /// A configuration field of a component
    /// </summary>
    public class ConfigField
    {
        /// <summary>
        /// Field label
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        /// Is the field editable
        /// </summary>
        public bool Editable { get; set; }

        /// <summary>
        /// Type of the value
        /// </summary>
        public ValueDataType ValueDataType { get; set; }

        /// <summary>
        /// Default value
        /// </summary>
        public string DefaultValue { get; set; }
    }
}
