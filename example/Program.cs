/*
 * Runs the library end to end. It stores a datacenter with one host and one cluster, then reloads
 * the inventory and reads the host's login back. It then wires an in-memory IHyperVManager proxy
 * to the reloaded inventory's lookups and prints what GetScanObject resolves for two paths.
 * Finally it locks a temporary file for a VM, reports the holder while the file is open, unlocks
 * and deletes it, and deletes the datacenter it added.
 */
using System;
using System.IO;
using System.Reflection;
using LorreTro.Manager.Interfaces;
using LorreTro.Manager.Stubs;

namespace LorreTro.Manager.Example
{
    class Program
    {
        static void Main()
        {
            var info = DCinfo.Load();
            var dc = new Datacenter { Id = Guid.NewGuid(), Name = "Lab", Login = "admin", Password = "s3cret" };
            info.AddDatacenter(dc);
            var host = new Host { Id = Guid.NewGuid(), Address = "hv1", DatacenterId = dc.Id };
            info.AddHost(host);
            info.AddCluster(new Cluster { Id = Guid.NewGuid(), Address = "cl1", DatacenterId = dc.Id });

            // Reloading reads the entries from storage rather than from the object that added
            // them.
            info = DCinfo.Load();
            var loaded = info.GetHost(host.Id);
            // The host sets no login, so GetLoginPass falls back to the datacenter's, and Key is
            // "admin".
            Console.WriteLine("Host {0} logs in as {1}", loaded, loaded.GetLoginPass().Key);

            // The returned object is both the IHyperVManager and the HyperVManagerStandIn, so the
            // cast below succeeds and AddVM can fill it.
            var hyper = DispatchProxy.Create<IHyperVManager, HyperVManagerStandIn>();
            var standIn = (HyperVManagerStandIn)hyper;
            var web = new VMInfo { Id = Guid.NewGuid(), VmId = Guid.NewGuid(), VmName = "web" };
            standIn.AddVM("hv1", web);
            standIn.AddVM("hv1", new VMInfo { Id = Guid.NewGuid(), VmId = Guid.NewGuid(), VmName = "db" });
            // These must be set before scanning, because the proxy's ListAllVMInfo resolves a host
            // Id through ResolveHost.
            hyper.ResolveHost = info.GetHost;
            hyper.ResolveCluster = info.GetCluster;

            // Parts of a path are split by backslashes. "Lab" covers the whole datacenter, while
            // the second path names one VM by name and VmId on host hv1.
            foreach (var path in new[] { "Lab", string.Format("Lab\\hv1\\web[{0}]", web.VmId) })
            {
                var scan = DCinfo.GetScanObject(path, hyper);
                Console.WriteLine("{0}: datacenters [{1}], hosts [{2}], VMs [{3}]", path,
                    string.Join(", ", scan.DCList), string.Join(", ", scan.HostList), string.Join(", ", scan.VmList));
            }

            string file = Path.GetTempFileName();
            FileLocker.Lock(file, new Locker { Who = Locker.HVmanagerId, VMName = web.VmName, VMId = web.VmId.ToString(), VMHost = "hv1" });
            // IsLocked reports a holder only while the file itself is open, as the FileLocker
            // tests show.
            using (File.OpenRead(file))
            {
                Locker who;
                if (FileLocker.IsLocked(file, out who))
                    Console.WriteLine("{0} is locked by {1}", file, who.LockedBy());
            }
            // UnLock removes the file's companion .lock file.
            FileLocker.UnLock(file);
            File.Delete(file);

            info.DeleteDatacenter(dc.Id);
        }
    }
}
