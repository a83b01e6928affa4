/*
 * Names four ushort heartbeat status codes, from OK to LostCommunication.
 */
namespace LorreTro.Manager.Interfaces
{
    public enum Heartbeat : ushort
    {
        OK = 2,
        Error = 6,
        NoContact = 12,
        LostCommunication = 13
    }
}
