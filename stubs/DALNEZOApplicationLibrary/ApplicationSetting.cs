// Stand-in for the maker's application library, which is not available here: it gives the
// system data folder, and nothing more.
using System;
using System.IO;

namespace DALNEZOApplicationLibrary
{
    /// <summary>
    /// Application settings
    /// </summary>
    public class ApplicationSetting
    {
        /// <summary>
        /// The system data folder; tests point it at a temporary folder
        /// </summary>
        public static string SystemDataDir { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Automation Server System");

        /// <summary>
        /// Get the system data folder, created when missing
        /// </summary>
        /// <returns>Folder path</returns>
        public static string GetSystemDataDir()
        {
            Directory.CreateDirectory(SystemDataDir);
            return SystemDataDir;
        }
    }
}
