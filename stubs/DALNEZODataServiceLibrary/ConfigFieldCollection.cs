// Stand-in for the maker's data service library, which is not available here: a list of
// configuration fields.
using System.Collections.Generic;

namespace DALNEZODataServiceLibrary
{
    /// <summary>
    /// A list of configuration fields
    /// </summary>
    public class ConfigFieldCollection : List<ConfigField>
    {
    }
}
