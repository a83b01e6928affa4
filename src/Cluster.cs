using LorreTro.Manager.Tools;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Security;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// Describe a hyper-v cluster object
    /// </summary>
    [Serializable]
    public class Cluster
    {
        public Cluster()
        {
            _hosts = new HashSet<Host>();
        }

        /// <summary>
        /// Hosts is not serialized, and deserialization runs no constructor or initializer, so
        /// every loaded Cluster starts with this empty set. Its hosts are never stored.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (_hosts == null)
            {
                _hosts = new HashSet<Host>();
            }
        }

        /// <summary>
        /// Cluster Id
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// Cluster network address to access cluster service. Usually the same as the host main address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// The login for remote access case logins are different.
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// The password for remote access case logins are different.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// Parent datacenter
        /// </summary>
        public Guid DatacenterId { get; set; }

        /// <summary>
        /// Not stored. DCinfo.GetCluster and GetHost set it after each lookup, and GetLoginPass
        /// needs it whenever Login is empty.
        /// </summary>
        [NonSerialized]
        private Datacenter _dc;

        /// <summary>
        /// Parent datacenter
        /// </summary>
        public Datacenter Datacenter
        {
            get { return _dc; }
            set { _dc = value; }
        }

        [NonSerialized]
        private ICollection<Host> _hosts = new HashSet<Host>();

        /// <summary>
        /// Hosts which the cluster consists of
        /// </summary>
        public ICollection<Host> Hosts
        {
            get { return _hosts; }
            set { _hosts = value; }
        }

        /// <summary>
        /// Always gives host a new Id, even one set by the caller. A host whose Address is already
        /// present (case-sensitive) is still relinked and renumbered but not added.
        /// </summary>
        public void AddHost(Host host)
        {
            host.Cluster = this;
            host.ClusterId = this.Id;
            host.Id = Guid.NewGuid();

            if (this.Hosts.FirstOrDefault(p => p.Address == host.Address) == null)
            {
                this.Hosts.Add(host);
            }
        }

        public override string ToString()
        {
            return this.Address;
        }

        public KeyValuePair<string, SecureString> GetLoginPass()
        {
            string login = null;
            string pass = null;
            // Login and password come as a pair from whichever of cluster or datacenter has a
            // login. If neither has one, the result is a null login and an empty password.
            // Passwords must be as Secrets.Encrypt stored them.
            if (string.IsNullOrEmpty(Login))
            {
                if (!string.IsNullOrEmpty(Datacenter.Login))
                {
                    login = Datacenter.Login;
                    pass = Secrets.Decrypt(Datacenter.Password);
                }
            }
            else
            {
                login = Login;
                pass = Secrets.Decrypt(Password);
            }
            SecureString spwd = new SecureString();
            if (!string.IsNullOrEmpty(pass))
            {
                foreach (var c in pass)
                    spwd.AppendChar(c);
            }
            return new KeyValuePair<string, SecureString>(login, spwd);
        }
    }
}
