/*
 * Declares the contract for managing Hyper-V hosts: reading and changing virtual machine state,
 * snapshots, DVD and ISO media, disks, network adapters, virtual switches and MAC address ranges.
 * Many operations come as a group of overloads that name the target host by id, by Host object or
 * by address string. The address forms add an optional login and SecureString password, the same
 * pair of types that Cluster.GetLoginPass returns. Two settable delegates let the caller supply
 * how host and cluster ids become objects, and a watcher pair reports machine status changes
 * through callbacks.
 */
using System;
using System.Collections.Generic;
using System.Security;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// A delegate to resolve Host object by host id and the address
    /// </summary>
    public delegate Host ResolveHostDelegate(Guid? hostId, string host);

    /// <summary>
    /// A delegate to resolve Cluster object by the cluster id
    /// </summary>
    public delegate Cluster ResolveClusterDelegate(Guid clusterId);

    public interface IHyperVManager
    {
        /// <summary>
        /// Settable hook that turns a nullable host id and an address into a Host; the signature
        /// allows a lookup with only one of the two.
        /// </summary>
        ResolveHostDelegate ResolveHost { get; set; }

        /// <summary>
        /// Settable hook that turns a cluster id into a Cluster, the same kind of id that
        /// GetClusterHosts takes.
        /// </summary>
        ResolveClusterDelegate ResolveCluster { get; set; }

        IList<VMInfo> ListAllVMInfo(Guid hostId);

        IList<VMInfo> ListAllVMInfo(Host host);

        /// <summary>
        /// Returns the enabled state together with an array of operational statuses, so one result
        /// can pair, for example, Enabled with CreatingSnapshot.
        /// </summary>
        Tuple<EnabledState, OperationalStatus[]> GetVMState(Guid hostId, Guid id);

        Tuple<EnabledState, OperationalStatus[]> GetVMState(string host, Guid id, string login = null, SecureString spwd = null);

        Tuple<EnabledState, OperationalStatus[]> GetVMState(Host host, Guid id);

        /// <summary>
        /// Takes an EnabledState as input, such as Item1 of the tuple from GetVMState; light is
        /// optional and defaults to false.
        /// </summary>
        VMStatusInfo GetVMStatus(Guid hostId, Guid id, EnabledState vmState, bool light = false);

        VMStatusInfo GetVMStatus(Host host, Guid id, EnabledState vmState, bool light = false);

        /// <summary>
        /// Each action below (start, stop, shutdown, save, pause, reset) comes in the same three
        /// forms and returns a bool; only the address form takes credentials.
        /// </summary>
        bool StartVM(Guid hostId, Guid id);

        bool StartVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool StartVM(Host host, Guid id);

        bool StopVM(Guid hostId, Guid id);

        bool StopVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool StopVM(Host host, Guid id);

        bool ShutdownVM(Guid hostId, Guid id);

        bool ShutdownVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool ShutdownVM(Host host, Guid id);

        bool SaveVM(Guid hostId, Guid id);

        bool SaveVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool SaveVM(Host host, Guid id);

        bool PauseVM(Guid hostId, Guid id);

        bool PauseVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool PauseVM(Host host, Guid id);

        bool ResetVM(Guid hostId, Guid id);

        bool ResetVM(string host, Guid id, string login = null, SecureString spwd = null);

        bool ResetVM(Host host, Guid id);

        /// <summary>
        /// Unlike the actions above it returns a Guid, the type that RevertVM, DeleteSnapshot and
        /// RenameSnapshot take as snapshotId.
        /// </summary>
        Guid SnapshotVM(Guid hostId, Guid id);

        Guid SnapshotVM(string host, Guid id, string login = null, SecureString spwd = null);

        Guid SnapshotVM(Host host, Guid id);

        bool RevertVM(Guid hostId, Guid id, Guid snapshotId);

        bool RevertVM(string host, Guid id, Guid snapshotId, string login = null, SecureString spwd = null);

        bool RevertVM(Host host, Guid id, Guid snapshotId);

        /// <summary>
        /// DeleteSnapshot and DeleteSnapshotTree take the same arguments and both return void, so
        /// only the method name chooses between them.
        /// </summary>
        void DeleteSnapshot(Guid hostId, Guid id, Guid snapshotId);

        void DeleteSnapshot(string host, Guid id, Guid snapshotId, string login = null, SecureString spwd = null);

        void DeleteSnapshot(Host host, Guid id, Guid snapshotId);

        void DeleteSnapshotTree(Guid hostId, Guid id, Guid snapshotId);

        void DeleteSnapshotTree(string host, Guid id, Guid snapshotId, string login = null, SecureString spwd = null);

        void DeleteSnapshotTree(Host host, Guid id, Guid snapshotId);

        void DeleteVM(Guid hostId, Guid id);

        void DeleteVM(string host, Guid id, string login = null, SecureString spwd = null);

        void DeleteVM(Host host, Guid id);

        /// <summary>
        /// Gives both paths through out parameters; the address overload sits apart, below
        /// GetLogicalProcessorCount, and adds credentials.
        /// </summary>
        void GetDefaultPath(Guid hostId, out string vhdPath, out string vmPath); 

        void GetDefaultPath(Host host, out string vhdPath, out string vmPath);

        /// <summary>
        /// Only a Host overload exists for this query.
        /// </summary>
        int GetLogicalProcessorCount(Host host);

        void GetDefaultPath(string host, out string vhdPath, out string vmPath, string login = null, SecureString spwd = null);

        /// <summary>
        /// Attach ISO image to hosts's virtual machine on existing (created) controllers.
        /// Control handles will be opened and closed within the method.
        /// Port and target ids will be used in order depending on physical (passthrough) dvd rom device availability.
        /// </summary>
        bool AddVMIso(Guid hostId, Guid id, string isoPath);

        /// <summary>
        /// Attach ISO image to hosts's virtual machine on existing (created) controllers.
        /// Control handles will be opened and closed within the method.
        /// Port and target ids will be used in order depending on physical (passthrough) dvd rom device availability.
        /// </summary>
        bool AddVMIso(string host, Guid id, string isoPath, string login = null, SecureString spwd = null);

        /// <summary>
        /// Takes a DVDDriveInfo, the same type that GetVMDvdDrives lists, whose addresses start at
        /// -1 until set.
        /// </summary>
        bool ConnectDvdDisk(Guid hostId, Guid id, DVDDriveInfo dvdDriveInfo);

        bool ConnectDvdDisk(string host, Guid id, DVDDriveInfo dvdDriveInfo, string login = null, SecureString spwd = null);

        /// <summary>
        /// Both addresses are optional and default to -1, matching a fresh DVDDriveInfo, while the
        /// dvdDrive string is required.
        /// </summary>
        bool EjectDVD(Guid hostId, Guid id, string dvdDrive, int ideControllerAddress = -1, int dvdDriveAddress = -1);

        bool EjectDVD(string host, Guid id, string dvdDrive, int ideControllerAddress = -1, int dvdDriveAddress = -1,
            string login = null, SecureString spwd = null);

        /// <summary>
        /// Takes only a host, with no virtual machine id, and returns a string-to-string
        /// dictionary.
        /// </summary>
        IDictionary<string, string> GetHostDvdRomDrives(Guid hostId);

        IDictionary<string, string> GetHostDvdRomDrives(string host, string login = null, SecureString spwd = null);

        IList<DVDDriveInfo> GetVMDvdDrives(Guid hostId, Guid id);

        IList<DVDDriveInfo> GetVMDvdDrives(string host, Guid id, string login = null, SecureString spwd = null);

        /// <summary>
        /// Host form of the two documented AddVMIso overloads above, with no credential parameters.
        /// </summary>
        bool AddVMIso(Host host, Guid id, string isoPath);

        /// <summary>
        /// Takes a cluster id only, with no Host or address overload, and returns a list of Host
        /// objects.
        /// </summary>
        IList<Host> GetClusterHosts(Guid clusterId);

        /// <summary>
        /// Both snapshot queries return SnapshotNode lists; each node carries ParentId and child
        /// Nodes, so results can be read as a tree or as a flat list.
        /// </summary>
        IList<SnapshotNode> GetSnapshotsTree(Guid hostId, Guid vmId);

        IList<SnapshotNode> GetSnapshotsTree(string host, Guid vmId, string login = null, SecureString spwd = null);

        IList<SnapshotNode> GetSnapshotsTree(Host host, Guid vmId);

        IList<SnapshotNode> GetSnapshots(Guid hostId, Guid vmId);

        IList<SnapshotNode> GetSnapshots(string host, Guid vmId, string login = null, SecureString spwd = null);

        IList<SnapshotNode> GetSnapshots(Host host, Guid vmId);

        /// <summary>
        /// Only address and Host forms exist; diskSize is an unsigned int and the call returns
        /// void, so no new machine id comes back.
        /// </summary>
        void CreateVM(string host, string vmName, VMSettings setting, string networkName, uint diskSize, string login = null, SecureString spwd = null);

        void CreateVM(Host host, string vmName, VMSettings setting, string networkName, uint diskSize);

        /// <summary>
        /// Takes the same VMSettings type that GetVMInfo returns and CreateVM takes, by Host and vm
        /// id only.
        /// </summary>
        void UpdateVM(Host host, Guid vmId, VMSettings setting);

        /// <summary>
        /// Single address overload; isCreateNewVhd sits beside path, and controllerType is a plain
        /// int, so the type itself limits none of its values.
        /// </summary>
        ResourceDiskInfo AddVmNewHardDisk(string host, Guid vmId, uint diskSize, string name, bool isCreateNewVhd, string path, int controllerType,
            string login = null, SecureString spwd = null);

        /// <summary>
        /// Here the adapter name comes first and the host second, the reverse of the other methods,
        /// so positional calls must keep that order.
        /// </summary>
        void AddNetworkAdapter(string name, string host, Guid vmId, string login = null, SecureString spwd = null);

        void RemoveNetworkAdapter(string name, string host, Guid vmId, string login = null, SecureString spwd = null);

        /// <summary>
        /// Host-based yet still with optional credentials, named password rather than spwd; the
        /// result has the type that SaveCurrentAdapterSettings takes back.
        /// </summary>
        NetworkAdapterSettings GetCurrentAdapterSettings(Host host, Guid id, string name, string login = null, SecureString password = null);

        void SaveCurrentAdapterSettings(Host host, Guid id, string name, NetworkAdapterSettings settings, string login = null, SecureString password = null);

        /// <summary>
        /// Unlike every other host-id overload in the interface, this one also accepts optional
        /// credentials.
        /// </summary>
        VMSettings GetVMInfo(Guid hostId, Guid id, string login = null, SecureString password = null);

        VMSettings GetVMInfo(Host host, Guid id, string login = null, SecureString password = null);

        /// <summary>
        /// RenameVM and RenameSnapshot each have three forms, and their host-id forms name the
        /// parameter idHost rather than hostId.
        /// </summary>
        void RenameVM(Host host, Guid vmId, string newName);

        void RenameVM(Guid idHost, Guid vmId, string newName);

        void RenameVM(string host, Guid vmId, string newName, string login = null, SecureString spwd = null);

        void RenameSnapshot(Host host, Guid vmId, Guid snapshotId, string newName);

        void RenameSnapshot(Guid idHost, Guid vmId, Guid snapshotId, string newName);

        void RenameSnapshot(string host, Guid vmId, Guid snapshotId, string newName, string login = null, SecureString spwd = null);

        /// <summary>
        /// Returns strings, the type of the virtualSwitchName that GetSwitchInfo takes to give the
        /// SwitchInfo that UpdateSwitch and DeleteSwitch accept.
        /// </summary>
        IEnumerable<String> GetVirtualNetworkSwitches(Host host);

        IEnumerable<String> GetVirtualNetworkSwitches(string host, string login = null, SecureString spwd = null);

        /// <summary>
        /// Mount and unmount take the same VHD path, exist only with an address host, and give back
        /// only a bool.
        /// </summary>
        bool MountVHD2SCSIToVm(string host, Guid vmId, string pathVhd, string login = null,
            SecureString spwd = null);

        bool UnMountVHDFromSCSI(string host, Guid vmId, string pathVhd, string login = null,
            SecureString spwd = null);

        bool RemoveHardDrive(string host, Guid vmId, string path, string login = null, SecureString spwd = null);

        /// <summary>
        /// Start watching for virtual machine status
        /// </summary>
        /// <param name="eventArrivedCallback">callback for notification on machine status change</param>
        /// <param name="stoppedCallback">callback fot notification when watcher stopped</param>
        Guid StartVMWatcher(Guid hostId, VMComputerSystemUpdated eventArrivedCallback, VMWatcherStopped stoppedCallback = null);

        /// <summary>
        /// Takes a Guid of the kind StartVMWatcher returns; StartVMWatcher has only a host-id form.
        /// </summary>
        void StopVMWatcher(Guid watcherId);

        #region virtual switches

        /// <summary>
        /// Each switch kind has an address and a Host form; both name strings are required and
        /// nothing in their types tells them apart.
        /// </summary>
        void CreatePrivateSwitch(string host, string virtualSwitchName, string name, string login = null, SecureString spwd = null);

        void CreatePrivateSwitch(Host host, string virtualSwitchName, string name);

        void CreateInternalSwitch(string host, string virtualSwitchName, string name, string login = null, SecureString spwd = null);

        void CreateInternalSwitch(Host host, string virtualSwitchName, string name);

        /// <summary>
        /// The extra externalEthernet string is of the kind that GetExternalEthernets lists for the
        /// same host.
        /// </summary>
        void CreateExternalSwitch(string host, string virtualSwitchName, string name, string externalEthernet, string login = null, SecureString spwd = null);

        void CreateExternalSwitch(Host host, string virtualSwitchName, string name, string externalEthernet);

        SwitchInfo GetSwitchInfo(Host host, string virtualSwitchName);

        SwitchInfo GetSwitchInfo(string host, string virtualSwitchName, string login = null, SecureString spwd = null);

        void UpdateSwitch(Host host, SwitchInfo virtualSwitch);

        void UpdateSwitch(string host, SwitchInfo virtualSwitch, string login = null, SecureString spwd = null);

        void DeleteSwitch(Host host, SwitchInfo virtualSwitch);

        void DeleteSwitch(string host, SwitchInfo virtualSwitch, string login = null, SecureString spwd = null);

        IEnumerable<string> GetExternalEthernets(string host, string login = null, SecureString spwd = null);

        IEnumerable<string> GetExternalEthernets(Host host);

        #endregion virtual switches

        /// <summary>
        /// The range comes back through two out strings; SetDynamicMacAddressRange takes the same
        /// pair in the same order.
        /// </summary>
        void GetDynamicMacAddressRange(string host, out string MinimumMacAddress, out string MaximumMacAddress, string login = null, SecureString spwd = null);

        void GetDynamicMacAddressRange(Host host, out string MinimumMacAddress, out string MaximumMacAddress);

        void SetDynamicMacAddressRange(string host, string MinimumMacAddress, string MaximumMacAddress, string login = null, SecureString spwd = null);

        void SetDynamicMacAddressRange(Host host, string MinimumMacAddress, string MaximumMacAddress);

        /// <summary>
        /// Host-only query that returns a string for a virtual machine id.
        /// </summary>
        string GetStoragePath(Host host, Guid id);
    }
}
