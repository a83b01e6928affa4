/*
 * Plain settings pair: whether a network adapter uses a static address, and that address.
 */
namespace LorreTro.Manager.Interfaces
{
    public class NetworkAdapterSettings
    {
        public bool IsStatic { get; set;}
        public string Address { get; set; }
    }
}
