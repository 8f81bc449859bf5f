// Stand-in for the maker's event bus foundation, which is not available here: the text form
// of a value type.
namespace DALNEZOEventBusFoundation
{
    /// <summary>
    /// Extensions of ValueDataType
    /// </summary>
    public static class ValueDataTypeExtensions
    {
        /// <summary>
        /// The value type's name
        /// </summary>
        /// <param name="value">Value type</param>
        /// <returns>Its name</returns>
        public static string AsString(this ValueDataType value)
        {
            return value.ToString();
        }
    }
}
