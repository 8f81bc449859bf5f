using System;

namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Helper class to read and write state machine files
    /// </summary>
    public class ImportExportHelper
    {
        /// <summary>
        /// Import a state machine from a file
        /// </summary>
        /// <param name="filename">Name of the file</param>
        /// <param name="errdesc">Error description</param>
        /// <returns>State machine; Null on error</returns>
        public static AS_StateMachine ImportXmlFromFile(string filename, ref string errdesc)
        {
            return DCSUIComponent.ImportExportHelper.ImportFile<AS_StateMachine>(filename, ref errdesc);
        }

        /// <summary>
        /// Export a state machine to a file
        /// </summary>
        /// <param name="stateMachine">State machine to save</param>
        /// <param name="filename">Name of the file</param>
        /// <returns>True if Saved OK; False otherwise</returns>
        public static bool ExportXmlAsFile(AS_StateMachine stateMachine, string filename)
        {
            return DCSUIComponent.ImportExportHelper.ExportFile(stateMachine, filename);
        }
    }
}
