/*
 * Tests DCinfo against the same data.dat that Load reads beside the library. Each test starts from
 * Fresh, which deletes that file and loads an empty inventory. Every change is checked by loading
 * again, so what is compared is the stored state and not the objects in memory. The scan test
 * fills an in-memory IHyperVManager proxy with VMs per host address and points its resolvers at
 * the reloaded inventory. It then checks which datacenters, hosts and VMs each path string yields.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security;
using System.Text;
using System.Threading;
using LorreTro.Manager.Stubs;
using Xunit;

namespace LorreTro.Manager.Interfaces.Tests
{
    /// <summary>
    /// DCinfo keeps one static inventory and one data.dat: these tests run one at a time
    /// </summary>
    [Collection("DCinfo")]
    public class DCinfoTests
    {
        /// <summary>
        /// This is the folder DCinfo uses, so deleting the file here resets what Load sees.
        /// </summary>
        private static readonly string DataFile = Path.Combine(
            Path.GetDirectoryName(typeof(DCinfo).Assembly.Location), "data.dat");

        /// <summary>
        /// The order matters: the file is deleted before Load, so the inventory starts empty.
        /// </summary>
        private static DCinfo Fresh()
        {
            File.Delete(DataFile);
            var info = DCinfo.Load();
            // file times tick every few ms here: the next save must not share the last read's time
            Thread.Sleep(20);
            return info;
        }

        /// <summary>
        /// NetworkCredential turns the SecureString back into plain text so it can be compared with
        /// the expected password.
        /// </summary>
        private static void AssertLogin(string login, string password, KeyValuePair<string, SecureString> actual)
        {
            Assert.Equal(login, actual.Key);
            Assert.Equal(password, new NetworkCredential(string.Empty, actual.Value).Password);
        }

        [Fact]
        public void Inventory_IsSavedAndReadBack()
        {
            var info = Fresh();
            var dc = new Datacenter { Id = Guid.NewGuid(), Name = "Lab" };
            var cluster = new Cluster { Id = Guid.NewGuid(), Address = "cl1", DatacenterId = dc.Id };
            var host = new Host { Id = Guid.NewGuid(), Address = "hv1", DatacenterId = dc.Id };
            Assert.True(info.AddDatacenter(dc));
            Assert.True(info.AddCluster(cluster));
            Assert.True(info.AddHost(host));
            // A host whose DatacenterId matches no stored datacenter is refused with false.
            Assert.False(info.AddHost(new Host { Id = Guid.NewGuid(), Address = "hv9", DatacenterId = Guid.NewGuid() }));

            info = DCinfo.Load();
            Assert.Equal("Lab", Assert.Single(info.ListDatacenter()).Name);
            Assert.Equal("cl1", Assert.Single(info.ListCluster(dc.Id)).Address);
            Assert.Equal("hv1", Assert.Single(info.ListHost(dc.Id)).Address);
            // An unknown datacenter Id yields null, not an empty list.
            Assert.Null(info.ListHost(Guid.NewGuid()));
            Assert.Equal("Lab", info.GetHost(host.Id).Datacenter.Name);
            // With a null Id, GetHost finds the host by its address instead.
            Assert.Equal(host.Id, info.GetHost(null, "hv1").Id);
            Assert.Null(info.GetHost(Guid.NewGuid()));

            // A host added through a cluster becomes visible to GetHost at once, as the same
            // instance, by both Id and address.
            var member = new Host { Address = "node1" };
            info.GetCluster(cluster.Id).AddHost(member);
            Assert.Same(member, info.GetHost(member.Id));
            Assert.Same(member, info.GetHost(null, "node1"));

            Assert.True(info.UpdateDatacenter(new Datacenter { Id = dc.Id, Name = "Lab2" }));
            Assert.True(info.UpdateCluster(new Cluster { Id = cluster.Id, Address = "cl2", DatacenterId = dc.Id }));
            Assert.True(info.UpdateHost(new Host { Id = host.Id, Address = "hv2", DatacenterId = dc.Id }));
            // Updating an Id that is not stored returns false.
            Assert.False(info.UpdateHost(new Host { Id = Guid.NewGuid(), DatacenterId = dc.Id }));
            // This is the same pause as in Fresh, so the next load sees the file written by the
            // updates.
            Thread.Sleep(20);
            info = DCinfo.Load();
            Assert.Equal("Lab2", Assert.Single(info.ListDatacenter()).Name);
            Assert.Equal("cl2", info.GetCluster(cluster.Id).Address);
            Assert.Equal("hv2", info.GetHost(host.Id).Address);

            byte[] stored = File.ReadAllBytes(DataFile);
            // A Dictionary value collection cannot be saved. The add throws and the file keeps its
            // bytes, yet the datacenter stays in memory, which is why deleting it still returns
            // true.
            var unstorable = new Datacenter { Id = Guid.NewGuid(), Name = "Bad", Hosts = new Dictionary<Guid, Host>().Values };
            Assert.Throws<SerializationException>(() => info.AddDatacenter(unstorable));
            Assert.Equal(stored, File.ReadAllBytes(DataFile));
            Assert.True(info.DeleteDatacenter(unstorable.Id));

            Assert.True(info.DeleteHost(host.Id));
            Assert.True(info.DeleteCluster(cluster.Id));
            // A second delete of the same cluster finds nothing and returns false.
            Assert.False(info.DeleteCluster(cluster.Id));
            Assert.True(info.DeleteDatacenter(dc.Id));
            Assert.Empty(DCinfo.Load().ListDatacenter());
        }

        [Fact]
        public void DataFileHoldingOtherTypes_IsRefused()
        {
            var info = Fresh();
            // A Collection<Host> passes the save, but Load then refuses the file with
            // SerializationException.
            info.AddDatacenter(new Datacenter { Id = Guid.NewGuid(), Name = "Lab", Hosts = new Collection<Host>() });

            Assert.Throws<SerializationException>(() => DCinfo.Load());
        }

        [Fact]
        public void Passwords_AreStoredEncrypted_AndFallBackFromHostToClusterToDatacenter()
        {
            var info = Fresh();
            var dc = new Datacenter { Id = Guid.NewGuid(), Name = "Lab", Login = "dcuser", Password = "dcpass" };
            var own = new Host { Id = Guid.NewGuid(), Address = "hv1", DatacenterId = dc.Id, Login = "hostuser", Password = "hostpass" };
            var plain = new Host { Id = Guid.NewGuid(), Address = "hv2", DatacenterId = dc.Id };
            var withLogin = new Cluster { Id = Guid.NewGuid(), Address = "cl1", DatacenterId = dc.Id, Login = "cluser", Password = "clpass" };
            var without = new Cluster { Id = Guid.NewGuid(), Address = "cl2", DatacenterId = dc.Id };
            info.AddDatacenter(dc);
            info.AddHost(own);
            info.AddHost(plain);
            info.AddCluster(withLogin);
            info.AddCluster(without);

            // The file is read as text, so no plain password may appear anywhere in it.
            string stored = Encoding.UTF8.GetString(File.ReadAllBytes(DataFile));
            foreach (var password in new[] { "dcpass", "hostpass", "clpass" })
                Assert.DoesNotContain(password, stored);

            info = DCinfo.Load();
            var orphan = new Host { Address = "node2" };
            // The orphan joins the cluster that has no login, so its login falls through to the
            // datacenter.
            info.ListCluster(dc.Id).First(c => c.Id == without.Id).AddHost(orphan);
            AssertLogin("dcuser", "dcpass", info.GetHost(orphan.Id).GetLoginPass());
            AssertLogin("hostuser", "hostpass", info.GetHost(own.Id).GetLoginPass());
            AssertLogin("dcuser", "dcpass", info.GetHost(plain.Id).GetLoginPass());
            AssertLogin("cluser", "clpass", info.GetCluster(withLogin.Id).GetLoginPass());
            AssertLogin("dcuser", "dcpass", info.GetCluster(without.Id).GetLoginPass());

            var member = new Host { Address = "node1" };
            info.GetCluster(withLogin.Id).AddHost(member);
            // A member of a cluster with a login takes the cluster's login rather than the
            // datacenter's.
            AssertLogin("cluser", "clpass", info.GetHost(member.Id).GetLoginPass());
        }

        [Fact]
        public void GetScanObject_ResolvesDatacentersHostsAndVMs()
        {
            var info = Fresh();
            var dc = new Datacenter { Id = Guid.NewGuid(), Name = "Lab" };
            info.AddDatacenter(dc);
            foreach (var address in new[] { "hv1", "hv2", "down" })
                info.AddHost(new Host { Id = Guid.NewGuid(), Address = address, DatacenterId = dc.Id });

            var hyper = DispatchProxy.Create<IHyperVManager, HyperVManagerStandIn>();
            var standIn = (HyperVManagerStandIn)hyper;
            var web = new VMInfo { Id = Guid.NewGuid(), VmId = Guid.NewGuid(), VmName = "web" };
            standIn.AddVM("hv1", web);
            standIn.AddVM("hv1", new VMInfo { Id = Guid.NewGuid(), VmId = Guid.NewGuid(), VmName = "db" });
            standIn.AddVM("hv2", new VMInfo { Id = Guid.NewGuid(), VmId = Guid.NewGuid(), VmName = "mail" });
            // Reloading after the hosts were added means the resolvers below look up stored
            // entries.
            info = DCinfo.Load();
            hyper.ResolveHost = info.GetHost;
            hyper.ResolveCluster = info.GetCluster;
            string webPath = string.Format("Lab\\hv1\\web[{0}]", web.VmId);

            // "lab \\ *" yields the same as "Lab": names match regardless of case, spaces around
            // separators are ignored, and "*" takes every host.
            foreach (var path in new[] { "Lab", "lab \\ *" })
            {
                var whole = DCinfo.GetScanObject(path, hyper);
                Assert.Equal("Lab", Assert.Single(whole.DCList).Name);
                // Host "down" has no VMs in the proxy, so its lookup fails, yet it is still
                // listed. VMs follow host order, then the order in which they were added.
                Assert.Equal("hv1,hv2,down", string.Join(",", whole.HostList));
                Assert.Equal("web,db,mail", string.Join(",", whole.VmList));
                Assert.Equal("hv2", whole.VmList[2].Host.Address);
            }

            // A path down to a host with "*" lists that host and its VMs but no datacenter.
            var oneHost = DCinfo.GetScanObject("Lab\\hv1\\*", hyper);
            Assert.Empty(oneHost.DCList);
            Assert.Equal("hv1", Assert.Single(oneHost.HostList).Address);
            Assert.Equal("web,db", string.Join(",", oneHost.VmList));

            // A single-VM path gives only that VM, with its Host filled in.
            var oneVm = DCinfo.GetScanObject(webPath, hyper);
            Assert.Empty(oneVm.HostList);
            Assert.Equal("hv1", Assert.Single(oneVm.VmList).Host.Address);

            // Commas separate paths, and results follow path order: mail from hv2, then web.
            var several = DCinfo.GetScanObject("Lab\\hv2," + webPath, hyper);
            Assert.Equal("hv2", Assert.Single(several.HostList).Address);
            Assert.Equal("mail,web", string.Join(",", several.VmList));

            // An unknown datacenter, an unknown host, a host whose VM listing fails and a wrong
            // VmId each add nothing and raise no error.
            var unknown = DCinfo.GetScanObject(
                string.Format("Nowhere,Lab\\hv9,Lab\\down\\*,Lab\\hv1\\web[{0}]", Guid.NewGuid()), hyper);
            Assert.Empty(unknown.DCList);
            Assert.Empty(unknown.HostList);
            Assert.Empty(unknown.VmList);

            Assert.Throws<ArgumentException>(() => DCinfo.GetScanObject(string.Empty, hyper));
        }
    }
}
