namespace DCSUIComponent
{
    /// <summary>
    /// A led showing its source's value
    /// </summary>
    public class DCSUIItemLed : DCSUIItem
    {
        /// <summary>
        /// Name of the XML element
        /// </summary>
        protected override string ElementName
        {
            get { return "Led"; }
        }
    }
}
