/*
 * Holds a VM's configuration: processor count, memory and dynamic memory limits, resource reserve,
 * limit and weight, and the integration service switches. It can be filled property by property or
 * in one go through the long constructor.
 */
using System.Collections.Generic;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    ///     Holds VM Configuration Settings
    /// </summary>
    public class VMSettings
    {
        public VMSettings()
        { }

        /// <summary>
        /// Parameters run in a different order from the properties: osShutdown comes before
        /// heartbeat, backup before timesync and dataexchange, and memoryBuffer is last, so
        /// positional callers must follow this signature. DiskList and NetworkAdapterName are set
        /// by neither constructor and stay null until assigned.
        /// </summary>
        public VMSettings(
            uint numProc, uint memoryAvailable, bool useDynamicMemory,
            int dynamicMemoryMin, int dynamicMemoryMax, int memoryWeight, int resourceReserve, int resourceLimit,
            int resourceWeight,
            bool osShutdown, bool heartbeat,
            bool backup, bool timesync, bool dataexchange, int memoryBuffer
            )
        {
            NumberOfProccesors = numProc;
            MemoryAvailable = memoryAvailable;
            UseDynamicMemory = useDynamicMemory;
            DynamicMemoryMin = dynamicMemoryMin;
            DynamicMemoryMax = dynamicMemoryMax;
            MemoryWeight = memoryWeight;

            ResourceReserve = resourceReserve;
            ResourceLimit = resourceLimit;
            ResourceWeight = resourceWeight;
            ISHeartbeat = heartbeat;
            ISOperationSystemShutdown = osShutdown;
            ISTimeSynchronization = timesync;
            ISDataExchange = dataexchange;
            ISBackup = backup;
            MemoryBuffer = memoryBuffer;
        }

        public uint NumberOfProccesors { get; set; }
        public uint MemoryAvailable { get; set; }
        public List<ResourceDiskInfo> DiskList { get; set; }
        public List<string> NetworkAdapterName { get; set; }

        public bool UseDynamicMemory { get; set; }
        public int DynamicMemoryMin { get; set; }
        public int DynamicMemoryMax { get; set; }
        public int MemoryWeight { get; set; }

        public int MemoryBuffer { get; set; }

        public int ResourceReserve { get; set; }
        public int ResourceLimit { get; set; }
        public int ResourceWeight { get; set; }

        //integration service
        public bool ISOperationSystemShutdown { get; set; }
        public bool ISTimeSynchronization { get; set; }
        public bool ISDataExchange { get; set; }
        public bool ISHeartbeat { get; set; }
        public bool ISBackup { get; set; }
    }
}
