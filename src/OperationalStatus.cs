/*
 * Names the ushort operational status codes that GetVMState returns as an array, so several, such
 * as Degraded and MergingDisks, can hold at once.
 */
namespace LorreTro.Manager.Interfaces
{
    public enum OperationalStatus : ushort
    {
        OK = 2,
        Degraded = 3,
        PredictiveFailure = 5,
        Stopped = 10,
        InService = 11,
        Dormant = 15,
        CreatingSnapshot = 32768,
        ApplyingSnapshot = 32769,
        DeletingSnapshot = 32770,
        WaitingToStart = 32771,
        MergingDisks = 32772,
        ExportingVirtualMachine = 32773,
        MigratingVirtualMachine = 32774
    }
}
