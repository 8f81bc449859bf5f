// Stand-in for the maker's event bus foundation, which is not available here: the type of a
// configuration field's value.
namespace DALNEZOEventBusFoundation
{
    /// <summary>
    /// Type of a configuration value
    /// </summary>
    public enum ValueDataType
    {
        /// <summary>
        /// Text
        /// </summary>
        String,

        /// <summary>
        /// Whole number
        /// </summary>
        Integer,

        /// <summary>
        /// Long whole number
        /// </summary>
        Long,

        /// <summary>
        /// True or false
        /// </summary>
        Boolean
    }
}
