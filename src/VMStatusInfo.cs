using System;
using System.Globalization;

namespace LorreTro.Manager.Interfaces
{
    /// <summary>
    /// Contains information about VM status
    /// </summary>
    public class VMStatusInfo
    {
        private int _memoryAvailable;

        /// <summary>
        /// Notes
        /// </summary>
        public string Notes { get; set; }

        /// <summary>
        /// Usage of CPU
        /// </summary>
        public ushort ProcessorLoad { get; set; }

        /// <summary>
        /// Usage Of Memory
        /// </summary>
        public ulong MemoryUsage { get; set; }

        public int MemoryAvailable
        {
            get { return _memoryAvailable; }
            set
            {
                // Int32.MaxValue marks no data and is kept as 0, which the methods below treat as
                // unknown.
                _memoryAvailable = value == Int32.MaxValue ? 0 : value;
            }
        }
        /// <summary>
        /// Memory demand of Guest operation system
        /// </summary>
        public string GetMemoryDemand()
        {
            if (MemoryAvailable == 0)
            {
                return String.Empty;
            }

            // MemoryAvailable is a percentage of MemoryUsage: 4096 with 25 gives 4096 - 1024 =
            // "3072 Mb", and a negative value gives more than MemoryUsage. The long casts let
            // ulong and int mix, which C# otherwise refuses.
            return ((long)MemoryUsage - ((long)MemoryUsage * MemoryAvailable / 100)).ToString(CultureInfo.InvariantCulture)+" Mb";
        }

        /// <summary>
        /// Status of MEmoryAvailable parameters
        /// </summary>
        public string GetMemoryStatus()
        {
                //if there was no retrieved data 
                if (MemoryAvailable == 0)
            {
                return String.Empty;
            }
                //VM is out of memory
                if (MemoryAvailable < 0)
                {
                    return "Warning";
                }
                //lots of memory
                if (MemoryAvailable > 10)
            {
                return "OK";
            }
                // 1 to 10 percent.
                return "Low";
        }
        /// <summary>
        /// Heartbeat status
        /// </summary>
        public Heartbeat Heartbeat { get; set; }

        /// <summary>
        /// Time, which machine is run
        /// </summary>
        public ulong UpTime { get; set; }

        /// <summary>
        /// Thumb image of screeen
        /// </summary>
        public byte[] ThumbnailImage { get; set; }

        public string CreationTime { get; set; }
        public string GetCreationTime()
        {
            // A null time gives an empty string. Any other string must hold all 25 characters,
            // with digits in place, or Substring and Parse throw.
            if (CreationTime == null)
                return string.Empty;

            // CTime = "20100727151141.797201-240"
            // Format = "yyyyMMddHHmmss.ffffffsUUU"

            string s = CreationTime.Trim();

            int year = Int32.Parse(s.Substring(0, 4));  // 2010
            int month = Int32.Parse(s.Substring(4, 2));  // 07
            int day = Int32.Parse(s.Substring(6, 2));  // 27
            int hour = Int32.Parse(s.Substring(8, 2));  // 15
            int minute = Int32.Parse(s.Substring(10, 2));  // 11
            int second = Int32.Parse(s.Substring(12, 2));  // 41

            int micro = Int32.Parse(s.Substring(15, 6));  // 797201  
            // Sub-millisecond digits are dropped: 797201 gives 797.
            int milli = micro / 1000;

            int UTcorr = Int32.Parse(s.Substring(21, 4)); // -240
            // The offset only chooses the kind; the time is not shifted by it.
            var kind = (UTcorr != 0) ? DateTimeKind.Local : DateTimeKind.Utc;

            DateTime ddate = new DateTime(year, month, day, hour, minute, second, milli, kind);
            return ddate.ToString();
        }

        public Host Host { get; set; }
        public string VmId {get; set; }
    }
}
