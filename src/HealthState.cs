/*
 * Names three ushort health codes, from OK up to CriticalFailure.
 */
namespace LorreTro.Manager.Interfaces
{
    public enum HealthState : ushort
    {
        OK = 5,
        MajorFailure = 20,
        CriticalFailure = 25
    }
}
