/*
 * Keeps an in-memory inventory of datacenters, clusters and hosts, read from and written to a
 * binary file beside the executing assembly, and resolves comma-separated scan paths against it.
 * The list lives in a static field shared by every DCinfo instance. Load rereads the file when its
 * write time has changed. Each Add, Update and Delete method changes the shared list and, on
 * success, rewrites the whole file through SaveRaw. Non-null passwords go through Secrets.Encrypt
 * before they are stored, and on reading a serialization binder limits which types the file may
 * name.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using LorreTro.Manager.Tools;

namespace LorreTro.Manager.Interfaces
{
    public class DCinfo
    {
        /// <summary>
        /// Shared by all instances and replaced wholesale by LoadRaw, so objects obtained before a
        /// reload are no longer part of the list that gets saved.
        /// </summary>
        static List<Datacenter> _dcs;

        /// <summary>
        /// Write time of the data file at the last successful read, which Load compares with the
        /// current write time. SaveRaw does not update it, so the Load after a save rereads what
        /// was just written.
        /// </summary>
        static DateTime LastDateModified;

        /// <summary>
        /// Resolved on each access from the directory of the executing assembly, so the file sits
        /// beside the binary rather than in the working directory.
        /// </summary>
        static string FileName
        {
            get
            {
                return Path.Combine(
                 Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                 "data.dat");
            }
        }

        /// <summary>
        /// Each comma-separated entry is a backslash path Datacenter\Host\VM with trimmed parts,
        /// and a missing or "*" part widens the match. For example "Lab\*" selects every direct
        /// host of Lab with its VMs, "Lab\hostA" selects hostA and all its VMs, and
        /// "Lab\hostA\Web[&lt;VmId&gt;]" selects one VM. Entries whose datacenter, host or VM is
        /// not found are skipped without error, and results are not deduplicated across entries.
        /// </summary>
        public static ScanObjects GetScanObject(string objectsPath, IHyperVManager hyper)
        {

            // Load refreshes the shared list if the file changed; the returned instance itself
            // holds no state.
            DCinfo info = Load();
            var retVal = new ScanObjects();

            if (string.IsNullOrEmpty(objectsPath))
                throw new ArgumentException("objectsPath parameter should not be empty");

            string[] chunks;
            string[] virtualSystems = objectsPath.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            List<VMInfo> vmList = new List<VMInfo>();
            List<Datacenter> dcList = new List<Datacenter>();
            List<Host> hostList = new List<Host>();

            foreach (string fullPath in virtualSystems)
            {
                chunks = fullPath.Split('\\');
                for (int i = 0; i < chunks.Length; i++)
                    chunks[i] = chunks[i].Trim();
                // Datacenter names match case-insensitively, and with duplicate names the first in
                // the list wins.
                var dc = info.ListDatacenter().FirstOrDefault(p => string.Compare(p.Name, chunks[0], true) == 0);

                //no datacenter found so nothing to do and we have to iterate next chunk
                if (dc == null)
                    continue;

                // Datacenter level: the datacenter, every host it holds directly and their VMs are
                // added. Hosts inside its clusters are not reached, since ListHost returns only
                // dc.Hosts.
                if (chunks.Length == 1 || chunks[1] == "*")
                {
                    //scan the whole datacenter
                    dcList.Add(dc);
                    foreach (var host in info.ListHost(dc.Id))
                    {
                        // Added before the VM query, so a host whose listing throws still appears
                        // in HostList, just without VMs.
                        hostList.Add(host);
                        try
                        {
                            // Each VM gets a back-reference to its host so callers can reach the
                            // host from the VM.
                            host.VMs = hyper.ListAllVMInfo(host.Id);
                            foreach (var vm in host.VMs)
                                vm.Host = host;
                            vmList.AddRange(host.VMs); // all VMs
                        }
                        catch { }
                    }
                    continue;
                }

                var hostAddress = chunks[1];

                // Host addresses compare case-insensitively, and only among the datacenter's
                // direct hosts.
                var targetHost = info.ListHost(dc.Id).FirstOrDefault(p => string.Compare(p.Address, hostAddress, true) == 0);
                if (targetHost == null)
                    continue;

                // Unlike the datacenter case, a failed VM query here drops the whole entry, so the
                // host is not added either.
                try
                {
                    targetHost.VMs = hyper.ListAllVMInfo(targetHost);
                    foreach (var vm in targetHost.VMs)
                        vm.Host = targetHost;
                }
                catch
                {
                    continue;
                }


                // Host level: with no third part or "*", the host and all its VMs are added.
                if (chunks.Length == 2 || chunks[2] == "*")
                {
                    // all vm on the host
                    hostList.Add(targetHost);
                    vmList.AddRange(targetHost.VMs);
                    continue;
                }

                var VMName = chunks[2];
                // A VM is named as its VmName followed by its VmId in square brackets, compared
                // case-insensitively; a VM named Web is written as "Web[" then its VmId then "]".
                var targetVm = targetHost.VMs.FirstOrDefault(p => string.Compare(string.Format("{0}[{1}]", p.VmName, p.VmId), VMName, true) == 0);

                if (targetVm == null)
                    continue;

                // Only the VM is added here. Its host is not put in HostList, though vm.Host still
                // points to it.
                vmList.Add(targetVm);

            }

            retVal.DCList = dcList;
            retVal.HostList = hostList;
            retVal.VmList = vmList;
            return retVal;
        }

        /// <summary>
        /// Runs once per process before first use, so the file is read even before the first Load.
        /// </summary>
        static DCinfo()
        {
            _dcs = LoadRaw();
        }

        private DCinfo() { }

        /// <summary>
        /// Rereads the file only when its write time differs from the one recorded at the last
        /// read; otherwise the cached list is kept. Returns a fresh handle over the shared list.
        /// </summary>
        public static DCinfo Load()
        {
            var fileInfo = new FileInfo(FileName);
            if (LastDateModified != fileInfo.LastWriteTime)
                _dcs = LoadRaw();
            return new DCinfo();
        }

        /// <summary>
        /// Returns the live list, so changes made through it bypass encryption and reach the file
        /// only when a later method calls SaveRaw.
        /// </summary>
        public ICollection<Datacenter> ListDatacenter()
        {
            return _dcs;
        }

        /// <summary>
        /// Null for an unknown id; otherwise the datacenter's own collection, not a copy.
        /// </summary>
        public ICollection<Cluster> ListCluster(Guid dcId)
        {
            var dc = _dcs.FirstOrDefault(p => p.Id == dcId);
            if (dc == null)
                return null;
            return dc.Clusters;
        }

        /// <summary>
        /// Only hosts held directly by the datacenter are returned, not those under its clusters.
        /// Null for an unknown id.
        /// </summary>
        public ICollection<Host> ListHost(Guid dcId)
        {
            var dc = _dcs.FirstOrDefault(p => p.Id == dcId);
            if (dc == null)
                return null;
            return dc.Hosts;
        }

        /// <summary>
        /// Datacenter back-references are not stored in the file, so the found cluster's Datacenter
        /// is set here before it is returned.
        /// </summary>
        public Cluster GetCluster(Guid clusterId)
        {

            foreach (var dc in _dcs)
                foreach (var clust in dc.Clusters.Where(cluster => cluster.Id == clusterId))
                {
                    clust.Datacenter = dc;
                    return clust;
                }

            return null;

        }

        /// <summary>
        /// Looks up by Id when hostAddress is null; otherwise it matches the exact, case-sensitive
        /// Address and ignores hostId. Direct hosts of each datacenter are searched before hosts in
        /// its clusters. Back-references are filled in because they are not stored in the file:
        /// Datacenter for a direct host, and Cluster plus the cluster's Datacenter for a clustered
        /// one, which is the chain Host.GetLoginPass walks.
        /// </summary>
        public Host GetHost(Guid? hostId, string hostAddress = null)
        {

            foreach (var dc in _dcs)
            {

                if (hostAddress == null)
                {
                    foreach (var host in dc.Hosts.Where(host => host.Id == hostId))
                    {
                        host.Datacenter = dc;
                        return host;
                    }
                    foreach (var clust in dc.Clusters)
                        foreach (var host in clust.Hosts.Where(host => host.Id == hostId))
                        {
                            host.Cluster = clust;
                            clust.Datacenter = dc;
                            return host;
                        }
                    continue;
                }

                foreach (var host in dc.Hosts.Where(host => host.Address == hostAddress))
                {
                    host.Datacenter = dc;
                    return host;
                }
                foreach (var clust in dc.Clusters)
                    foreach (var host in clust.Hosts.Where(host => host.Address == hostAddress))
                    {
                        host.Cluster = clust;
                        clust.Datacenter = dc;
                        return host;
                    }
            }

            return null;
        }

        /// <summary>
        /// Fails when DatacenterId names no stored datacenter. The password is encrypted in place
        /// on the caller's object, which then becomes part of the stored list. A host whose Id
        /// already exists is not added again, but its password is still encrypted and the file
        /// rewritten.
        /// </summary>
        public bool AddHost(Host host)
        {

            var dc = _dcs.FirstOrDefault(p => p.Id == host.DatacenterId);
            if (dc == null)
                return false;

            host.Password = host.Password != null ? Secrets.Encrypt(host.Password) : null;

            dc.AddHost(host);
            DCinfo.SaveRaw();
            return true;

        }

        /// <summary>
        /// Same flow as AddHost, for clusters held directly by a datacenter.
        /// </summary>
        public bool AddCluster(Cluster cluster)
        {

            var dc = _dcs.FirstOrDefault(p => p.Id == cluster.DatacenterId);
            if (dc == null)
                return false;

            cluster.Password = cluster.Password != null ? Secrets.Encrypt(cluster.Password) : null;

            dc.AddCluster(cluster);
            DCinfo.SaveRaw();
            return true;

        }

        /// <summary>
        /// Appends to the shared list and saves, returning true unless encryption or saving throws.
        /// </summary>
        public bool AddDatacenter(Datacenter dc)
        {
            dc.Password = dc.Password != null ? Secrets.Encrypt(dc.Password) : null;
            _dcs.Add(dc);
            DCinfo.SaveRaw();
            return true;
        }

        /// <summary>
        /// Only Address, Login and Password are copied onto the stored host. The Password passed in
        /// must be plain text, since it is encrypted here, and a null one clears the stored
        /// password. Only direct hosts of the datacenter are searched.
        /// </summary>
        public bool UpdateHost(Host host)
        {
            var dc = _dcs.FirstOrDefault(p => p.Id == host.DatacenterId);
            if (dc != null)
            {
                var dbhost = dc.Hosts.FirstOrDefault(p => p.Id == host.Id);
                if (dbhost != null)
                {
                    dbhost.Address = host.Address;
                    dbhost.Login = host.Login;
                    dbhost.Password = host.Password != null ? Secrets.Encrypt(host.Password) : null;
                    SaveRaw();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Same rules as UpdateHost, for clusters held directly by the datacenter.
        /// </summary>
        public bool UpdateCluster(Cluster cluster)
        {
            var dc = _dcs.FirstOrDefault(p => p.Id == cluster.DatacenterId);
            if (dc != null)
            {
                var dbcluster = dc.Clusters.FirstOrDefault(p => p.Id == cluster.Id);
                if (dbcluster != null)
                {
                    dbcluster.Address = cluster.Address;
                    dbcluster.Login = cluster.Login;
                    dbcluster.Password = cluster.Password != null ? Secrets.Encrypt(cluster.Password) : null;
                    SaveRaw();
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies Name, Login and Password, and a null Password clears the stored one. The
        /// argument's hosts and clusters are ignored.
        /// </summary>
        public bool UpdateDatacenter(Datacenter dc)
        {
            var dbdc = _dcs.FirstOrDefault(p => p.Id == dc.Id);
            if (dbdc != null)
            {
                dbdc.Name = dc.Name;
                dbdc.Login = dc.Login;
                dbdc.Password = dc.Password != null ? Secrets.Encrypt(dc.Password) : null;
                SaveRaw();
                return true;
            }
            return false;

        }

        /// <summary>
        /// Searches direct hosts, then cluster hosts, datacenter by datacenter. Returning right
        /// after Remove keeps the loop from advancing over the collection it just changed.
        /// </summary>
        public bool DeleteHost(Guid id)
        {
            foreach (var dc in _dcs)
            {

                foreach (var host in dc.Hosts.Where(host => host.Id == id))
                {
                    dc.Hosts.Remove(host);
                    DCinfo.SaveRaw();
                    return true;
                }

                foreach (var clust in dc.Clusters)
                    foreach (var host in clust.Hosts.Where(host => host.Id == id))
                    {
                        clust.Hosts.Remove(host);
                        DCinfo.SaveRaw();
                        return true;
                    }
            }
            return false;
        }

        /// <summary>
        /// Only clusters held directly by datacenters are searched, and the hosts inside a removed
        /// cluster leave the stored data with it.
        /// </summary>
        public bool DeleteCluster(Guid id)
        {
            foreach (var dc in _dcs)
                foreach (var cluster in dc.Clusters.Where(cluster => cluster.Id == id))
                {
                    dc.Clusters.Remove(cluster);
                    DCinfo.SaveRaw();
                    return true;
                }
            return false;
        }

        public bool DeleteDatacenter(Guid id)
        {
            var dc = _dcs.FirstOrDefault(p => p.Id == id);
            if (dc != null)
            {
                _dcs.Remove(dc);
                DCinfo.SaveRaw();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns an empty list when the file does not exist, leaving LastDateModified unchanged;
        /// any other read or binder error propagates. The binder is set before Deserialize so that
        /// each type named in the stream is checked first.
        /// </summary>
        private static List<Datacenter> LoadRaw()
        {
            var retVal = new List<Datacenter>();
            try
            {
                using (FileStream fs = new FileStream(FileName,
                        FileMode.Open, FileAccess.Read, FileShare.Read))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Binder = new DataBinder();
                    retVal = (List<Datacenter>)bf.Deserialize(fs);
                }
                var info = new FileInfo(FileName);
                LastDateModified = info.LastWriteTime;
            }
            catch (FileNotFoundException)
            {
            }
            return retVal;
        }

        private static void SaveRaw()
        {
            // serialized first, so that a failure leaves the stored file as it was
            var data = new MemoryStream();
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(data, _dcs);
            using (FileStream fs = new FileStream(FileName,
                FileMode.Create, FileAccess.Write, FileShare.None))
            {
                // FileShare.None makes other opens of the file fail while it is being replaced,
                // and FileMode.Create has already truncated the old contents.
                data.WriteTo(fs);
            }

        }

        // Restricts the stored data to the inventory types and plain collections
        private sealed class DataBinder : SerializationBinder
        {
            /// <summary>
            /// Type.GetType returns null for a name it cannot resolve, and that case is rejected
            /// the same way as a disallowed type, so deserialization stops with a
            /// SerializationException.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                var type = Type.GetType(typeName + ", " + assemblyName);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type, and closed generics by their definition and
            /// every argument. For example List&lt;Datacenter&gt; passes because List&lt;&gt; lies
            /// in System.Collections.Generic and Datacenter in this namespace, and Guid? passes as
            /// Nullable&lt;&gt; with Guid.
            /// </summary>
            private static bool IsAllowed(Type type)
            {
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                if (type.IsGenericType && !type.IsGenericTypeDefinition)
                    return IsAllowed(type.GetGenericTypeDefinition()) && type.GetGenericArguments().All(IsAllowed);
                return type.IsPrimitive
                    || type == typeof(string)
                    || type == typeof(Guid)
                    || type == typeof(DateTime)
                    || type == typeof(Nullable<>)
                    || type.Namespace == typeof(DCinfo).Namespace
                    || type.Namespace == "System.Collections.Generic";
            }
        }

    }
}
