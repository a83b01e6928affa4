/*
 * Result holder filled by DCinfo.GetScanObject with the matched datacenters, hosts and VMs.
 */
using System.Collections.Generic;

namespace LorreTro.Manager.Interfaces
{
    public class ScanObjects
    {
        public List<Datacenter> DCList { get; set; }
        public List<Host> HostList { get; set; }
        public List<VMInfo> VmList { get; set; }
    }
}
