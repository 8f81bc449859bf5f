namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// The Exit stage of a state
    /// </summary>
    public class AS_ExitStage : AS_Stage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AS_ExitStage()
        {
            this.Type = DCS_StageType.Exit;
        }
    }
}
