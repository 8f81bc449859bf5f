namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// Kinds of stage of a state
    /// </summary>
    public enum DCS_StageType
    {
        /// <summary>
        /// Entered the state
        /// </summary>
        Entry,

        /// <summary>
        /// Leaving the state
        /// </summary>
        Exit,

        /// <summary>
        /// Moving to another state
        /// </summary>
        Transition
    }
}
