namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// The Entry stage of a state
    /// </summary>
    public class AS_EntryStage : AS_Stage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AS_EntryStage()
        {
            this.Type = DCS_StageType.Entry;
        }
    }
}
