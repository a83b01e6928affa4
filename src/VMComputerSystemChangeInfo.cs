namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// Operation for Watch VM state
    /// </summary>
    public class VMComputerSystemChangeInfo
    {
        /// <summary>
        /// Current WMI operation
        /// </summary>
        public WMIOperation Operation { get; set; }
        /// <summary>
        /// Target instance. It depends of operation
        /// </summary>
        public object TargetInstance { get; set; }
    }
}
