namespace AS_DynamicCellSUpervisorData
{
    /// <summary>
    /// The Transition stage of a state
    /// </summary>
    public class AS_TransitionStage : AS_Stage
    {
        /// <summary>
        /// Construct
        /// </summary>
        public AS_TransitionStage()
        {
            this.Type = DCS_StageType.Transition;
        }
    }
}
