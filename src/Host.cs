/*
 * Serializable host record with its own optional credentials and links to its datacenter, cluster
 * and VMs. Only the ids, address and credentials are written to the data file. The datacenter,
 * cluster and VM references are marked NonSerialized, so after loading they must be filled in
 * again, as DCinfo.GetHost and DCinfo.GetScanObject do. GetLoginPass walks those links to find the
 * credentials to use.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using LorreTro.Manager.Tools;
using System.Security;

namespace LorreTro.Manager.Interfaces
{
    [Serializable]
    public class Host
    {

        public Host()
        {
            _vms = new HashSet<VMInfo>();
        }

        /// <summary>
        /// Deserialization does not run the constructor, so without this step the non-serialized VM
        /// set would be null.
        /// </summary>
        [OnDeserialized]
        private void OnDeserialized(StreamingContext context)
        {
            if (_vms == null)
            {
                _vms = new HashSet<VMInfo>();
            }
        }

        public Guid Id { get; set; }

        public string Address { get; set; }
        public string Login { get; set; }
        public string Password { get; set; }

        public Guid? DatacenterId { get; set; }

        [NonSerialized]
        private Datacenter _datacenter;
        public Datacenter Datacenter
        {
            get { return _datacenter; }
            set { _datacenter = value; }
        }


        public Guid? ClusterId { get; set; }

        [NonSerialized]
        private Cluster _cluster;
        public Cluster Cluster
        {
            get { return _cluster; }
            set { _cluster = value; }
        }


        [NonSerialized]
        private ICollection<VMInfo> _vms;

        public ICollection<VMInfo> VMs
        {
            get { return _vms; }
            set { _vms = value; }
        }

        /// <summary>
        /// A VM with the same VmId is not added twice, but the back-reference is set on the passed
        /// VM in any case.
        /// </summary>
        public void AddVM(VMInfo vm)
        {
            vm.Host = this;
            if (VMs.FirstOrDefault(p => p.VmId == vm.VmId) == null)
                VMs.Add(vm);
        }

        /// <summary>
        /// The host's own Login wins. Without it, the datacenter's credentials are taken, then
        /// overridden by the cluster's, or by the cluster's datacenter when the cluster has no
        /// login, which requires Cluster.Datacenter to be set. Passwords are decrypted through
        /// Secrets.Decrypt and copied into a SecureString. The login may come back null and the
        /// password empty when no level has a login.
        /// </summary>
        public KeyValuePair<string, SecureString> GetLoginPass()
        {
            string login = null, passwordString = null;
            if (string.IsNullOrEmpty(Login))
            {
                //find datacenter upper
                if (Datacenter != null && !string.IsNullOrEmpty(Datacenter.Login))
                {
                    login = Datacenter.Login;
                    passwordString = Secrets.Decrypt(Datacenter.Password);
                }
                //find cluster upper
                if (Cluster != null)
                {
                    if (!string.IsNullOrEmpty(Cluster.Login))
                    {
                        login = Cluster.Login;
                        passwordString = Secrets.Decrypt(Cluster.Password);
                    }
                    else if (!string.IsNullOrEmpty(Cluster.Datacenter.Login))
                    {
                        login = Cluster.Datacenter.Login;
                        passwordString = Secrets.Decrypt(Cluster.Datacenter.Password);
                    }

                }

            }
            else
            {
                login = Login;
                passwordString = Secrets.Decrypt(Password);
            }

            var password = new SecureString();
            if (!string.IsNullOrEmpty(passwordString))
                foreach (char c in passwordString)
                    password.AppendChar(c);

            return new KeyValuePair<string, SecureString>(login, password);

        }

        public override string ToString()
        {
            return Address;
        }
    }
}
