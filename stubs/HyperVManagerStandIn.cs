// Stand-in for the Hyper-V manager: the manager program implements IHyperVManager against real
// Hyper-V servers, which are not rebuilt here. This one keeps the VMs of each host address in memory
// and answers only what the library calls (ListAllVMInfo, ResolveHost, ResolveCluster); every other
// member throws NotSupportedException. Make it with DispatchProxy.Create<IHyperVManager, HyperVManagerStandIn>().
using System;
using System.Collections.Generic;
using System.Reflection;
using LorreTro.Manager.Interfaces;

namespace LorreTro.Manager.Stubs
{
    public class HyperVManagerStandIn : DispatchProxy
    {
        private readonly Dictionary<string, List<VMInfo>> _vms = new Dictionary<string, List<VMInfo>>(StringComparer.OrdinalIgnoreCase);

        private ResolveHostDelegate _resolveHost;
        private ResolveClusterDelegate _resolveCluster;

        public void AddVM(string hostAddress, VMInfo vm)
        {
            List<VMInfo> vms;
            if (!_vms.TryGetValue(hostAddress, out vms))
                _vms[hostAddress] = vms = new List<VMInfo>();
            vms.Add(vm);
        }

        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            switch (targetMethod.Name)
            {
                case "get_ResolveHost":
                    return _resolveHost;
                case "set_ResolveHost":
                    _resolveHost = (ResolveHostDelegate)args[0];
                    return null;
                case "get_ResolveCluster":
                    return _resolveCluster;
                case "set_ResolveCluster":
                    _resolveCluster = (ResolveClusterDelegate)args[0];
                    return null;
                case "ListAllVMInfo":
                    // an unknown address fails as an unreachable server would
                    var host = args[0] as Host ?? _resolveHost((Guid)args[0], null);
                    return _vms[host.Address];
                default:
                    throw new NotSupportedException("The Hyper-V manager stand-in does not implement " + targetMethod.Name);
            }
        }
    }
}
