/*
 * Serializable datacenter record holding credentials and two sets, one of clusters and one of
 * directly attached hosts. The constructor creates both sets, and AddHost and AddCluster link the
 * children back to this datacenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace LorreTro.Manager.Interfaces
{
    [Serializable]
    public class Datacenter
    {

        public Datacenter()
        {
            Clusters = new HashSet<Cluster>();
            Hosts = new HashSet<Host>();
        }

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }


        public ICollection<Cluster> Clusters { get; set; }
        public ICollection<Host> Hosts { get; set; }


        /// <summary>
        /// Sets the back-reference and DatacenterId even when a host with the same Id is already
        /// present, in which case the set is left unchanged.
        /// </summary>
        public void AddHost(Host host)
        {
            host.Datacenter = this;
            host.DatacenterId = Id;
            if (Hosts.FirstOrDefault(p => p.Id == host.Id) == null)
                Hosts.Add(host);
        }

        public void AddCluster(Cluster cluster)
        {
            cluster.Datacenter = this;
            cluster.DatacenterId = Id;
            if (Clusters.FirstOrDefault(p => p.Id == cluster.Id) == null)
                Clusters.Add(cluster);
        }

        public override string ToString()
        {
            return Name;
        }

    }
}
