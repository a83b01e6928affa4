/*
 * Describes a virtual machine by record Id, VmId and name, with a link to its host.
 */
using System;
using System.Collections.Generic;

namespace LorreTro.Manager.Interfaces
{
    public class VMInfo
    {
        public Guid Id { get; set; }
        public Guid VmId { get; set; }
        public string VmName { get; set; }

        public Host Host { get; set; }

        public override string ToString()
        {
            return VmName;
        }

        /// <summary>
        /// Treats two VMInfo objects as the same VM when their VmId matches, ignoring Id, name and
        /// host, for use in hash sets and LINQ set operations. Neither argument may be null.
        /// </summary>
        public class Comparer : IEqualityComparer<VMInfo>
        {

            public bool Equals(VMInfo x, VMInfo y)
            {
                return x.VmId == y.VmId;
            }

            public int GetHashCode(VMInfo obj)
            {
                return obj.VmId.GetHashCode();
            }
        }


    }
}
