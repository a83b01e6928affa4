/*
 * Names the ushort codes for a virtual machine's enabled state, returned with OperationalStatus
 * values by GetVMState.
 */
namespace LorreTro.Manager.Interfaces
{
    public enum EnabledState : ushort
    {
        Unknown = 0,
        Enabled = 2,
        Disabled = 3,

        Paused = 32768,
        Suspended = 32769,
        Starting = 32770,
        Snapshotting = 32771,
        Saving = 32773,
        Stopping = 32774,
        Pausing = 32776,
        Resuming = 32777,
    }
}
