using System;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// A delegate that used as payload for incoming callback.
    /// </summary>
    /// <param name="change">Change info, type, object path, timestamp.</param>
    public delegate void VMComputerSystemUpdated(VMComputerSystemChangeInfo change);

    /// <summary>
    /// A delegate to call when Apphost is stopping.
    /// </summary>
    public delegate void VMWatcherStopped(Object status);

    /// <summary>
    /// Should represent the instance type of the __InstanceOperationEvent event
    /// </summary>
    public enum WMIOperation
    {
        /// <summary>
        /// Listed first so it takes the value zero: an unset or default WMIOperation reads as
        /// Unknown rather than Creation. Moving it would change every later member's value.
        /// </summary>
        Unknown,
        /// <summary>
        /// Instance got created.
        /// </summary>
        Creation,
        /// <summary>
        /// Instance data was modified.
        /// </summary>
        Modification,
        /// <summary>
        /// Instance is gone.
        /// </summary>
        Deletion
    }
}
